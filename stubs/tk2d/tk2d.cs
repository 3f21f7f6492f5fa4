// Stand-in for 2D Toolkit (tk2d): sprite, text mesh, sprite animator and button, holding their state for the screen.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public int SortingOrder;
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text;
	public int SortingOrder;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// <summary>The clip now playing; it keeps playing until another is asked for.</summary>
	public string clipName;
	public void Play(string name) { clipName = name; }
}

public class tk2dButton : MonoBehaviour { }
