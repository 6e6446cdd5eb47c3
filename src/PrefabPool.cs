using System;
using System.Collections.Generic;
using UnityEngine;

// Free objects are handed out; a new one is made when none is free.
public class PrefabPool<T> where T : Component
{
	private readonly int count;
	private readonly Func<T> factory;
	private readonly Stack<T> free = new Stack<T>();
	private readonly List<T> used = new List<T>();

	public PrefabPool(int count, Func<T> factory)
	{
		this.count = count;
		this.factory = factory;
	}

	public void Allocate()
	{
		for (int i = free.Count + used.Count; i < count; i++) free.Push(factory());
	}

	public T PopObject()
	{
		T obj = free.Count > 0 ? free.Pop() : factory();
		used.Add(obj);
		obj.gameObject.SetActive(true);
		return obj;
	}

	public void PushObject(T obj)
	{
		obj.gameObject.SetActive(false);
		if (used.Remove(obj)) free.Push(obj);
	}

	// Takes back every object in use.
	public void Clean()
	{
		foreach (T obj in used.ToArray()) PushObject(obj);
	}
}
