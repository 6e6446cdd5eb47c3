using System;
using System.Collections.Generic;
using UnityEngine;

// A fixed ring of objects: PopObject hands out the next one, in use or not.
public class ObjectPool<T> where T : Component
{
	private readonly int count;
	private readonly Func<T> factory;
	private readonly List<T> objects = new List<T>();
	private int next;

	public ObjectPool(int count, Func<T> factory)
	{
		this.count = count;
		this.factory = factory;
	}

	public void Allocate()
	{
		while (objects.Count < count) objects.Add(factory());
	}

	public T PopObject()
	{
		T obj = objects[next];
		next = (next + 1) % objects.Count;
		// Taking one that is still in use restarts it.
		obj.gameObject.SetActive(false);
		obj.gameObject.SetActive(true);
		return obj;
	}

	public void PushObject(T obj)
	{
		obj.gameObject.SetActive(false);
	}
}
