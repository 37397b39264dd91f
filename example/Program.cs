// Starts the game as the player would: registers the scenes, loads the first (or the named one) and
// runs frames while it reads commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Engine.Load(args.Length > 0 ? args[0] : "Menu");
Engine.Frame();
Console.Write(Engine.Show());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
	string[] word = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	if (word.Length == 0) continue;
	string arg(int i) => word.Length > i ? word[i] : "";
	try {
		switch (word[0]) {
			case "click": Engine.Click(arg(1)); break;
			case "key": Engine.Key(Enum.Parse<KeyCode>(arg(1), true)); break;
			case "type": Engine.Type(arg(1), arg(2)); break;
			case "slide": Engine.Slide(arg(1), float.Parse(arg(2), CultureInfo.InvariantCulture)); break;
			case "wait": Engine.Wait(float.Parse(arg(1), CultureInfo.InvariantCulture)); break;
			case "size": Engine.SetScreen(int.Parse(arg(1)), int.Parse(arg(2))); break;
			case "show": Console.Write(Engine.Show()); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("Commands: click NAME, key KEYCODE, type NAME TEXT, slide NAME VALUE, wait SECONDS, size W H, show, quit"); break;
		}
	}
	catch (Exception e) {
		Console.WriteLine("Error: " + e.Message);
	}
}
PlayerPrefs.Save();
