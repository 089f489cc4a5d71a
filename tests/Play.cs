using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's stand-in is static, like Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start as a player does: opens a scene, types commands, reads what is printed.</summary>
static class Play {
	static Play () {
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs"));
	}

	/// <summary>Opens the scene, or stays in the current one when it is null, and runs the commands.</summary>
	public static string Run (string scene, params string[] commands) {
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		if (scene != null) {
			Time.timeScale = 1f;
			Scenes.Open(scene);
		}
		foreach (string command in commands) Program.Command(command);
		return output.ToString();
	}

	/// <summary>A first start on fresh prefs makes the profile.</summary>
	public static string FirstStart (params string[] commands) {
		PlayerPrefs.DeleteAll();
		return Run("Menu", commands);
	}

	/// <summary>Opens a mission of that type, region and progress, on a new profile.</summary>
	public static string Mission (int type, int region, int number, params string[] commands) {
		FirstStart();
		PlayerPrefs.SetInt("type", type);
		PlayerPrefs.SetInt("region", region);
		PlayerPrefs.SetInt(region + "Mission" + type, number);
		return Run("Mission", commands);
	}

	public static T Get<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Text (string label) {
		return Get<UILabel>(label).text;
	}

	public static PlayerInfo Profile () {
		return PlayerInfo.Deserialize(PlayerPrefs.GetString(PlayerPrefs.GetString("PlayerName") + "info"));
	}
}
