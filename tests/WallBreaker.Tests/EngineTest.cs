/*
 * Base for tests that share one process-wide engine. Each constructor resets the engine and sets
 * to null every settable static field of a UnityEngine.Object type in the game's assembly.
 * Detached builds a component outside any scene, and DetachedGameManager and UseLanguage install
 * such components as the singletons game code reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from a clean engine, empty PlayerPrefs and no script singletons left over.
public abstract class EngineTest
{
	protected EngineTest()
	{
		ResetAll();
	}

	protected static void ResetAll()
	{
		Engine.Reset();
		// Reflection walks all static fields, public and private; const and readonly fields cannot
		// be set and are skipped.
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) && !field.IsLiteral && !field.IsInitOnly)
					field.SetValue(null, null);
	}

	// A component outside any scene: no life cycle runs, its methods are called directly.
	protected static T Detached<T>() where T : Component
	{
		return Engine.BuildAsset(() => new GameObject(typeof(T).Name)).AddComponent<T>();
	}

	protected static GameManager DetachedGameManager()
	{
		GameManager manager = Detached<GameManager>();
		// No Awake runs on a detached component, so the private static instance field is set
		// directly.
		typeof(GameManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, manager);
		return manager;
	}

	protected static void UseLanguage(params string[] lines)
	{
		LocalizeManager localize = Detached<LocalizeManager>();
		Dictionary<int, string> table = new Dictionary<int, string>();
		foreach (string line in lines)
		{
			string[] parts = line.Split('\t');
			// Each line is an id, a tab and the text; a repeated id overwrites the earlier text.
			table[int.Parse(parts[0])] = parts[1];
		}
		localize.languageDic = new Dictionary<SystemLanguage, Dictionary<int, string>> { { SystemLanguage.English, table } };
		LocalizeManager.instance = localize;
	}
}
