using System;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WallBreaker.Example;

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
