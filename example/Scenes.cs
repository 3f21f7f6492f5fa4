/*
 * Start registers a builder for each of the three scenes and a factory for the sound resource with
 * Engine, all keyed by names that D decodes, and then requests the home scene. Each builder makes
 * GameObjects through Obj, adds the scripts' components and points their inspector fields at the
 * objects it has just made. Level also fills a hidden holder with prefabs, places the hero, and
 * builds eleven hidden copies of one layout, which it hands to MainScene. Every builder shares the
 * layer numbers and the bit masks made from them, so changing a layer means checking every mask
 * that shifts it.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using Prime31;
using PriraDor;
using UnityEngine;

/// <summary>
/// Unity's part: the three scenes and the sound prefab, built in code with the scripts' components
/// and their inspector fields set. Hidden names are the scripts' own encoded literals, decoded at run
/// time by EncryptManager as the scripts do.
/// </summary>
public static class Scenes
{
	// Scenes: the ones ReadyScene.ButtonBack, HomeButton.ButtonPlay and ReadyScene.ButtonPlay load.
	public const string HomeScene = "JwcCJg==", ReadyScene = "PQ0OJx4=", LevelScene = "IgkGLQ==";
	// The resource SoundManager.Instance loads, and the flag's name PlayerController finds (plus the level).
	public const string SoundPrefab = "PAcaLQMdDgYOJAIi", FlagName = "IwksLCs1GQ0D";
	// Tags: the hero (MatCongController) and what PlayerController and EnemyController check for.
	public const string HeroTag = "PwQOOgIi", GrowTag = "IQkCHDc4AAYINwg=", FlowerTag = "JwcO", StarTag = "PAkA",
		FlagpoleTag = "LAcbAAg=", PlantTag = "JwcOAgkEBwEb", EnemyBulletTag = "LR0DLwIkKgYKLh4=",
		HeadTag = "Bw0OJzg1AQ0COg==", BlockTag = "LRoGIAw=", EnemyTag = "KgYKLh4=", ShellTag = "KgYKLh5i";
	// The three tags that remove a hero bullet (BulletPlayer_Controller.OnTriggerEnter2D).
	public const string WallTag = "KwcGCxI/AQ8wCw40Cjc9Jgo/GQ0=", PipeTag = "KwcGCxI/AQ8=", EndTag = "PQ0CLBE1LR0DLwIk";

	/// <summary>
	/// Each number is used both as a GameObject's layer and as the bit shifted into masks. For
	/// example, 1 &lt;&lt; EnemyLayer is 2048.
	/// </summary>
	public const int GroundLayer = 8, BlockLayer = 9, WallLayer = 10, EnemyLayer = 11, ItemLayer = 12, HeroLayer = 13, HeadLayer = 14, PlantLayer = 15;
	/// <summary>
	/// This mask holds the ground, block and wall bits: 256 + 512 + 1024 = 1792. It is what
	/// CharacterController2D bodies stop at, and MainScene gets it as mask_DefaultMap.
	/// </summary>
	const int SolidMask = 1 << GroundLayer | 1 << BlockLayer | 1 << WallLayer;

	/// <summary>
	/// Every encoded constant passes through here before it becomes a scene name, resource path,
	/// tag or object name. Registration and lookup both use the decoded form.
	/// </summary>
	public static string D(string text) { return EncryptManager.getInstance().decode(text); }

	/// <summary>Registers the scenes and the sound prefab, then loads the home scene and runs its first frame.</summary>
	public static void Start()
	{
		Engine.RegisterScene(D(HomeScene), Home);
		Engine.RegisterScene(D(ReadyScene), Ready);
		Engine.RegisterScene(D(LevelScene), Level);
		Engine.RegisterResource(D(SoundPrefab), Sounds);
		Application.LoadLevel(D(HomeScene));
		// Engine.Step performs a pending load only at the end of a frame. So the first step builds
		// the home scene, and the second gives its behaviours Start and their first Update.
		Engine.Step(2);
	}

	/// <summary>
	/// The position is relative to parent, or to the world when parent is null. The tag must be an
	/// encoded constant; null keeps the default tag, and the layer defaults to 0.
	/// </summary>
	static GameObject Obj(string name, Transform parent, float x, float y, string tag = null, int layer = 0)
	{
		GameObject g = new GameObject(name);
		if (tag != null) g.tag = D(tag);
		g.layer = layer;
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y);
		return g;
	}

	/// <summary>
	/// This returns the same object so calls can be chained. Its children then count as inactive in
	/// the hierarchy, so Engine.Wake skips them until the object is reactivated.
	/// </summary>
	static GameObject Hidden(GameObject g)
	{
		g.SetActive(false);
		return g;
	}

	static BoxCollider2D Box(GameObject g, float width, float height, bool trigger = false, float offsetY = 0f)
	{
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(0f, offsetY);
		box.isTrigger = trigger;
		return box;
	}

	// What CharacterController2D moves carries a kinematic Rigidbody2D too.
	static void Body(GameObject g)
	{
		g.AddComponent<Rigidbody2D>().isKinematic = true;
		// Only ground, block and wall colliders stop a move. Enemies, items and the hero pass
		// through each other and meet only through triggers.
		g.AddComponent<CharacterController2D>().platformMask = SolidMask;
	}

	static UILabel Label(string name, Transform parent, float x, float y) { return Obj(name, parent, x, y).AddComponent<UILabel>(); }

	static void Home()
	{
		Obj("HomeScene", null, 0f, 0f).AddComponent<HomeScene>().popupExit = Hidden(Obj("PopupExit", null, 0f, 0f));
		Obj("HomeButton", null, 0f, -1f).AddComponent<HomeButton>();
		// The ad unit ids set in the inspector: the ad network's published test ids.
		ShowAdmob ads = Obj("ShowAdmob", null, 0f, 0f).AddComponent<ShowAdmob>();
		ads.interUnitId = "ca-app-pub-3940256099942544/1033173712";
		ads.banerUnitId = "ca-app-pub-3940256099942544/6300978111";
		GameObject setting = Obj("PopupSetting", null, 0f, 0f);
		PopupSetting popup = setting.AddComponent<PopupSetting>();
		popup.btn_sound = Obj("btn_sound", setting.transform, -1f, 0f);
		popup.btn_music = Obj("btn_music", setting.transform, 1f, 0f);
		Obj("sprite", popup.btn_sound.transform, 0f, 0f).AddComponent<UISprite>();
		Obj("sprite", popup.btn_music.transform, 0f, 0f).AddComponent<UISprite>();
		// The popup is deactivated only after its buttons and sprites are attached. The children
		// stay active themselves and show once the popup is activated.
		setting.SetActive(false);
	}

	static void Ready()
	{
		ReadyScene ready = Obj("ReadyScene", null, 0f, 0f).AddComponent<ReadyScene>();
		ready.numLifeCenter = Label("numLifeCenter", null, 0f, 0f);
		ready.numLevelCenter = Label("numLevelCenter", null, 0f, 0.5f);
		ready.numLevelTop = Label("numLevelTop", null, 0f, 2f);
		ready.numScoreTop = Label("numScoreTop", null, -2f, 2f);
		ready.numCoinTop = Label("numCoinTop", null, -1f, 2f);
	}

	static Object Sounds()
	{
		GameObject prefab = Obj("SoundManager", Hidden(Obj("Resources", null, 0f, 0f)).transform, 0f, 0f);
		SoundManager manager = prefab.AddComponent<SoundManager>();
		// Each public AudioSource field of SoundManager gets its own child, named after the field.
		// Because the holder is inactive, the prefab never wakes. When Engine.Clone copies it,
		// these references are remapped to the copy's own children.
		foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
			f.SetValue(manager, Obj(f.Name, prefab.transform, 0f, 0f).AddComponent<AudioSource>());
		return prefab;
	}

	static void Level()
	{
		MainScene main = Obj("MainScene", null, 0f, 0f).AddComponent<MainScene>();
		main.cameraObj = Obj("Camera", null, 0f, 0f).transform;
		main.cameraObj.localPosition = new Vector3(0f, 0f, -10f);
		main.postLeftCamera = Obj("postLeftCamera", main.cameraObj, -3.2f, -2.4f).transform;
		main.postRightCamera = Obj("postRightCamera", main.cameraObj, 3.2f, -2.4f).transform;
		Transform ui = Obj("UI", null, 0f, 0f).transform;
		main.textScore = Label("textScore", ui, -2.5f, 2f);
		main.textCoin = Label("textCoin", ui, -1f, 2f);
		main.TextMap = Label("TextMap", ui, 1f, 2f);
		main.textTime = Label("textTime", ui, 2.5f, 2f);
		main.mask_HeadTrigger = 1 << BlockLayer;
		main.mask_DefaultMap = SolidMask;
		// This mask holds the enemy and head bits, 2048 + 16384 = 18432, so it matches both an
		// enemy's body and its head child.
		main.layerEnemy = 1 << EnemyLayer | 1 << HeadLayer;

		main.popupPause = Hidden(Obj("PopupPause", ui, 0f, 0f));
		main.popupPause.AddComponent<PopupPause>();
		main.popupLose = Hidden(Obj("PopupLose", ui, 0f, 0f));
		main.popupLose.AddComponent<PopupLose>();
		main.popupWin = Hidden(Obj("PopupWin", ui, 0f, 0f));
		PopupWin win = main.popupWin.AddComponent<PopupWin>();
		win.btn_Next = Obj("btn_Next", win.transform, 1f, -1f);
		win.lLevelMax = Hidden(Obj("lLevelMax", win.transform, 1f, -1f));
		win.effectWin = Obj("effectWin", win.transform, 0f, 1f);

		main.moveButton_Parent = Obj("MoveButtons", ui, 0f, -2f);
		Transform buttons = main.moveButton_Parent.transform;
		main.btn_PlayerLeft = Obj("LeftButton", buttons, -3f, 0f).AddComponent<ETCButton>();
		main.btn_PlayerRight = Obj("RightButton", buttons, -2f, 0f).AddComponent<ETCButton>();
		main.btn_PlayerDown = Hidden(Obj("DownButton", buttons, 1f, 0f)).AddComponent<ETCButton>();
		main.btn_PlayerShoot = Obj("ShootButton", buttons, 2f, 0f).AddComponent<ETCButton>();
		main.btn_PlayerJump = Obj("JumpButton", buttons, 3f, 0f).AddComponent<ETCButton>();
		Obj("MainButton", ui, 3f, 2.5f).AddComponent<MainButton>();
		main.Ins_Obj_Parent = Obj("Ins_Obj_Parent", null, 0f, 0f);
		main.effectWinObj = Hidden(Obj("EffectWin", null, 0f, 0f));
		main.effectWinObj.AddComponent<tk2dSpriteAnimator>();

		// Prefabs stay under an inactive holder, so they never wake themselves.
		Transform prefabs = Hidden(Obj("Prefabs", null, 0f, 0f)).transform;
		GameObject text = Obj("TextScore", prefabs, 0f, 0f);
		text.AddComponent<tk2dTextMesh>();
		text.AddComponent<Item_Coin_Controller>().typeItem = TypeItem.text;
		main.textCoinAdd_obj = text;
		GameObject coin = Obj("CoinAdd", prefabs, 0f, 0f);
		coin.AddComponent<tk2dSprite>();
		coin.AddComponent<Item_Coin_Controller>().typeItem = TypeItem.coin;
		main.spriteCoinAdd_obj = coin;
		// The enemy bullet has a trigger box and a kinematic Rigidbody2D but no
		// CharacterController2D, so it is not swept against solid layers.
		main.bulletEnemy4 = Obj("BulletEnemy", prefabs, 0f, 0f, EnemyBulletTag, ItemLayer);
		Box(main.bulletEnemy4, 0.2f, 0.1f, true);
		main.bulletEnemy4.AddComponent<Rigidbody2D>().isKinematic = true;
		main.bulletEnemy4.AddComponent<BulletEnemy_Controller>();
		main.effectAnItem = Obj("EffectItem", prefabs, 0f, 0f);
		main.effectAnItem.AddComponent<tk2dSpriteAnimator>();
		main.s1Up = Obj("OneUp", prefabs, 0f, 0f);
		main.s1Up.AddComponent<tk2dSprite>();
		// The hero bullet has no tag and is a 0.16 trigger square. Its bulletMask covers the enemy
		// and plant bits, 2048 + 32768 = 34816, and bulletDoiHuong covers the wall bit, 1024.
		GameObject bullet = Item("BulletHero", prefabs, null, 0.16f, true);
		BulletPlayer_Controller shot = bullet.AddComponent<BulletPlayer_Controller>();
		shot.bulletMask = 1 << EnemyLayer | 1 << PlantLayer;
		shot.bulletDoiHuong = 1 << WallLayer;
		GameObject grow = Item("GrowItem", prefabs, GrowTag, 0.5f, true);
		grow.AddComponent<Item_Nam_Controller>().groundMaskBrick = 1 << WallLayer;
		GameObject flower = Item("Flower", prefabs, FlowerTag, 0.5f, false);
		flower.AddComponent<Item_Hoa_Controller>();
		GameObject star = Item("Star", prefabs, StarTag, 0.5f, true);
		star.AddComponent<Item_Sao_Controller>().groundMaskBrick = 1 << WallLayer;

		GameObject hero = Obj("Hero", null, -2f, -1.25f, HeroTag, HeroLayer);
		// The box is 0.5 tall and centred at y -1.25, so its bottom is at -1.5. That is exactly
		// the top of each layout's ground (-3.75 + 4.5 / 2), so the hero starts standing.
		Box(hero, 0.3f, 0.5f);
		Body(hero);
		hero.AddComponent<tk2dSprite>();
		hero.AddComponent<tk2dSpriteAnimator>();
		PlayerController player = hero.AddComponent<PlayerController>();
		player.bullet_Obj = bullet;
		player.shieldObj = Hidden(Obj("Shield", hero.transform, 0f, 0f));
		player.shieldObj.AddComponent<ShieldRotate>();

		// MainScene must declare public fields level1 through level11. Each field gets its own
		// hidden layout, and all of them use the same grow, flower and star prefabs.
		for (int n = 1; n <= 11; n++)
			typeof(MainScene).GetField("level" + n).SetValue(main, Layout(n, grow, flower, star));
	}

	static GameObject Item(string name, Transform prefabs, string tag, float size, bool moves)
	{
		GameObject g = Obj(name, prefabs, 0f, 0f, tag, ItemLayer);
		Box(g, size, size, true);
		if (moves) Body(g);
		g.AddComponent<tk2dSprite>();
		return g;
	}

	static GameObject Solid(Transform level, string name, float x, float y, float width, float height, int layer, string tag)
	{
		GameObject g = Obj(name, level, x, y, tag, layer);
		Box(g, width, height);
		return g;
	}

	// A block: a solid box and a thin trigger on its top face, where enemies and items meet it.
	static void Block(Transform level, float x, int numItem, GameObject item)
	{
		// The invariant culture keeps names like block1.5 the same on any locale. The 0.5 box is
		// centred at y -0.05, so it spans -0.3 to 0.2.
		GameObject g = Solid(level, "block" + x.ToString(CultureInfo.InvariantCulture), x, -0.05f, 0.5f, 0.5f, BlockLayer, BlockTag);
		// The trigger is centred 0.25 above the block's centre and is 0.1 tall, so it spans y 0.15
		// to 0.25 around the top face at 0.2.
		Box(g, 0.5f, 0.1f, true, 0.25f);
		Brick_Item_Controller brick = g.AddComponent<Brick_Item_Controller>();
		brick.numItem = numItem;
		brick.item_Ins = item;
	}

	static EnemyController Enemy(Transform level, TypeEnemy type, float x, float y)
	{
		GameObject g = Obj(type.ToString(), level, x, y, type == TypeEnemy.Enemy2 ? ShellTag : EnemyTag, EnemyLayer);
		Box(g, 0.4f, 0.5f, true);
		Body(g);
		g.AddComponent<tk2dSprite>();
		g.AddComponent<tk2dSpriteAnimator>();
		Box(Obj("head", g.transform, 0f, 0.3f, HeadTag, HeadLayer), 0.3f, 0.1f, true);
		EnemyController enemy = g.AddComponent<EnemyController>();
		enemy.typeEnemy = type;
		enemy.enemyCanDoiHuong = type != TypeEnemy.Enemy3;
		// groundMask is 256 + 512 = 768 and leaves out the wall bit, which groundMaskBrick holds
		// alone as 1024.
		enemy.groundMask = 1 << GroundLayer | 1 << BlockLayer;
		enemy.groundMaskBrick = 1 << WallLayer;
		enemy.posEnemy3FlyMax = 4;
		return enemy;
	}

	/// <summary>
	/// One layout for every level: ground with a pit (it has a floor far below the death line), walls, two rows of blocks (coins, the grow item,
	/// the flower, the star and plain bricks), one enemy of each kind and a plant, a pipe to the next
	/// level, and the flagpole with its flag.
	/// </summary>
	static GameObject Layout(int n, GameObject grow, GameObject flower, GameObject star)
	{
		Transform level = Obj("level" + n, null, 0f, 0f).transform;
		// The top of both ground pieces is -3.75 + 2.25 = -1.5. This piece spans x -4 to 10 and
		// the next spans 11.5 to 40, which leaves a pit from 10 to 11.5.
		Solid(level, "ground", 3f, -3.75f, 14f, 4.5f, GroundLayer, null);
		Solid(level, "ground", 25.75f, -3.75f, 28.5f, 4.5f, GroundLayer, null);
		// This floor fills exactly the pit's width, x 10 to 11.5, with its top at y -6.
		Solid(level, "ground", 10.75f, -6.25f, 1.5f, 0.5f, GroundLayer, null);
		Solid(level, "wall", -3.75f, 0.5f, 0.5f, 4f, WallLayer, WallTag);
		Solid(level, "wall", 9.5f, 0.45f, 0.5f, 0.5f, WallLayer, WallTag);
		Solid(level, "wall", 20f, -1f, 0.5f, 1f, WallLayer, WallTag);
		Solid(level, "wall", 38.25f, 0.5f, 0.5f, 4f, WallLayer, EndTag);
		Block(level, 1f, 3, null);
		Block(level, 1.5f, 0, null);
		Block(level, 2f, 1, grow);
		Block(level, 2.5f, 0, null);
		Block(level, 7f, 1, flower);
		Block(level, 7.5f, 0, null);
		Block(level, 8f, 0, null);
		Block(level, 8.5f, 0, null);
		Block(level, 9f, 1, star);
		// Enemy1 is centred at 0.45, so its bottom is at 0.2, on top of the second run of blocks.
		// Enemy2 and Enemy3 are centred at -1.25 and stand on the ground.
		Enemy(level, TypeEnemy.Enemy1, 8f, 0.45f);
		Enemy(level, TypeEnemy.Enemy2, 13f, -1.25f);
		Enemy(level, TypeEnemy.Enemy3, 16f, -1.25f);
		// Enemy4 starts with its bottom at -1.45, 0.05 above the ground. It moves between -1.2 and
		// 0.2 and shoots between -1.2 and -0.8.
		EnemyController flier = Enemy(level, TypeEnemy.Enemy4, 23f, -1.2f);
		flier.posEnemy4Min = flier.posEnemyShootMin = -1.2f;
		flier.posEnemy4Max = 0.2f;
		flier.posEnemyShootMax = -0.8f;
		GameObject plant = Obj("plant", level, 25f, -2f, PlantTag, PlantLayer);
		Box(plant, 0.4f, 0.8f, true);
		plant.AddComponent<EnemyHoaController>();
		// The pipe spans y -1.5 to -0.5 and stands on the ground. Its trigger is centred 0.6 above
		// the pipe's centre and spans -0.55 to -0.25, overlapping the pipe's top face.
		GameObject pipe = Solid(level, "pipe", 28f, -1f, 0.8f, 1f, WallLayer, PipeTag);
		Box(pipe, 0.6f, 0.3f, true, 0.6f);
		MatCongController matCong = pipe.AddComponent<MatCongController>();
		matCong.typeMatCong = TypeMatCong.Doc;
		matCong.numLevelNext = n + 1;
		Box(Obj("flagpole", level, 34f, 0.25f, FlagpoleTag), 0.2f, 3.5f, true);
		// The flag's name is the decoded FlagName followed by the level number, so level 3's flag
		// name ends in 3.
		Obj(D(FlagName) + n, level, 34f, 1.5f).AddComponent<CotCoControler>();
		// The whole layout is returned inactive, so none of the eleven runs until something
		// activates it.
		return Hidden(level.gameObject);
	}
}
