/*
 * Tests for enemies and bullets in the level scene. Enemies are looked up by their TypeEnemy name
 * and moved with Place. Time is advanced with Run, and the results are read from enemyDie,
 * GameContex.numScore, the animator's clipName, sound lines and counts of live bullet objects.
 * Some tests call EnemyDie directly instead of staging a stomp or a shot.
 */
using System.Linq;
using PriraDor;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	/// <summary>
	/// This only works if each enemy object is named exactly after its TypeEnemy value.
	/// </summary>
	static EnemyController Enemy(TypeEnemy type) { return Named(type.ToString()).GetComponent<EnemyController>(); }
	/// <summary>
	/// Counts objects with this name that are active in the hierarchy, so deactivated copies are
	/// not counted.
	/// </summary>
	static int Active(string name) { return Engine.Objects.Count(g => g.name == name && g.activeInHierarchy); }

	[Fact]
	public void FallingOntoAWalkerStompsItForItsScoreAndTheHeroBounces()
	{
		Load(Scenes.LevelScene);
		EnemyController walker = Enemy(TypeEnemy.Enemy1);
		// Drops the hero from y 1.5 above x 8 onto the walker.
		Place(Hero, 8f, 1.5f);
		Run("wait 30");
		Assert.True(walker.enemyDie);
		Assert.Equal(100, GameContex.numScore);
		Assert.Equal(D("CgYKLh5hMAUOM1YPCwEK"), walker.GetComponent<tk2dSpriteAnimator>().clipName);
		Assert.False(Hero.playerDie);
		Run("wait 60");
		// After 60 more steps the stomped walker has been destroyed, so it compares equal to null.
		Assert.True(walker == null);
	}

	[Fact]
	public void WalkingIntoAnEnemyShrinksABigHeroAndKillsASmallOne()
	{
		Load(Scenes.LevelScene);
		GameContex.isSupperMario = true;
		Place(Hero, 12f, -1.25f);
		// The first contact with the enemy at x 12 shrinks the big hero. After 40 more steps a
		// second contact kills the small one.
		Run("wait 90");
		Assert.False(GameContex.isSupperMario);
		Assert.False(Hero.playerDie);
		Assert.Contains("sound: toSmall", Output);
		Run("wait 40");
		Assert.True(Hero.playerDie);
		// Death switches off the hero's collider, and over 30 steps he drops more than 0.5.
		Assert.False(Hero.GetComponent<BoxCollider2D>().enabled);
		float y = Hero.transform.position.y;
		Run("wait 30");
		Assert.True(Hero.transform.position.y < y - 0.5f);
	}

	[Fact]
	public void AStompedShellStopsTheNextStompKicksItAndARunningShellKillsOtherEnemies()
	{
		Load(Scenes.LevelScene);
		EnemyController shell = Enemy(TypeEnemy.Enemy2), walker = Enemy(TypeEnemy.Enemy1);
		// The walker is moved to x 15 so that it is in the shell's path; the hero stands at 11.8.
		Place(walker, 15f, -1.25f);
		Place(Hero, 11.8f, -1.25f);
		Run("wait 1");
		// Calling EnemyDie(false) stands in for a stomp. The first call makes a shell that stays
		// still (x equal to 2 decimals over 30 steps). The second call clears enemyDie and sets
		// the shell running, and the running shell kills the walker.
		shell.EnemyDie(false);
		Assert.True(shell.enemyDie);
		float x = shell.transform.position.x;
		Run("wait 30");
		Assert.Equal(x, shell.transform.position.x, 2);
		shell.EnemyDie(false);
		Assert.False(shell.enemyDie);
		Run("wait 60");
		Assert.True(walker.enemyDie);
	}

	[Fact]
	public void HopperAndFlierDieWithTheirScoresAndTheDeadFlierNeitherFliesNorShoots()
	{
		Load(Scenes.LevelScene);
		Enemy(TypeEnemy.Enemy3).EnemyDie(true);
		Assert.Equal(300, GameContex.numScore);
		EnemyController flier = Enemy(TypeEnemy.Enemy4);
		Place(Hero, 18.5f, -1.25f);
		Run("wait 90");
		Place(flier, 23f, -1f);
		flier.EnemyDie(true);
		// The score goes from 300 to 600, so the hopper and the flier are each worth 300.
		Assert.Equal(600, GameContex.numScore);
		Run("wait 60");
		// An exact compare: the dead flier stays at the y where Place put it, with no flight and
		// no fall, and it never fires.
		Assert.Equal(-1f, flier.transform.position.y);
		Assert.Equal(0, Count("sound: soundEnemyShoot"));
		Assert.Equal(D("KgYKLh5kMCwGJg=="), flier.GetComponent<tk2dSpriteAnimator>().clipName);
	}

	[Fact]
	public void ShootingSendsBouncingBulletsWithACooldownThatKillEnemiesAndStopAtWalls()
	{
		Load(Scenes.LevelScene);
		Run("down ShootButton", "up ShootButton");
		// Without isShooting, a press of the shoot button spawns no bullet.
		Assert.Equal(0, Active("BulletHero"));
		GameContex.isShooting = true;
		Place(Hero, 11.8f, -1.25f);
		// Two presses in quick succession give only one bullet, which shows the cooldown.
		Run("down ShootButton", "up ShootButton", "down ShootButton", "up ShootButton");
		Assert.Equal(1, Active("BulletHero"));
		Run("wait 60");
		Assert.True(Enemy(TypeEnemy.Enemy2).enemyDie);
		Assert.Equal(200, GameContex.numScore);
		Assert.Equal(0, Active("BulletHero"));
		// From x 18 the bullet hits a wall, and after 30 steps none is left.
		Place(Hero, 18f, -1.25f);
		Run("down ShootButton", "up ShootButton", "wait 30");
		Assert.Equal(0, Active("BulletHero"));
	}

	[Fact]
	public void ABulletLeftBehindInAPitIsRemoved()
	{
		Load(Scenes.LevelScene);
		GameContex.isShooting = true;
		Place(Hero, 9.2f, -1.25f);
		// A bullet fired from 9.2 drops into the pit. The hero then moves away to 19.5, and the
		// bullet, already below y -2.4, must be removed within a bound of 216.
		Run("down ShootButton", "up ShootButton", "wait 60");
		Place(Hero, 19.5f, -1.25f);
		GameObject bullet = Named("BulletHero");
		Assert.True(bullet.transform.position.y < -2.4f);
		Assert.True(Until(() => bullet == null, 216));
	}

	[Fact]
	public void TheFlierShootsBulletsThatFlyLeftAndVanishOnTheMap()
	{
		Load(Scenes.LevelScene);
		Place(Hero, 18.5f, -1.25f);
		// The flier only shoots once the hero has stood at 18.5 for 300 steps.
		Run("wait 300");
		GameObject bullet = Named("BulletEnemy");
		Assert.NotNull(bullet);
		float x = bullet.transform.position.x;
		Run("wait 10");
		Assert.True(bullet.transform.position.x < x);
		Run("wait 120");
		Assert.True(bullet == null);
	}

	[Fact]
	public void ThePlantRisesAndSinksAndABulletKillsIt()
	{
		Load(Scenes.LevelScene);
		GameContex.isShooting = true;
		Transform plant = Named("plant").transform;
		float low = plant.position.y;
		// The plant must rise more than 1 above where it started, sink back to within 0.01 of it,
		// and rise again before the hero shoots it from 24.2.
		Assert.True(Until(() => plant.position.y > low + 1f));
		Assert.True(Until(() => plant.position.y <= low + 0.01f));
		Assert.True(Until(() => plant.position.y > low + 1f));
		Place(Hero, 24.2f, -1.25f);
		Run("down ShootButton", "up ShootButton", "wait 30");
		Assert.True(plant == null);
		Assert.Equal(300, GameContex.numScore);
	}
}
