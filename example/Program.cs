using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: builds the scenes, loads the home scene and runs frames from typed commands, one a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Start();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Command(line);
	}

	/// <summary>
	/// wait N | key NAME [N] | click Type.Method | down NAME | up NAME | open NAME | show [TEXT].
	/// A click, touch or open happens within a frame, as Unity's event system does it, so one frame runs after it.
	/// </summary>
	public static void Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try
		{
			switch (w[0])
			{
				case "wait":
					Engine.Step(int.Parse(w[1]));
					return;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
					Engine.Hold(key);
					Engine.Step(w.Length > 2 ? int.Parse(w[2]) : 1);
					Engine.Release(key);
					return;
				case "click":
					string[] name = w[1].Split('.');
					Type type = typeof(MainScene).Assembly.GetType(name[0]);
					Object target = type == null ? null : Object.FindObjectOfType(type);
					MethodInfo method = target == null || name.Length < 2 ? null : type.GetMethod(name[1]);
					if (method == null) throw new ArgumentException("no active " + w[1]);
					Engine.Call(() => method.Invoke(target, new object[method.GetParameters().Length]));
					break;
				case "down":
				case "up":
					GameObject button = GameObject.Find(w[1]);
					if (button == null) throw new ArgumentException("no active " + w[1]);
					if (w[0] == "down") button.GetComponent<ETCButton>().Press(); else button.GetComponent<ETCButton>().Release();
					break;
				case "open":
					Engine.Objects.First(g => g.name == w[1]).SetActive(true);
					break;
				case "show":
					Show(w.Length > 1 ? w[1] : "");
					return;
				default:
					throw new ArgumentException("unknown command: " + w[0]);
			}
			Engine.Step();
		}
		catch (Exception e) when (!(e is TargetInvocationException))
		{
			Engine.Out.WriteLine("? " + e.Message);
		}
	}

	/// <summary>The screen: the scene, then each active object with its position, what it shows, and a colour, scale or angle off its default.</summary>
	static void Show(string text)
	{
		Engine.Out.WriteLine("scene " + Engine.SceneName);
		foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && g.name.Contains(text)).ToList())
		{
			string shows = "";
			if (g.GetComponent<UILabel>() != null) shows += " label '" + g.GetComponent<UILabel>().text + "'";
			if (g.GetComponent<tk2dTextMesh>() != null) shows += " text '" + g.GetComponent<tk2dTextMesh>().text + "'";
			if (g.GetComponent<UISprite>() != null) shows += " sprite " + g.GetComponent<UISprite>().spriteName;
			if (g.GetComponent<tk2dSpriteAnimator>() != null) shows += " clip " + g.GetComponent<tk2dSpriteAnimator>().clipName;
			UILabel label = g.GetComponent<UILabel>();
			if (label != null && !label.color.Equals(Color.white)) shows += string.Format(CultureInfo.InvariantCulture, " colour ({0:F2}, {1:F2}, {2:F2})", label.color.r, label.color.g, label.color.b);
			if (g.transform.lossyScale.x != 1f || g.transform.lossyScale.y != 1f) shows += " scale " + g.transform.lossyScale;
			if (g.transform.eulerAngles.z != 0f) shows += " angle " + g.transform.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture);
			Engine.Out.WriteLine(g.name + " " + g.transform.position + shows);
		}
	}
}
