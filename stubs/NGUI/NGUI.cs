// Stand-in for NGUI's label and sprite widgets: they hold what they show; the example's show command prints it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text;
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}
