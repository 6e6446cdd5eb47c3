using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The start's job: the Loading scene against the server stand-in.
public class StartTests : GameTest
{
	[Fact]
	public void LoadingEndsInTheMenuWithTablesAndMemberData()
	{
		PlayerPrefs.SetString("REMAIN_COIN", "1234");
		PlayerPrefs.SetInt("OBTAIN_MASK_USE_INDEX", -1);
		PlayerPrefs.SetString("OBTAIN_BOX", "1,3,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n-1,-1,-1\n");
		StartGame();

		Assert.Equal("Menu", Engine.ActiveScene);
		Assert.Empty(Engine.Errors);
		Assert.Equal(3, Map.TotalMaps);
		Assert.Equal(17, Skill.SkillCount);
		Assert.Equal(101, LevelRecord.RecordCount);
		Assert.Equal(3, PetData.Count);
		Assert.Equal(1, ChallengeBox.GetAt(0).Grade);
		// A new device became a member with a token.
		Assert.Equal(1, GameManager.Instance.MemberNo);
		Assert.Equal(Server.Members.Single().Token, GameManager.Instance.Token);
		Assert.Equal("1234", TextOf("coinText"));
		Assert.Equal("Lv.0", TextOf("levelText"));
		Assert.Equal("1 th", TextOf("StoryRankTextUi"));
	}

	[Fact]
	public void WithTheServerDownTheErrorAlertShowsAndLoadingIsTriedAgain()
	{
		Application.systemLanguage = SystemLanguage.Korean;
		try
		{
			WWW.Server = "http://127.0.0.1:1";
			SceneManager.LoadScene("Loading");
			Engine.Run(1f);
			Assert.NotNull(Active("errorAlert"));
			Engine.Run(5f);
			// The loader waits for the tables instead of going on without them.
			Assert.DoesNotContain("LoadScene Menu", Debug.Lines);
			Assert.Equal(2, Debug.Lines.Count(l => l == "LoadScene Loading"));
			Assert.Equal("Loading", Engine.ActiveScene);

			// The retried Loading goes on with the first LocalizeManager, in the phone's language.
			Settings.LatestVersion = "9.0.0";
			WWW.Requests.Clear();
			StartServer();
			Engine.Run(8f);
			Assert.Equal("Menu", Engine.ActiveScene);
			Assert.Empty(Engine.Errors);
			Assert.Contains(WWW.Requests, u => u.EndsWith("wb/data/DataMap_Korean"));
			Assert.DoesNotContain(WWW.Requests, u => u.EndsWith("wb/data/DataMap_English"));
		}
		finally { Application.systemLanguage = SystemLanguage.English; }
	}

	[Fact]
	public void AnOldVersionOpensForceUpdate()
	{
		Settings.MinVersion = "9.0.0";
		StartGame();
		Assert.Equal("ForceUpdate", Engine.ActiveScene);
		Assert.True(Application.isQuitting);
		Assert.Single(Application.OpenedUrls);
	}

	[Fact]
	public void ABannedDeviceOpensBanWithMemberAndDevice()
	{
		Settings.BannedDevices.Add("test-device");
		StartGame();
		Assert.Equal("Ban", Engine.ActiveScene);
		Assert.Equal("Member Id : 1,test-device", TextOf("BanDeviceId"));
	}
}
