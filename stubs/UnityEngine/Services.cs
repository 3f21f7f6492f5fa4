// Stand-in for Unity's services the scripts call: time, input, prefs, resources, logging, application, audio, Android bridge.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, UpArrow, DownArrow, RightArrow, LeftArrow, Escape }

	public static class Input
	{
		public static bool GetKey(KeyCode key) { return Engine.held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Engine.pressed.Contains(key); }
	}

	/// <summary>Kept in memory for the run; an unset key reads 0.</summary>
	public static class PlayerPrefs
	{
		public static int GetInt(string key) { int value; return Engine.prefs.TryGetValue(key, out value) ? value : 0; }
		public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			Func<Object> make;
			return Engine.resources.TryGetValue(path, out make) ? make() : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine(message); }
		/// <summary>
		/// Errors are written like plain log lines, with no error marker.
		/// </summary>
		public static void LogError(object message) { Engine.Out.WriteLine(message); }
		// There is no renderer to draw on.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		/// <summary>
		/// The platform is always LinuxPlayer.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
		public static void OpenURL(string url) { Engine.Out.WriteLine("open url: " + url); }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; Engine.Out.WriteLine("sound: " + name); }
		public void Stop() { isPlaying = false; }
	}

	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		protected Exception NoJava(string member) { return new NotSupportedException("no Java VM here for " + className + "." + member); }
		public void Call(string methodName, params object[] args) { throw NoJava(methodName); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) { throw NoJava(fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(methodName); }
	}

	public class HideInInspector : Attribute { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
