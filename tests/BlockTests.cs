/*
 * Tests for blocks struck from below in the level scene. Each test loads the level, makes the hero
 * jump under a block chosen by its x position, and then checks GameContex counters, Main's labels,
 * the sound lines counted in Output and which objects are still alive. Blocks are found by name
 * from their x (block1.5, block2.5, block7), so these positions must match the level layout.
 * GrowItemOnThePlainBrick builds on HitFromBelow, and two tests start from the state it leaves:
 * the item released and walking onto the brick at 2.5.
 */
using System.Linq;
using PriraDor;
using UnityEngine;
using Xunit;

public class BlockTests : GameTest
{
	/// <summary>
	/// Puts the hero on the ground (y -1.25) under x, presses up and waits 45 steps, so the jump
	/// hits the block and the hero is back down. Two calls in a row therefore hit the same block
	/// twice.
	/// </summary>
	static void HitFromBelow(float x)
	{
		Place(Hero, x, -1.25f);
		Run("key UpArrow", "wait 45");
	}

	/// <summary>
	/// Returns the first matching component on an object active in the hierarchy, or null. With the
	/// engine's Unity-style ==, a destroyed result also compares equal to null.
	/// </summary>
	static T Active<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	// Releases the grow item and lets it walk onto the plain brick at 2.5.
	static Item_Nam_Controller GrowItemOnThePlainBrick()
	{
		HitFromBelow(2f);
		Item_Nam_Controller item = Active<Item_Nam_Controller>();
		// The item appears over the block at x 2 and has to pass x 2.2, heading for the brick at
		// 2.5, within a bound of 900, or the test fails here.
		Assert.True(Until(() => item.transform.position.x > 2.2f, 900));
		return item;
	}

	[Fact]
	public void ACoinBlockGivesACoinAHitUntilItIsUsedUp()
	{
		Load(Scenes.LevelScene);
		// Four hits on the block at x 1 give three coins, three coin sounds and one dull brick
		// sound, so the block holds three coins and the fourth hit finds it empty.
		for (int i = 0; i < 4; i++) HitFromBelow(1f);
		Assert.Equal(3, GameContex.numCoin);
		Assert.Equal(D("F0hf") + 3, Main.textCoin.text);
		Assert.Equal(3, Count("sound: coin"));
		Assert.Equal(1, Count("sound: not_Trigger_Brick"));
	}

	[Fact]
	public void AnItemBlockReleasesItsItemOnce()
	{
		Load(Scenes.LevelScene);
		HitFromBelow(2f);
		// The second hit must not release another item: only one GrowItem is active afterwards,
		// and it is parented under Main.Ins_Obj_Parent.
		HitFromBelow(2f);
		Assert.Single(Engine.Objects, g => g.name == "GrowItem" && g.activeInHierarchy);
		Assert.Same(Main.Ins_Obj_Parent.transform, Active<Item_Nam_Controller>().transform.parent);
		Assert.Equal(1, Count("sound: itemShow"));
	}

	[Fact]
	public void ABigHeroBreaksAPlainBrickAndASmallOneDoesNot()
	{
		Load(Scenes.LevelScene);
		HitFromBelow(1.5f);
		Assert.NotNull(Named("block1.5"));
		Assert.Contains("sound: not_Trigger_Brick", Output);
		// The flag is set directly, so the big-hero case is tested without eating an item.
		GameContex.isSupperMario = true;
		HitFromBelow(1.5f);
		Assert.Null(Named("block1.5"));
		Assert.Contains("sound: brickBreak", Output);
	}

	[Fact]
	public void ABrickBrokenUnderTheWalkingItemLetsItLeaveWithoutAnError()
	{
		Load(Scenes.LevelScene);
		GrowItemOnThePlainBrick();
		GameContex.isSupperMario = true;
		HitFromBelow(2.5f);
		// The brick at 2.5 is gone while the item stands on it, and no output line may contain
		// "error:" while the item walks off.
		Assert.Null(Named("block2.5"));
		Assert.DoesNotContain("error:", Output);
	}

	[Fact]
	public void AHitKnocksTheEnemyOnTheBlockOffAndTurnsTheWalkingItem()
	{
		Load(Scenes.LevelScene);
		Item_Nam_Controller item = GrowItemOnThePlainBrick();
		Assert.True(item.normalizedHorizontalSpeed > 0f);
		// The hero is small here, so the hit does not break the brick; it only bumps it, and the
		// item's speed flips from positive to negative.
		HitFromBelow(2.5f);
		Assert.True(item.normalizedHorizontalSpeed < 0f);
		EnemyController walker = Active<EnemyController>();
		// The walker's x is read at this moment, so the jump goes under the block the enemy is
		// standing on. The enemy dies for 100 points and falls below y 0.
		HitFromBelow(walker.transform.position.x);
		Assert.True(walker.enemyDie);
		Assert.Equal(100, GameContex.numScore);
		Assert.True(walker.transform.position.y < 0f);
	}

	[Fact]
	public void TheGrowItemMakesTheHeroBig()
	{
		Load(Scenes.LevelScene);
		HitFromBelow(2f);
		// The hero waits at x 4 in the item's path, and the item must reach him within a bound of
		// 1200.
		Place(Hero, 4f, -1.25f);
		Assert.True(Until(() => GameContex.isSupperMario, 1200));
		Assert.Equal(1000, GameContex.numScore);
		Assert.Contains("sound: soundToSupper", Output);
		// The eaten item is destroyed, so the lookup compares equal to null.
		Assert.True(Active<Item_Nam_Controller>() == null);
	}

	[Fact]
	public void TheFlowerGivesShootingToABigHeroAndGrowsASmallOne()
	{
		Load(Scenes.LevelScene);
		Named("Enemy1").SetActive(false);
		HitFromBelow(7f);
		GameObject flower = Active<Item_Hoa_Controller>().gameObject;
		GameContex.isSupperMario = true;
		// The hero is placed at x 7 and y 1.2, where the flower appeared, so he touches it during
		// the wait.
		Place(Hero, 7f, 1.2f);
		Run("wait 30");
		Assert.True(GameContex.isShooting);
		Assert.True(flower == null);
		GameContex.isSupperMario = GameContex.isShooting = false;
		// Another copy of block7's item prefab is spawned on a small hero who cannot shoot. The
		// same item now only makes him big and does not give shooting.
		GameObject prefab = Named("block7").GetComponent<Brick_Item_Controller>().item_Ins;
		Object.Instantiate(prefab, Hero.transform.position, Quaternion.identity);
		Run("wait 1");
		Assert.True(GameContex.isSupperMario);
		Assert.False(GameContex.isShooting);
	}

	[Fact]
	public void TheStarGivesAShieldThatKillsEnemiesOnTouchAndEndsAbout16SecondsLater()
	{
		Load(Scenes.LevelScene);
		HitFromBelow(9f);
		Assert.True(Until(() => GameContex.isShield));
		Assert.Equal(1000, GameContex.numScore);
		EnemyController shell = Named("Enemy2").GetComponent<EnemyController>();
		Place(Hero, shell.transform.position.x, -1.25f);
		Run("wait 5");
		Assert.True(shell.enemyDie);
		Assert.False(Hero.playerDie);
		// The shield is still on after 5 + 890 = 895 steps and off after 965. The test name ties
		// this to about 16 seconds.
		Run("wait 890");
		Assert.True(GameContex.isShield);
		Run("wait 70");
		Assert.False(GameContex.isShield);
	}

	[Fact]
	public void TheThirtiethCoinGivesALifeAndTheCounterStartsAgain()
	{
		// Coins are set to 29 before the load, so one coin hit makes 30. Lives then go to 7, one
		// above the 6 that the LevelTests resets assert, and the counter goes back to 0.
		GameContex.numCoin = 29;
		Load(Scenes.LevelScene);
		HitFromBelow(1f);
		Assert.Equal(7, GameContex.numLifes);
		Assert.Equal(0, GameContex.numCoin);
		Assert.Equal(D("F0hf") + 0, Main.textCoin.text);
		Assert.Contains("sound: sound1Up", Output);
		// After these two calls lives must still be 7, so this pair gives no further life.
		Main.ChangeCoin(29);
		Main.ChangeCoin(2);
		Assert.Equal(7, GameContex.numLifes);
	}
}
