/// <summary>
/// What an Item_Coin_Controller pop-up is: the coin sprite or the score text.
/// </summary>
public enum TypeItem {
	coin,
	text
}
