using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host on a fresh scene and PlayerPrefs file, with Random seeded, and plays
/// through the host's commands.
/// </summary>
public abstract class Play : IDisposable {
	
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
	
	protected Play() {
		UnityEngine.Random.seed = 3;
		Host.Start(prefs);
	}
	
	public void Dispose() {
		File.Delete(prefs);
	}
	
	/// <summary>Starts again on the same PlayerPrefs file, as the app does at its next launch.</summary>
	protected void Relaunch() {
		Host.Start(prefs);
	}
	
	protected static void Do(params string[] commands) {
		foreach(string command in commands) {
			Assert.Equal("", Host.Command(command));
		}
	}
	
	/// <summary>What the commands write to standard error, where the scripts' errors go.</summary>
	protected static string Errors(params string[] commands) {
		StringWriter errors = new StringWriter();
		TextWriter console = Console.Error;
		Console.SetError(errors);
		try {
			Do(commands);
		} finally {
			Console.SetError(console);
		}
		return errors.ToString();
	}
	
	/// <summary>Runs frame by frame until the condition holds, for 10 s at most.</summary>
	protected static void Until(Func<bool> condition) {
		for(int frame = 0; frame < 300 && !condition(); frame++) {
			Do("wait 0.0333");
		}
	}
	
	protected static string Text(string label) {
		return GameObject.Find(label).GetComponent<UILabel>().text;
	}
	
	protected static bool Shown(string name) {
		return GameObject.Find(name) != null;
	}
	
	protected static MainController Main {
		get { return MainController.instance; }
	}
	
	/// <summary>The last sound NGUI played.</summary>
	protected static string LastSound {
		get { return Camera.main.audio.clip.name; }
	}
	
	/// <summary>A running round under way with no random obstacles, the marker tracked.</summary>
	protected static RunningGameController StartRunning() {
		Do("click BTN_RunningGame", "click BTN_PlayRunning", "marker found", "wait 0.1");
		RunningGameController.instance.dontSpawnObjects = true;
		Do("tap 640 360", "wait 3.2");
		return RunningGameController.instance;
	}
}
