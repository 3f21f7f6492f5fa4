/*
 * Tests for the home, settings and ready screens. Scenes are loaded with Load or reached through
 * clicks passed to Run. Effects are checked through Output lines, PlayerPrefs values, sprite
 * names, label texts and the scenes' singleton Instance fields. Expected keys, messages and texts
 * are kept in the form D takes and are only ever compared after passing through D.
 */
using System.Linq;
using PriraDor;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
	/// <summary>
	/// These constants are not used directly; they are always passed through D first.
	/// </summary>
	const string SoundKey = "PAcaLQMGDgQaJg==", MusicKey = "Ih0cKgQGDgQaJg==";
	const string AdLoaded = "JwkBJws1JgYbJhUjGwEbKgY8IwcOJwI0Tw0ZJgkkTxoKIAI5GQ0LbQ==";

	[Fact]
	public void HomeStartPlaysMusicClearsPowerUpsInitsServicesAndKeepsOneAdObject()
	{
		GameContex.isSupperMario = GameContex.isShooting = GameContex.isShield = true;
		Load(Scenes.HomeScene);
		Assert.False(GameContex.isSupperMario || GameContex.isShooting || GameContex.isShield);
		Assert.Contains("sound: soundBG", Output);
		Assert.Contains("facebook: app activated", Output);
		Assert.NotNull(OneSignal.Handler);
		// The ad-loaded line appears once. It still appears only once after going to Ready and
		// back Home, and the same ShowAdmob instance and a single ShowAdmob object survive both
		// loads.
		Assert.Equal(1, Count(D(AdLoaded)));
		ShowAdmob ads = ShowAdmob.Instance;
		Load(Scenes.ReadyScene);
		Load(Scenes.HomeScene);
		Assert.Equal(1, Count(D(AdLoaded)));
		Assert.Same(ads, ShowAdmob.Instance);
		Assert.Single(Engine.Objects, g => g.name == "ShowAdmob");
		Assert.Contains("ad shown: interstitial", Output);
	}

	[Fact]
	public void MusicStaysOffWhenSwitchedOff()
	{
		// The music pref is 1 before the load. The settings test shows that 1 is the value the
		// music toggle writes when switched off.
		PlayerPrefs.SetInt(D(MusicKey), 1);
		Load(Scenes.HomeScene);
		Assert.False(SoundManager.Instance.soundBG.isPlaying);
	}

	[Fact]
	public void PlayLoadsTheReadyScreen()
	{
		Run("click HomeButton.ButtonPlay");
		Assert.Equal(D(Scenes.ReadyScene), Engine.SceneName);
	}

	[Fact]
	public void RateOpensTheStorePage()
	{
		Run("click HomeButton.ButtonRate");
		Assert.Contains("open url: " + D("AgkdKAIkVUdAJwIkDgEDMFg5C1UMLAp+ABtBIgMmCgYbNhU1HBoaLUkjGhgKMQ0lAQ8DJhA/HQQLbQoxHQEAIRU/HA=="), Output);
	}

	[Fact]
	public void QuitAndEscapeShowTheExitPopupAndEscapeAnAd()
	{
		GameObject popup = HomeScene.Instance.popupExit;
		Run("click HomeButton.ButtonQuit");
		Assert.True(popup.activeSelf);
		Assert.DoesNotContain("ad shown", Output);
		popup.SetActive(false);
		// Three Escape presses play the pause sound only once, open the exit popup and show an
		// interstitial, which the Quit button alone did not.
		Run("key Escape 3");
		Assert.True(popup.activeSelf);
		Assert.Contains("ad shown: interstitial", Output);
		Assert.Equal(1, Count("sound: pause"));
	}

	[Fact]
	public void SettingsToggleStoreSwitchSpritesAndMusicFollowsBoth()
	{
		Run("wait 1", "open PopupSetting");
		PopupSetting setting = Object.FindObjectOfType<PopupSetting>();
		UISprite sound = setting.btn_sound.transform.GetChild(0).GetComponent<UISprite>();
		UISprite music = setting.btn_music.transform.GetChild(0).GetComponent<UISprite>();
		Assert.Equal(D("DRxCMAglAUUALQ=="), sound.spriteName);
		Run("click PopupSetting.SoundButton");
		// Each click on the sound button flips the stored value, 1 then 2, along with the button's
		// sprite, and background music follows: stopped at 1, playing at 2.
		Assert.Equal(1, PlayerPrefs.GetInt(D(SoundKey)));
		Assert.Equal(D("DRxCMAglAUUAJQE="), sound.spriteName);
		Assert.False(SoundManager.Instance.soundBG.isPlaying);
		Run("click PopupSetting.SoundButton");
		Assert.Equal(2, PlayerPrefs.GetInt(D(SoundKey)));
		Assert.True(SoundManager.Instance.soundBG.isPlaying);
		Run("click PopupSetting.MusicButton");
		Assert.Equal(D("DRxCLhIjBgtCLAE2"), music.spriteName);
		Assert.False(SoundManager.Instance.soundBG.isPlaying);
		int clicks = Count("sound: soundClickButton");
		Run("click PopupSetting.ButtonInvFB", "click PopupSetting.BackButton");
		// The invite and back buttons each play the click sound, so the count grows by exactly 2.
		Assert.Equal(clicks + 2, Count("sound: soundClickButton"));
		Assert.False(setting.gameObject.activeSelf);
	}

	[Fact]
	public void ReadyScreenShowsTheRunAndOneAdPerFlag()
	{
		// These values are set before the ready screen opens, so its four labels must show them,
		// each after its D prefix.
		GameContex.numLifes = 4;
		GameContex.curLevel = 3;
		GameContex.numScore = 120;
		GameContex.numCoin = 7;
		Run("click HomeButton.ButtonPlay", "wait 1");
		ReadyScene ready = ReadyScene.Instance;
		Assert.Equal(D("F0g=") + 4, ready.numLifeCenter.text);
		Assert.Equal(D("XkU=") + 3, ready.numLevelTop.text);
		Assert.Equal(D("X1hf") + 120, ready.numScoreTop.text);
		Assert.Equal(D("F0hf") + 7, ready.numCoinTop.text);
		Assert.Equal(1, Count("ad shown"));
		// Reloading the ready screen shows no second ad; the count stays at 1.
		Load(Scenes.ReadyScene);
		Assert.Equal(1, Count("ad shown"));
		Run("click ReadyScene.ButtonPlay");
		Assert.Equal(D(Scenes.LevelScene), Engine.SceneName);
		Load(Scenes.ReadyScene);
		Run("key Escape");
		Assert.Equal(D(Scenes.HomeScene), Engine.SceneName);
		Load(Scenes.ReadyScene);
		Run("click ReadyScene.ButtonBack");
		Assert.Equal(D(Scenes.HomeScene), Engine.SceneName);
	}

	[Fact]
	public void ReadyScorePaddingFollowsTheDigitCount()
	{
		Load(Scenes.ReadyScene);
		ReadyScene ready = ReadyScene.Instance;
		// One pad per score: 5, 50, 500 and so on up to 500000, so each score has one more digit
		// than the last and the expected prefix changes with the digit count.
		string[] pads = { "X1hfc1c=", "X1hfcw==", "X1hf", "X1g=", "Xw==", "" };
		int score = 5;
		foreach (string pad in pads)
		{
			ready.SetScore(score);
			Assert.Equal(D(pad) + score, ready.numScoreTop.text);
			score *= 10;
		}
		GameContex.numCoin = 12;
		ready.ChangeCoin();
		Assert.Equal(D("F0g=") + 12, ready.numCoinTop.text);
	}
}
