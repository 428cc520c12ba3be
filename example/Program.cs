// The start: plays a level scene (level, environment and wave size from the command line) from
// commands typed one a line: a hero button's method name, `wait SECONDS` or `touch TAG`.
using System;
using System.Globalization;

static class Program
{
	static void Main (string[] args)
	{
		int Arg (int i, int preset) => args.Length > i ? int.Parse (args [i]) : preset;
		LevelScene scene = new LevelScene (Arg (0, 1), Arg (1, 0), Arg (2, 2));
		scene.Wait (LevelScene.frame);
		Console.WriteLine (scene.State ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 1 && Array.IndexOf (LevelScene.buttons, words [0]) >= 0) {
				scene.Press (words [0]);
			} else if (words.Length == 2 && words [0] == "wait" && float.TryParse (words [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
				scene.Wait (seconds);
			} else if (words.Length == 2 && words [0] == "touch") {
				if (!scene.Touch (words [1])) {
					Console.WriteLine ("no active object to touch tagged " + words [1]);
					continue;
				}
			} else {
				Console.WriteLine ("unknown command: " + line);
				continue;
			}
			Console.WriteLine (scene.State ());
		}
	}
}
