/*
 * Exercises the level-end path: reaching a pipe or the flagpole sets GameContex.nextLevel, blocks
 * input and opens the win popup only after a further delay, and the popup's buttons then go on,
 * replay or leave. GameContex static fields are set before Load so that the scene starts on the
 * chosen level, and the asserts read the same static state that the popup changes.
 */
using System.Linq;
using PriraDor;
using UnityEngine;
using Xunit;

public class WinTests : GameTest
{
	[Fact]
	public void InAPipeTheDownButtonShowsAndPressingItSinksTheHeroIntoTheWinPopup()
	{
		GameContex.curLevel = 3;
		Load(Scenes.LevelScene);
		Place(Hero, 28f, -0.25f);
		Run("wait 2");
		Assert.True(Main.btn_PlayerDown.gameObject.activeSelf);
		// After 30 waits the hero has sunk below -0.6 and nextLevel is already 4, yet the popup
		// stays hidden until 70 more waits have passed.
		Run("down DownButton", "wait 30");
		Assert.True(Hero.transform.position.y < -0.6f);
		Assert.Equal(4, GameContex.nextLevel);
		Assert.False(Main.popupWin.activeSelf);
		Run("wait 70");
		Assert.True(Main.popupWin.activeSelf);
		Assert.False(Main.moveButton_Parent.activeSelf);
	}

	[Fact]
	public void AtTheFlagpoleTheFlagComesDownAndTheWinPopupFollows()
	{
		GameContex.curLevel = 2;
		Load(Scenes.LevelScene);
		// The flag's name ends with the level number, 2 here, matching curLevel.
		Transform flag = Named(D(Scenes.FlagName) + 2).transform;
		Place(Hero, 34f, -1.25f);
		Run("wait 60");
		Assert.Contains("sound: keoCo", Output);
		// After 60 waits the flag's local y is 0.9; after another 240 waits it has reached -1.
		Assert.Equal(0.9f, flag.localPosition.y, 1);
		Assert.Equal(3, GameContex.nextLevel);
		Assert.True(Main.isStopClick);
		Assert.False(Main.popupWin.activeSelf);
		Run("wait 40");
		Assert.True(Main.popupWin.activeSelf);
		Run("wait 200");
		Assert.Equal(-1f, flag.localPosition.y, 1);
	}

	[Fact]
	public void WinPopupNextGoesOnWithAnAdOnOddLevelsRestartReplaysHomeLeaves()
	{
		GameContex.curLevel = 2;
		Load(Scenes.LevelScene);
		Main.ChangeScore(500);
		// nextLevel is set by hand because no pipe or flag was reached.
		GameContex.nextLevel = 3;
		GameContex.isShield = true;
		Run("open PopupWin");
		Assert.False(GameContex.isShield);
		Run("click PopupWin.ButtonNext", "wait 1");
		Assert.Equal(3, GameContex.curLevel);
		Assert.True(Main.level3.activeSelf);
		Assert.Contains("ad shown", Output);
		// Restart keeps the score of 500 that was added before and stays on level 3.
		Run("open PopupWin", "click PopupWin.ButtonRestart", "wait 1");
		Assert.True(Main.level3.activeSelf);
		Assert.Equal(500, GameContex.numScore);
		GameContex.isShooting = true;
		Run("open PopupWin", "click PopupWin.ButtonHome");
		Assert.False(GameContex.isShooting);
		Assert.Equal(D("PQ0OJx4="), Engine.SceneName);
	}

	[Fact]
	public void TheLastLevelHasNoNext()
	{
		// Level 11 counts as the last level, so the popup hides Next and shows lLevelMax instead.
		GameContex.curLevel = 11;
		Load(Scenes.LevelScene);
		Run("open PopupWin");
		PopupWin win = Object.FindObjectOfType<PopupWin>();
		Assert.False(win.btn_Next.activeSelf);
		Assert.True(win.lLevelMax.activeSelf);
	}

	[Fact]
	public void TheWinEffectPlacesOneEffectThenTenMoreHalfASecondApart()
	{
		Load(Scenes.LevelScene);
		Run("click MainScene.StartEffectWin");
		// One effect appears at once, a second after 30 waits, and eleven children in total after
		// 600 more waits.
		Assert.Equal(1, Main.transform.childCount);
		Run("wait 30");
		Assert.Equal(2, Main.transform.childCount);
		Run("wait 600");
		Assert.Equal(11, Main.transform.childCount);
	}
}
