using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PriraDor;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the start command does (a fresh engine, the home scene loaded)
/// with the game's static state as a new run has it.
/// </summary>
public abstract class GameTest
{
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Engine.Reset();
		Engine.Out = output;
		UnityEngine.Random.InitState(7);
		GameContex.numScore = GameContex.numCoin = 0;
		GameContex.numLifes = 6;
		GameContex.curLevel = 1;
		GameContex.nextLevel = 2;
		GameContex.admodShowReadyScene = true;
		GameContex.isSupperMario = GameContex.isShooting = GameContex.isShield = false;
		Scenes.Start();
	}

	protected string Output { get { return output.ToString(); } }
	protected int Count(string text) { return Regex.Matches(Output, Regex.Escape(text)).Count; }
	protected static string D(string text) { return Scenes.D(text); }
	protected static void Run(params string[] commands) { foreach (string c in commands) Program.Command(c); }

	/// <summary>Loads a scene and runs its first frame, where Start runs.</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(D(scene));
		Engine.Step(2);
	}

	protected static MainScene Main { get { return MainScene.Instance; } }
	protected static PlayerController Hero { get { return Object.FindObjectOfType<PlayerController>(); } }
	protected static GameObject Named(string name) { return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	protected static void Place(Component c, float x, float y) { c.transform.position = new Vector3(x, y); }

	/// <summary>Runs frames until the condition holds, at most the given number; says whether it came.</summary>
	protected static bool Until(System.Func<bool> condition, int frames = 600)
	{
		for (int i = 0; i < frames && !condition(); i++) Engine.Step();
		return condition();
	}
}
