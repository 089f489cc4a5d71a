// The start: plays Unity's part for the scripts in src/. `dotnet run --project example -- Menu` (or
// Mission) builds that scene, then runs frames and takes commands from standard input, one a line, until
// the input ends or the game quits. What a player would see is printed.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	public static void Main (string[] args) {
		Scenes.Open(args.Length > 0 ? args[0] : "Menu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				Command(line);
			}
			catch (Exception e) {
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	/// <summary>
	/// Runs one command, then a frame:
	/// "object message [value]" sends a button press or event to the object of that name;
	/// "set object value" types into a label or moves a slider; "center n" centres the shop grid's n-th
	/// item; "key KeyCode" holds that key down for a frame; "wait seconds" runs that much unscaled time.
	/// </summary>
	public static void Command (string line) {
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		if (words[0] == "wait") {
			double frames = Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 30);
			for (int i = 0; i < frames; i++) Engine.Frame();
			return;
		}
		if (words[0] == "key") {
			Engine.keysDown.Add(Enum.Parse<KeyCode>(words[1]));
		}
		else if (words[0] == "center") {
			GameObject grid = GameObject.Find("grid");
			grid.GetComponent<UICenterOnChild>().CenterOn(grid.transform.GetChild(int.Parse(words[1])));
		}
		else if (words[0] == "set") {
			GameObject target = GameObject.Find(words[1]);
			string value = words.Length > 2 ? words[2] : "";
			if (target.GetComponent<UILabel>()) target.GetComponent<UILabel>().text = value;
			else target.GetComponent<UISlider>().sliderValue = float.Parse(value, CultureInfo.InvariantCulture);
		}
		else {
			GameObject target = GameObject.Find(words[0]);
			if (target == null) Console.WriteLine("No object named " + words[0]);
			else target.SendMessage(words.Length > 1 ? words[1] : "", words.Length > 2 ? words[2] : null);
		}
		Engine.Frame();
	}
}
