using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the scene, steps the frames and feeds the touchscreen, the marker
/// camera and the buttons from typed commands (README.md lists them).
/// </summary>
public static class Host {
	
	public static void Start(string prefsPath) {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		PlayerPrefs.path = prefsPath;
		Scene.Build();
		Engine.Step();
	}
	
	/// <summary>Carries out one command and answers what it has to say, or an empty string.</summary>
	public static string Command(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) {
			return "";
		}
		string rest = line.Trim().Substring(words[0].Length).Trim();
		Engine.RunStarts();
		try {
			switch(words[0]) {
			case "click":
				GameObject widget = GameObject.Find(rest);
				if(widget == null) {
					return "no active widget " + rest;
				}
				widget.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				return "";
			case "name":
				MainController main = MainController.instance;
				string text = words.Length > 2 ? words[2] : "";
				(words[1] == "1" ? main.player1NameLabel : main.player2NameLabel).text = text;
				main.SendMessage("SetPlayer" + words[1], text);
				return "";
			case "press":
				FingerGestures.Press(int.Parse(words[1]), Point(words[2]));
				return "";
			case "move":
				FingerGestures.Move(int.Parse(words[1]), Point(words[2]));
				return "";
			case "release":
				Release(int.Parse(words[1]), Point(words[2]));
				return "";
			case "tap":
				FingerGestures.Press(0, Point(rest));
				Release(0, Point(rest));
				return "";
			case "marker":
				GameObject marker = GameObject.Find("Marker");
				if(rest == "found") {
					MainController.instance.TrackerFound(marker);
				} else {
					MainController.instance.TrackerLost(marker);
				}
				return "";
			case "look":
				// The phone turns, not moves: the AR camera looks along the ray through that pixel.
				Camera.main.transform.rotation = Quaternion.LookRotation(Camera.main.ScreenPointToRay(Point(rest)).direction);
				return "";
			case "wait":
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				return "";
			case "show":
				return Show();
			}
		} catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
			return "bad command: " + line;
		}
		return "unknown command: " + line;
	}
	
	static Vector2 Point(string xy) {
		string[] parts = xy.Split(' ');
		return new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
	}
	
	/// <summary>A release with no drag is also a tap on the UI widget under the finger, as NGUI's camera gives it.</summary>
	static void Release(int finger, Vector2 position) {
		RaycastHit hit;
		if(FingerGestures.Release(finger, position) && Physics.Raycast(GameObject.Find("Camera").camera.ScreenPointToRay(position), out hit)) {
			hit.collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>The game state, every active label, and where to tap the passing game's targets.</summary>
	static string Show() {
		StringBuilder text = new StringBuilder();
		MainController main = MainController.instance;
		text.AppendLine("state: " + main.cState + ", players: " + main.numPlayers + " (" + main.player1Name + ", " + main.player2Name + ")");
		if(RunningGameController.instance != null) {
			RunningGameController running = RunningGameController.instance;
			text.AppendLine("running: " + running.yardsLeft.ToString("n1") + " yards to go, " + running.downsLeft + " downs left, score " + running.score);
		}
		if(PassingGameController.instance != null) {
			PassingGameController passing = PassingGameController.instance;
			text.AppendLine("passing: " + passing.timeLeft.ToString("n1") + " s left, score " + passing.score + ", multiplier " + passing.scoreMultiplier);
		}
		foreach(UILabel label in UnityEngine.Object.FindObjectsOfType(typeof(UILabel)).Cast<UILabel>()) {
			text.AppendLine(label.name + ": " + label.text.Replace("\n", " / "));
		}
		foreach(Component aim in UnityEngine.Object.FindObjectsOfType(typeof(PassingGameTarget)).Concat(UnityEngine.Object.FindObjectsOfType(typeof(Powerup))).Concat(UnityEngine.Object.FindObjectsOfType(typeof(PassingPlayer))).Cast<Component>()) {
			Vector3 at = Camera.main.WorldToScreenPoint(aim.transform.position);
			text.AppendLine("aim " + aim.name + " at " + at.x.ToString("F0") + " " + at.y.ToString("F0"));
		}
		return text.ToString().TrimEnd();
	}
}
