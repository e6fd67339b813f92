using System;

/// <summary>
/// The start: `dotnet run --project host [prefs file]`, then one command a line until the input
/// ends.
/// </summary>
public static class Program {
	
	public static void Main(string[] args) {
		Host.Start(args.Length > 0 ? args[0] : "PlayerPrefs.prefs");
		Console.WriteLine("The game is in the menu. Commands: click NAME, name 1|2 TEXT, press|move|release F X Y, tap X Y, marker found|lost, look X Y, wait SECONDS, show");
		string line;
		while((line = Console.ReadLine()) != null) {
			string answer = Host.Command(line);
			if(answer != "") {
				Console.WriteLine(answer);
			}
		}
	}
}
