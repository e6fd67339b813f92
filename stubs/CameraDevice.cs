// Stand-in for Vuforia's CameraDevice, the phone's camera: it answers whether it has a focus mode
// and keeps the one set. This camera has trigger autofocus only unless the host adds modes.
using System.Collections.Generic;

public class CameraDevice
{
	public enum FocusMode { FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO }

	static readonly CameraDevice instance = new CameraDevice();

	public static CameraDevice Instance { get { return instance; } }

	public List<FocusMode> modes = new List<FocusMode> { FocusMode.FOCUS_MODE_TRIGGERAUTO };
	public FocusMode? focusMode;
	/// <summary>How many times a trigger focus has run (the stand-in's own record).</summary>
	public int focusTriggers;

	public bool SetFocusMode(FocusMode mode)
	{
		if(!modes.Contains(mode)) { return false; }
		focusMode = mode;
		if(mode == FocusMode.FOCUS_MODE_TRIGGERAUTO) { focusTriggers++; }
		return true;
	}
}
