using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WallBreaker.Example;
using Program = WallBreaker.Example.Program;

// A game started as the example starts it, against a server stand-in of its own on a free loopback port.
public abstract class GameTest : EngineTest, IDisposable
{
	protected GameServer Server;
	protected readonly ServerSettings Settings = new ServerSettings();

	protected GameTest()
	{
		SystemInfo.deviceUniqueIdentifier = "test-device";
		Scenes.Register();
	}

	// A new start of the game on the same device and server: the saved PlayerPrefs go too, unless the phone is the same.
	protected void Restart(bool samePhone = false)
	{
		string file = Path.GetTempFileName();
		Environment.SetEnvironmentVariable("PLAYER_PREFS", file);
		if (samePhone) PlayerPrefs.Save();
		else File.Delete(file);
		ResetAll();
		Scenes.Register();
		StartGame();
		Environment.SetEnvironmentVariable("PLAYER_PREFS", null);
		File.Delete(file);
	}

	protected void StartServer()
	{
		Server = new GameServer(Settings);
		Server.Start();
		WWW.Server = "http://127.0.0.1:" + Server.Port;
	}

	// Loads "Loading" and runs until the menu (or whatever the loader leads to) is up.
	protected void StartGame(float seconds = 2f)
	{
		if (Server == null) StartServer();
		SceneManager.LoadScene("Loading");
		Engine.Run(seconds);
	}

	// Runs the example's commands, as the player would type them.
	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	// The story from the menu to the start of the current stage's play.
	protected void PlayStage(int map = 0)
	{
		Do("call MenuManager.GoMap " + map, "wait 0.5", "click btnGo", "wait 0.5", "click BtnReady");
		if (GameManager.Instance.tutorialMainHelp.activeSelf) Do("click TutorialNext4");
		Do("wait 0.5");
	}

	protected static T Find<T>() where T : Component
	{
		return Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	protected static GameObject[] Boxes()
	{
		return Engine.Objects().Where(g => g.activeInHierarchy && g.tag == "box").ToArray();
	}

	protected static string TextOf(string name)
	{
		return Host.ActiveTexts().Where(t => t.name == name).Select(t => t.text).FirstOrDefault();
	}

	protected static GameObject Active(string name)
	{
		return Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public void Dispose()
	{
		Server?.Dispose();
		WWW.Server = null;
	}
}
