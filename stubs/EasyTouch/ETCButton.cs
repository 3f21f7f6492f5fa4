// Stand-in for Easy Touch's ETCButton: a touch button the host presses and releases; held, it raises onPressed each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ETCButton : MonoBehaviour
{
	public class ButtonEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) { listeners.Add(call); }
		public void Invoke() { foreach (Action call in listeners.ToArray()) Engine.Call(call); }
	}

	public ButtonEvent onDown = new ButtonEvent();
	public ButtonEvent onUp = new ButtonEvent();
	public ButtonEvent onPressed = new ButtonEvent();
	bool held;

	public void Press() { held = true; onDown.Invoke(); }
	public void Release() { held = false; onUp.Invoke(); }
	void Update() { if (held) onPressed.Invoke(); }
}
