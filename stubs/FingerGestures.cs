// Stand-in for FingerGestures, the gesture library: its static events, raised from the fingers
// that the touchscreen (the host) presses, moves and releases. A release with no drag is a tap; a
// move of more than a few pixels begins a drag. Finger 0 also drives Input's mouse.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void TapEventHandler(Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event TapEventHandler OnTap;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;

	class Finger
	{
		public Vector2 start, position;
		public float downTime;
		public bool dragging;
	}

	static Dictionary<int, Finger> fingers = new Dictionary<int, Finger>();

	internal static void Reset()
	{
		OnFingerDown = null;
		OnFingerUp = null;
		OnTap = null;
		OnDragBegin = null;
		OnDragMove = null;
		OnDragEnd = null;
		fingers.Clear();
	}

	/// <summary>Each handler in turn; an exception in one is logged and the rest still run.</summary>
	static void Raise(Delegate handlers, params object[] args)
	{
		if(handlers == null) { return; }
		foreach(Delegate d in handlers.GetInvocationList()) {
			try {
				d.DynamicInvoke(args);
			} catch(TargetInvocationException e) {
				Debug.LogError(e.InnerException.GetType().Name + " in " + d.Method.Name + ": " + e.InnerException.Message);
			}
		}
	}

	public static void Press(int finger, Vector2 position)
	{
		fingers[finger] = new Finger { start = position, position = position, downTime = Time.time };
		if(finger == 0) {
			Input.mousePosition = position;
			Input.downFrame = Time.frameCount + 1;
		}
		Raise(OnFingerDown, finger, position);
	}

	public static void Move(int finger, Vector2 position)
	{
		Finger f;
		if(!fingers.TryGetValue(finger, out f)) { return; }
		Vector2 delta = position - f.position;
		f.position = position;
		if(finger == 0) { Input.mousePosition = position; }
		if(!f.dragging && (position - f.start).magnitude > 5) {
			f.dragging = true;
			Raise(OnDragBegin, position, f.start);
		} else if(f.dragging) {
			Raise(OnDragMove, position, delta);
		}
	}

	/// <summary>Answers whether the release was a tap.</summary>
	public static bool Release(int finger, Vector2 position)
	{
		Finger f;
		if(!fingers.TryGetValue(finger, out f)) { return false; }
		Move(finger, position);
		fingers.Remove(finger);
		Raise(OnFingerUp, finger, position, Time.time - f.downTime);
		if(f.dragging) {
			Raise(OnDragEnd, position);
		} else {
			Raise(OnTap, position);
		}
		return !f.dragging;
	}
}
