/*
 * Hub of the gameplay scene, reached through a lazily found static Instance. It holds the camera
 * markers, HUD labels, popups, controls and level roots that other scripts use. Start records
 * coins and score, refreshes the HUD, starts a countdown coroutine by name, enables the current
 * level and requests a banner. ChangeScore and ChangeCoin update GameContex and the labels.
 * isStopClick marks play as stopped, which gates both the Escape key and the timer. A timeout
 * costs a life and loads a scene, with a full reset once lives drop below zero.
 */
using UnityEngine;
using PriraDor;
using System.Collections;

public class MainScene : MonoBehaviour {

	public Transform cameraObj;
	public Transform postLeftCamera;
	public Transform postRightCamera;
	public bool readyHead = true;

	public GameObject textCoinAdd_obj;
	public GameObject spriteCoinAdd_obj;
	public UILabel textScore;
	public UILabel textCoin;
	public UILabel TextMap;
	public UILabel textTime;
	public int numTime;

	public bool isStopClick;

	public GameObject bulletEnemy4;
	public LayerMask mask_HeadTrigger;
	public LayerMask mask_DefaultMap;
	public LayerMask layerEnemy;

	public GameObject popupPause;
	public GameObject popupWin;
	public GameObject popupLose;

	public GameObject moveButton_Parent;
	public ETCButton btn_PlayerLeft;
	public ETCButton btn_PlayerRight;
	public ETCButton btn_PlayerJump;
	public ETCButton btn_PlayerDown;
	public ETCButton btn_PlayerShoot;

	public GameObject level1;
	public GameObject level2;
	public GameObject level3;
	public GameObject level4;
	public GameObject level5;
	public GameObject level6;
	public GameObject level7;
	public GameObject level8;
	public GameObject level9;
	public GameObject level10;
	public GameObject level11;

	public int numCoinStartLV;
	public int numScoreStartLV;

	public bool isPlayerLeft;
	public bool isPlayerRight;
	public bool isPlayerJump;
	public bool isPlayerShoot;

	public GameObject Ins_Obj_Parent;
	public GameObject effectWinObj;
	public GameObject effectAnItem;
	public GameObject s1Up;

	private static MainScene _instance;
	/// <summary>
	/// Search happens on first use, or after the cached object was destroyed. Returns null when no
	/// MainScene exists.
	/// </summary>
	public static MainScene Instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<MainScene>();
			}
			return _instance;
		}
	}

	// Use this for initialization
	void Start () {
		// These snapshots are the coin and score totals on entering the level, kept in public
		// fields.
		numCoinStartLV = GameContex.numCoin;
		numScoreStartLV = GameContex.numScore;

		// timeScale is global and survives scene loads, so a pause left at 0 would otherwise carry
		// over.
		Time.timeScale = 1;
		// Adding zero only refreshes both labels from GameContex.
		ChangeScore (0);
		ChangeCoin (0);
		TextMap.text = EncryptManager.getInstance().decode("XkU=") + GameContex.curLevel;
		StartCoroutine (EncryptManager.getInstance().decode("LAAOLQA1OwECJg==" ));
		SetLevel ();

		ShowAdmob.Instance.RequestShowBigBanner ();
	}

	/// <summary>
	/// This enables one root for curLevel 1 to 11. Any other value enables none.
	/// </summary>
	void SetLevel(){
		if (GameContex.curLevel == 1) {
			level1.SetActive(true);
		} else if (GameContex.curLevel == 2) {
			level2.SetActive(true);
		} else if (GameContex.curLevel == 3) {
			level3.SetActive(true);
		} else if (GameContex.curLevel == 4) {
			level4.SetActive(true);
		} else if (GameContex.curLevel == 5) {
			level5.SetActive(true);
		} else if (GameContex.curLevel == 6) {
			level6.SetActive(true);
		} else if (GameContex.curLevel == 7) {
			level7.SetActive(true);
		} else if (GameContex.curLevel == 8) {
			level8.SetActive(true);
		} else if (GameContex.curLevel == 9) {
			level9.SetActive(true);
		} else if (GameContex.curLevel == 10) {
			level10.SetActive(true);
		} else if (GameContex.curLevel == 11) {
			level11.SetActive(true);
		}
	}

	// Update is called once per frame
	void Update () {
	
		// This is ignored once isStopClick is set. Unlike the pause button, it leaves isStopClick
		// unchanged.
		if (Input.GetKeyDown(KeyCode.Escape) && !isStopClick) {
			PriraDor.SoundManager.Pause();
			popupPause.SetActive (true);
			moveButton_Parent.SetActive (false);
			Time.timeScale = 0;
		}

	}

	/// <summary>
	/// localPosition is set before parenting. Assigning transform.parent keeps the world position,
	/// so posIns acts as a world position.
	/// </summary>
	public void InstanceTextScore(int numScoreAdd, Vector3 posIns){
		GameObject ins_Score = Instantiate(textCoinAdd_obj, Vector3.zero, Quaternion.identity) as GameObject;
		ins_Score.GetComponent<tk2dTextMesh>().text = EncryptManager.getInstance().decode("Rg==")+ numScoreAdd;
		Transform ins_Score_trans = ins_Score.transform;
		ins_Score_trans.localPosition = posIns;
		ins_Score_trans.parent = Ins_Obj_Parent.transform;
		ChangeScore (numScoreAdd);
	}

	/// <summary>
	/// One of six prefixes is chosen by digit count: below 10, 100, 1000, 10000, 100000, and the
	/// rest. A negative total takes the first branch.
	/// </summary>
	public void ChangeScore(int scoreAdd){
		GameContex.numScore += scoreAdd;

		if (GameContex.numScore < 10) {
			textScore.text = EncryptManager.getInstance().decode("X1hfc1c=")+ GameContex.numScore;
		} else if (GameContex.numScore < 100) {
			textScore.text = EncryptManager.getInstance().decode("X1hfcw==")+ GameContex.numScore;
		} else if (GameContex.numScore < 1000) {
			textScore.text = EncryptManager.getInstance().decode("X1hf")+ GameContex.numScore;
		} else if (GameContex.numScore < 10000) {
			textScore.text = EncryptManager.getInstance().decode("X1g=") + GameContex.numScore;
		} else if (GameContex.numScore < 100000) {
			textScore.text = EncryptManager.getInstance().decode("Xw==")+ GameContex.numScore;
		} else {
			textScore.text = EncryptManager.getInstance().decode("Rg==") + GameContex.numScore;
		}
	}

	public void ChangeCoin(int coinAdd){
		GameContex.numCoin += coinAdd;
		
		textCoin.text = EncryptManager.getInstance().decode("Rg==")+ GameContex.numCoin;

		// A total below 10 gets one prefix, and 10 or more gets the other.
		if (GameContex.numCoin < 10) {
			textCoin.text = EncryptManager.getInstance().decode("F0hf") + GameContex.numCoin;
		} else{
			textCoin.text = EncryptManager.getInstance().decode("F0g=") + GameContex.numCoin;
		}
		
		// Only exactly 30 grants the life, then resets coins to 0. A single add that jumps past
		// it, such as 28 + 5 = 33, grants nothing.
		if (GameContex.numCoin == 30) {
			PriraDor.SoundManager.Sound1Up();
			GameObject s1up_ins = Instantiate(s1Up, Vector3.zero, Quaternion.identity) as GameObject;
			s1up_ins.transform.parent = textCoin.transform;
			s1up_ins.transform.localPosition = Vector3.zero;

			// The marker sits at the coin label's origin and is removed after 1.2 s.
			StartCoroutine(Destroy_OneUp(s1up_ins));
			GameContex.numCoin = 0;
			GameContex.numLifes ++;
			textCoin.text = EncryptManager.getInstance().decode("F0hf") + GameContex.numCoin;
		}
	}

	IEnumerator Destroy_OneUp(GameObject obj) {
		yield return new WaitForSeconds (1.2f);
		Destroy (obj);
	}

	/// <summary>
	/// Each tick waits one second of scaled time, so the countdown halts while timeScale is 0. It
	/// counts down only while isStopClick is false, but the label is rewritten every tick.
	/// </summary>
	IEnumerator ChangeTime() {
		numTime = 200;

		while (true) {
			yield return new WaitForSeconds(1f);
			if(!isStopClick){
				numTime -= 1;
			}

			textTime.text = EncryptManager.getInstance().decode("Rg==") + numTime;

			// Below 10 seconds the label turns red and is scaled to 1.56.
			if(numTime < 10){
				textTime.color = Color.red;
				textTime.transform.localScale = new Vector3(1.56f,1.56f);
			}

			// Setting isStopClick here blocks the pause paths while the scene reloads.
			if (numTime <= 0) {
				isStopClick = true;
				GameContex.numLifes --;

				GameContex.isSupperMario = false;
				GameContex.isShooting = false;
				GameContex.isShield = false;

				// From 0 lives a timeout leaves -1. This restores level 1, 0 coins, 0 score and 6
				// lives before the load.
				if (GameContex.numLifes < 0) {
					ShowAdmob.Instance.ShowBigBanner();
					GameContex.curLevel = 1;
					GameContex.numCoin = 0;
					GameContex.numScore = 0;
					GameContex.numLifes = 6;
				}
				Application.LoadLevel(EncryptManager.getInstance().decode("PQ0OJx4="));
				break;
			}
		}
	}

	/// <summary>
	/// One effect appears at this object's origin straight away, alongside the started coroutine.
	/// </summary>
	public void StartEffectWin(){
		StartCoroutine (EncryptManager.getInstance().decode("LgwLBgE2CgsbFA4+"));
		GameObject effect_Ins = Instantiate(effectWinObj, Vector3.zero, Quaternion.identity) as GameObject;
		Transform ins_trans = effect_Ins.transform;
		ins_trans.parent = this.transform;
		ins_trans.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Ten more effects are spawned 0.5 s apart. Integer Random.Range excludes its upper bound, so
	/// dividing by 10 gives x from -3.0 to 2.9 and y from 1.2 to 2.7.
	/// </summary>
	IEnumerator AddEffectWin(){
		int numeffect = 0;

		while (true) {
			yield return new WaitForSeconds(0.5f);
			numeffect ++;
			
			GameObject effect_ins = Instantiate(effectWinObj, Vector3.zero, Quaternion.identity) as GameObject;
			Transform effect_ins_trans = effect_ins.transform;
			effect_ins_trans.parent = this.transform;
			effect_ins_trans.localPosition = new Vector3(Random.Range(-30, 30) / 10f, Random.Range(12, 28) / 10f);
			if(numeffect >= 10){
				break;
			}
		}
	}
}
