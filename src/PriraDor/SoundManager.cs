/*
 * Central audio player. Each static effect method gets the shared instance, reads the sound flag
 * from PlayerPrefs, and either plays or stops one AudioSource assigned in the inspector. A stored
 * 1 means muted; any other value, including an unset key's 0, plays. Background music goes through
 * PlayHomeBG and StopHomeBG, which record in isSoundHomeBG whether it is playing. Because the flag
 * is read on every call, a change made in the settings popup takes effect on the next sound.
 */
using UnityEngine;

namespace PriraDor
{
	public class SoundManager : MonoBehaviour {
		public AudioSource soundBG;
		/// <summary>
		/// True while PlayHomeBG has soundBG running; it keeps repeated PlayHomeBG calls from
		/// restarting the track from the beginning.
		/// </summary>
		public bool isSoundHomeBG;

		public AudioSource soundClickButton;
		public AudioSource sound1Up;
		public AudioSource soundPlayerShoot;
		public AudioSource soundEnemyShoot;
		public AudioSource soundToSupper;
		public AudioSource soundJump;
		public AudioSource soundBigJump;
		public AudioSource enemyDie;
		public AudioSource enemyFly_Die;
		public AudioSource brickBreak;
		public AudioSource coin;
		public AudioSource bullet_Trigger_Brick;
		public AudioSource not_Trigger_Brick;
		public AudioSource player_Die;
		public AudioSource gameOver;
		public AudioSource itemShow;
		public AudioSource keoCo;
		public AudioSource pause;
		public AudioSource toSmall;
		public AudioSource trigger_item;

		// sử dụng Singleton
		private static SoundManager mInstance;
		/// <summary>
		/// Builds the instance lazily from a prefab through UIUtils.LoadPrefab the first time any
		/// static method runs, so no scene has to contain one. Later calls reuse mInstance.
		/// </summary>
		public static SoundManager Instance
		{
			get
			{
				if (mInstance == null)
				{
					UIUtils.LoadPrefab<SoundManager> (ref mInstance, EncryptManager.getInstance().decode("PAcaLQMdDgYOJAIi"), true, true);
				}
				return mInstance;
			}
		}

		public static void PlayHomeBG() {
			// Music plays only when neither the sound flag nor the music flag is 1; muting either
			// one stops it. For example, sound 2 with music 1 stops the track.
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1 && PlayerPrefs.GetInt (EncryptManager.getInstance().decode("Ih0cKgQGDgQaJg==")) != 1 ) {
				if (!Instance.isSoundHomeBG) {
					Instance.soundBG.Play ();
					Instance.isSoundHomeBG = true;
				}
			} else {
				Instance.soundBG.Stop ();
				Instance.isSoundHomeBG = false;
			}
		}

		/// <summary>
		/// Stops the track unconditionally and clears the flag, so the next PlayHomeBG starts it
		/// again.
		/// </summary>
		public static void StopHomeBG() {
			Instance.soundBG.Stop ();
			Instance.isSoundHomeBG = false;
		}

		public static void PlayClickButton() {
			// Every effect method below follows this pattern. When muted, Stop is also called,
			// which cuts off a clip already sounding on this source.
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.soundClickButton.Play ();
			} else {
				Instance.soundClickButton.Stop ();
			}
		}
		
		/// <summary>
		/// Each effect has its own AudioSource, so different effects can overlap. Calling the same
		/// one again restarts it, because AudioSource.Play on a playing source starts over.
		/// </summary>
		public static void Sound1Up() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.sound1Up.Play ();
			} else {
				Instance.sound1Up.Stop ();
			}
		}
		
		public static void PlayerShoot() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.soundPlayerShoot.Play ();
			} else {
				Instance.soundPlayerShoot.Stop ();
			}
		}
		
		public static void EnemyShoot() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.soundEnemyShoot.Play ();
			} else {
				Instance.soundEnemyShoot.Stop ();
			}
		}	

		public static void ToSupper() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.soundToSupper.Play ();
			} else {
				Instance.soundToSupper.Stop ();
			}
		}
		
		public static void Jump() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.soundJump.Play ();
			} else {
				Instance.soundJump.Stop ();
			}
		}
		
		public static void BigJump() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.soundBigJump.Play ();
			} else {
				Instance.soundBigJump.Stop ();
			}
		}		

		public static void EnemyDie() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.enemyDie.Play ();
			} else {
				Instance.enemyDie.Stop ();
			}
		}
		public static void EnemyFly_Die() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.enemyFly_Die.Play ();
			} else {
				Instance.enemyFly_Die.Stop ();
			}
		}	
		
		public static void Brick_Break() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.brickBreak.Play ();
			} else {
				Instance.brickBreak.Stop ();
			}
		}		

		public static void Coin() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.coin.Play ();
			} else {
				Instance.coin.Stop ();
			}
		}
		
		public static void Bullet_Trigger_Brick() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {				
				Instance.bullet_Trigger_Brick.Play ();
			} else {
				Instance.bullet_Trigger_Brick.Stop ();
			}
		}

		public static void Not_Trigger_Brick() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.not_Trigger_Brick.Play ();
			} else {
				Instance.not_Trigger_Brick.Stop ();
			}
		}
		
		public static void PlayerDie() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.player_Die. Play ();
			} else {
				Instance.player_Die. Stop ();
			}
		}	

		public static void GameOver() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.gameOver.Play ();
			} else {
				Instance.gameOver.Stop ();
			}
		}
		public static void ItemShow() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.itemShow.Play ();
			} else {
				Instance.itemShow.Stop ();
			}
		}
		public static void KeoCo() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.keoCo.Play ();
			} else {
				Instance.keoCo.Stop ();
			}
		}
		public static void Pause() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.pause.Play ();
			} else {
				Instance.pause.Stop ();
			}
		}
		public static void ToSmall() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.toSmall.Play ();
			} else {
				Instance.toSmall.Stop ();
			}		
		}
		public static void Trigger_Item() {
			if (PlayerPrefs.GetInt (EncryptManager.getInstance().decode("PAcaLQMGDgQaJg==")) != 1) {
				Instance.trigger_item.Play ();
			} else {
				Instance.trigger_item.Stop ();
			}
		}
	}
}
