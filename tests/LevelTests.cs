/*
 * Tests for the level scene: its starting layout and labels, movement and camera, jumping, the
 * pause popup, the timer, death, and reset. The tests read Main (the MainScene), Hero and the
 * GameContex statics. Some set state such as numTime, numLifes or playerDie directly, and then
 * advance time with Run wait steps.
 */
using System.Linq;
using PriraDor;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void LevelStartTurnsOnOnlyItsLayoutSetsTheLabelsAndRequestsAnAd()
	{
		GameContex.curLevel = 3;
		GameContex.numScore = 5;
		GameContex.numCoin = 12;
		Load(Scenes.LevelScene);
		for (int n = 1; n <= 11; n++)
			Assert.Equal(n == 3, ((GameObject)typeof(MainScene).GetField("level" + n).GetValue(Main)).activeSelf);
		Assert.Equal(D("XkU=") + 3, Main.TextMap.text);
		Assert.Equal(D("X1hfc1c=") + 5, Main.textScore.text);
		Assert.Equal(D("F0g=") + 12, Main.textCoin.text);
		// For a level load the ad-loaded line is expected twice.
		Assert.Equal(2, Count(D("JwkBJws1JgYbJhUjGwEbKgY8IwcOJwI0Tw0ZJgkkTxoKIAI5GQ0LbQ==")));
		Run("wait 60");
		// After 60 steps the time label reads 199, one second down from 200.
		Assert.Equal(D("Rg==") + 199, Main.textTime.text);
	}

	[Fact]
	public void ArrowsAndTouchMoveTheHeroTheCameraFollowsRightAndTheLeftEdgeHoldsBack()
	{
		Load(Scenes.LevelScene);
		Transform hero = Hero.transform;
		Run("key RightArrow 90");
		Assert.True(hero.position.x > 2f);
		// While the hero walks right, the camera's x matches his to 3 decimals.
		Assert.Equal(hero.position.x, Main.cameraObj.position.x, 3);
		float camera = Main.cameraObj.position.x;
		Run("key LeftArrow 240");
		Assert.Equal(camera, Main.cameraObj.position.x);
		// Walking left, the camera stays put and the hero stops 3.1 left of it. For example, with
		// the camera at 5 he stops at 1.9.
		Assert.Equal(camera - 3.2f + 0.1f, hero.position.x, 3);
		// Holding the right touch button moves the hero. Opening and pressing the down button must
		// not stop that: he keeps moving after the down press.
		Run("down RightButton", "wait 40", "open DownButton", "down DownButton", "up DownButton");
		Assert.True(hero.position.x > camera - 2.9f);
		float x = hero.position.x;
		Run("wait 10", "up RightButton");
		Assert.True(hero.position.x > x + 0.1f);
	}

	[Fact]
	public void JumpFromTheGroundADoublePressJumpsAgainAndAHeldPressBoostsOnce()
	{
		Load(Scenes.LevelScene);
		Transform hero = Hero.transform;
		Run("key UpArrow", "wait 20");
		Assert.True(hero.position.y > 0f);
		Run("wait 60");
		// After 80 steps the jump is over and the hero is back on the ground at -1.25.
		Assert.Equal(-1.25f, hero.position.y, 3);
		// A second press 5 steps after the first gives one big jump. A press 20 steps later, still
		// in the air, gives none. A press held for 30 steps after landing gives the second.
		Run("down JumpButton", "up JumpButton", "wait 5", "down JumpButton", "up JumpButton");
		Assert.Equal(1, Count("sound: soundBigJump"));
		Run("wait 20", "down JumpButton", "up JumpButton");
		Assert.Equal(1, Count("sound: soundBigJump"));
		Run("wait 90", "down JumpButton", "wait 30", "up JumpButton");
		Assert.Equal(2, Count("sound: soundBigJump"));
	}

	[Fact]
	public void PauseFreezesTimeAndItsButtonsResumeRestartStartOverOrGoHome()
	{
		GameContex.numCoin = 3;
		GameContex.numScore = 50;
		Load(Scenes.LevelScene);
		Run("click MainButton.ButtonPause", "wait 120");
		Assert.True(Main.popupPause.activeSelf);
		Assert.False(Main.moveButton_Parent.activeSelf);
		// With the game paused the timer stays at 200 through 120 steps. After Resume it drops to
		// 199 in 60 steps.
		Assert.Equal(200, Main.numTime);
		Run("click PopupPause.ButtonResume", "wait 60");
		Assert.False(Main.popupPause.activeSelf);
		Assert.Equal(199, Main.numTime);
		int paused = Count("sound: pause");
		// Three Escape presses play the pause sound once more, open the popup and leave timeScale
		// at 0.
		Run("key Escape 3");
		Assert.Equal(paused + 1, Count("sound: pause"));
		Assert.True(Main.popupPause.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Main.ChangeCoin(4);
		Main.ChangeScore(300);
		GameContex.isShooting = true;
		Run("click PopupPause.ButtonRestart", "wait 1");
		// Restart puts back the coins (3) and score (50) set before the load, dropping the changes
		// made during the pause. It also clears shooting and sets timeScale back to 1.
		Assert.Equal(new[] { 3, 50 }, new[] { GameContex.numCoin, GameContex.numScore });
		Assert.False(GameContex.isShooting);
		Assert.Equal(1f, Time.timeScale);
		GameContex.curLevel = 5;
		GameContex.numLifes = 2;
		Run("click MainButton.ButtonPause", "click PopupPause.ButtonNewGame", "wait 1");
		// New Game restarts from level 1 with nextLevel 2 and 6 lives, even though lives were 2.
		Assert.Equal(new[] { 1, 2, 6 }, new[] { GameContex.curLevel, GameContex.nextLevel, GameContex.numLifes });
		Assert.True(Main.level1.activeSelf);
		GameContex.isShield = true;
		Run("click MainButton.ButtonPause", "click PopupPause.ButtonHome");
		Assert.False(GameContex.isShield);
		// Home clears the shield and loads the scene named by this D string.
		Assert.Equal(D("PQ0OJx4="), Engine.SceneName);
	}

	[Fact]
	public void TimerTurnsRedUnderTenAndAtZeroCostsALife()
	{
		Load(Scenes.LevelScene);
		Main.numTime = 10;
		Run("wait 60");
		// The timer is at 10; after 60 steps it is under ten, so the label turns red and is scaled
		// to 1.56.
		Assert.Equal(Color.red, Main.textTime.color);
		Assert.Equal(1.56f, Main.textTime.transform.localScale.x);
		Main.numTime = 1;
		Run("wait 60");
		// The timer runs from 1 down to 0, which costs one life (6 to 5) and opens the ready
		// screen.
		Assert.Equal(5, GameContex.numLifes);
		Assert.Equal(D(Scenes.ReadyScene), Engine.SceneName);
	}

	[Fact]
	public void TimeRunningOutPastTheLastLifeResetsTheRun()
	{
		GameContex.numLifes = 0;
		GameContex.curLevel = 4;
		GameContex.numCoin = 9;
		Load(Scenes.LevelScene);
		Main.numTime = 1;
		Run("wait 60");
		// With no lives left, the timer running out resets the run: level 1, no coins, no score, 6
		// lives.
		Assert.Equal(new[] { 1, 0, 0, 6 }, new[] { GameContex.curLevel, GameContex.numCoin, GameContex.numScore, GameContex.numLifes });
	}

	[Fact]
	public void FallingIntoThePitKillsTheHeroAndTheReadyScreenFollows()
	{
		Load(Scenes.LevelScene);
		// Places the hero above the pit at x 10.75 so that he falls in.
		Place(Hero, 10.75f, -1f);
		Run("wait 60");
		Assert.True(Hero.playerDie);
		Assert.Equal(D("HwQOOgIiMAUGLQ4PCwEK"), Hero.GetComponent<tk2dSpriteAnimator>().clipName);
		Assert.Equal(5, GameContex.numLifes);
		Assert.Contains("sound: player_Die", Output);
		// This death shows no ad. The next test gets one with curLevel 7.
		Assert.DoesNotContain("ad shown", Output);
		Run("wait 100");
		Assert.Equal(D(Scenes.ReadyScene), Engine.SceneName);
	}

	[Fact]
	public void DeathPastTheLastLifeIsGameOverAndLateInTheLevelShowsAnAd()
	{
		GameContex.numLifes = 0;
		GameContex.curLevel = 7;
		GameContex.numScore = 900;
		Load(Scenes.LevelScene);
		// The timer is set to 150 and the hero is killed by setting playerDie directly rather than
		// by staging a death.
		Main.numTime = 150;
		Hero.playerDie = true;
		Run("wait 60");
		Assert.Contains("sound: gameOver", Output);
		Assert.Equal(new[] { 1, 0, 6 }, new[] { GameContex.curLevel, GameContex.numScore, GameContex.numLifes });
		Assert.Contains("ad shown", Output);
	}

	[Fact]
	public void ResetButtonReloadsTheLevel()
	{
		Load(Scenes.LevelScene);
		MainScene before = Main;
		Run("click MainButton.Btn_Reset");
		// The reset destroys the old MainScene, so it compares equal to null, while Main now gives
		// a live one.
		Assert.True(before == null);
		Assert.NotNull(Main);
	}
}
