using UnityEngine;
using PriraDor;

/// <summary>
/// A block the hero hits from below: it gives coins or releases its item while it still holds
/// something; a plain brick breaks under a big hero.
/// </summary>
public class Brick_Item_Controller : MonoBehaviour {

	// The item prefab the block releases; none means the block gives coins.
	public GameObject item_Ins;
	// How many hits still give something; 0 is a plain brick.
	public int numItem;
	public bool het_item;

	// Set and cleared by the enemy and the walking item standing on this block.
	public GameObject enemyOnBrick;
	public GameObject namOnBrick;

	public void TriggerHead() {
		if (numItem > 0) {
			numItem --;
			if (item_Ins == null) {
				Instantiate(MainScene.Instance.spriteCoinAdd_obj, transform.position, Quaternion.identity);
				SoundManager.Coin ();
				MainScene.Instance.ChangeCoin (1);
			} else {
				GameObject item = Instantiate(item_Ins, transform.position, Quaternion.identity) as GameObject;
				item.transform.parent = MainScene.Instance.Ins_Obj_Parent.transform;
				SoundManager.ItemShow ();
			}
			if (numItem == 0) {
				het_item = true;
			}
		} else if (!het_item && GameContex.isSupperMario) {
			SoundManager.Brick_Break ();
			Destroy (this.gameObject);
		} else {
			SoundManager.Not_Trigger_Brick ();
		}
	}
}
