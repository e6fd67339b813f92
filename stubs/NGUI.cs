// Stand-in for NGUI, the UI library: labels, sprites, checkboxes that report a change to their
// receiver, anchors that pin their object to a side of the screen, the UI root's height and
// PlaySound. Only what the game and the host call; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour { }

public class UILabel : UIWidget
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : UIWidget { }

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName;
	bool state;

	/// <summary>A change sends functionName with the new state to eventReceiver.</summary>
	public bool isChecked {
		get { return state; }
		set {
			if(state == value) { return; }
			state = value;
			if(eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick() { isChecked = !isChecked; }
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, BottomRight, Right }

	public Side side;
	public Camera uiCamera;

	/// <summary>Keeps the object at its side of the screen, at its depth before the camera.</summary>
	void Update()
	{
		float x = side == Side.BottomLeft || side == Side.Left ? 0 : Screen.width;
		float y = side == Side.Left || side == Side.Right ? Screen.height / 2f : 0;
		float depth = Vector3.Dot(transform.position - uiCamera.transform.position, uiCamera.transform.forward);
		transform.position = uiCamera.ScreenToWorldPoint(new Vector3(x, y, depth));
	}
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}

public static class NGUITools
{
	/// <summary>Plays the clip on the main camera's AudioSource, adding one if it has none.</summary>
	public static void PlaySound(AudioClip clip)
	{
		Camera listener = Camera.main;
		if(clip == null || listener == null) { return; }
		AudioSource source = listener.audio ?? listener.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}
