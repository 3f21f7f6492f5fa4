/*
 * Checks several smaller game behaviours through the GameTest harness: sound effects and the
 * preference that silences them, the ad request and show flow with the log lines its handlers
 * write, the EncryptManager round trip, the shield's rotation around the hero, and an enemy
 * walker's turning. Each test drives the game with scripted commands passed to Run and then
 * asserts on the captured Output or on object state.
 */
using PriraDor;
using UnityEngine;
using Xunit;

public class MiscTests : GameTest
{
	[Fact]
	public void EffectsPlayUnlessSoundIsOff()
	{
		SoundManager.Coin();
		Assert.Contains("sound: coin", Output);
		// Once this preference is set to 1, the very next effect must leave no line in Output, so
		// the setting is expected to be read each time an effect plays.
		PlayerPrefs.SetInt(D("PAcaLQMGDgQaJg=="), 1);
		SoundManager.Jump();
		Assert.DoesNotContain("sound: soundJump", Output);
	}

	[Fact]
	public void AdsAreRequestedShownOnceAndReportThroughTheirHandlers()
	{
		// Two clicks must produce exactly one interstitial, so an ad that has been shown is not
		// shown again by a second click.
		Run("wait 1", "click ShowAdmob.ShowBigBanner", "click ShowAdmob.ShowBigBanner");
		Assert.Equal(1, Count("ad shown: interstitial"));
		Assert.Contains(D("JgYbJhUjGwEbKgY8TwEcYwk/G0gdJgY0FkgWJhN+"), Output);
		Assert.Contains(D("JwkBJws1JgYbJhUjGwEbKgY8LAQAMAI0Tw0ZJgkkTxoKIAI5GQ0L"), Output);
		string opened = D("JwkBJws1LgwgMwI+CgxPJhE1ARxPMQIzCgEZJgM=");
		// A request alone must not write the opened line; it is only expected after
		// ShowSmallBanner.
		Run("click ShowAdmob.RequestShowSmallBanner");
		Assert.DoesNotContain(opened, Output);
		Run("click ShowAdmob.ShowSmallBanner");
		Assert.Contains("ad shown: banner", Output);
		Assert.Contains(opened, Output);
		Assert.Contains(D("JwkBJws1LgwsLwgjCgxPJhE1ARxPMQIzCgEZJgM="), Output);
		// Showing a rewarded video before any request writes a notice instead of playing it; after
		// RequestRewardBasedVideo the same click plays it.
		Run("click ShowAdmob.ShowRewardBasedVideo");
		Assert.Contains(D("PQ0YIhU0TwoOMAI0Tx4GJwI/TwkLYw4jTwYAN0ciCgkLOkcpChxB"), Output);
		Run("click ShowAdmob.RequestRewardBasedVideo", "click ShowAdmob.ShowRewardBasedVideo");
		Assert.Contains("ad shown: rewarded video", Output);
		Assert.Contains(D("JwkBJws1PQ0YIhU0LQkcJgMGBgwKLDQkDhobJgNwCh4KLRNwHQ0MJg4mCgw="), Output);
	}

	[Fact]
	public void EncodeAndDecodeAreInverses()
	{
		EncryptManager crypt = EncryptManager.getInstance();
		foreach (string text in new[] { "", "level 7", "xin chào" }) Assert.Equal(text, crypt.decode(crypt.encode(text)));
		// The round trip is also checked the other way round, on a value that is already encoded.
		Assert.Equal(Scenes.HeroTag, crypt.encode(crypt.decode(Scenes.HeroTag)));
	}

	[Fact]
	public void TheShieldTurnsEveryFrame()
	{
		Load(Scenes.LevelScene);
		Hero.shieldObj.SetActive(true);
		Transform marker = new GameObject("marker").transform;
		marker.parent = Hero.shieldObj.transform;
		// A child placed one unit to the side of the shield makes the shield's rotation visible as
		// a change in its world position.
		marker.localPosition = new Vector3(1f, 0f);
		Run("wait 10");
		float y = marker.position.y;
		Assert.True(y < Hero.transform.position.y - 0.2f);
		Run("wait 1");
		// The marker's y keeps falling after one more wait, so the rotation continues in the same
		// direction.
		Assert.True(marker.position.y < y);
	}

	[Fact]
	public void AWalkerTurnsAtALedgeAndAtAWall()
	{
		Load(Scenes.LevelScene);
		EnemyController walker = Named("Enemy1").GetComponent<EnemyController>();
		Place(Hero, 3.5f, -1.25f);
		// The walker must first move right beyond x 6.75, then reverse before reaching x 9.25,
		// while its y stays at 0.45 to three places.
		Assert.True(Until(() => walker.normalizedHorizontalSpeed > 0f));
		Assert.True(walker.transform.position.x > 6.75f);
		Assert.True(Until(() => walker.normalizedHorizontalSpeed < 0f));
		Assert.True(walker.transform.position.x < 9.25f);
		Assert.Equal(0.45f, walker.transform.position.y, 3);
	}
}
