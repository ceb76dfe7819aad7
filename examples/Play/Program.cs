using System;

namespace Play {

	/// <summary>
	/// The start: builds the game's scenes, runs one second, then runs the commands read from
	/// standard input, one a line, and prints the screen after each.
	/// </summary>
	public static class Program {
		public static void Main() {
			Host host = new Host();
			Console.Write(host.Start());
			string line;
			while(!host.Ended && (line = Console.ReadLine()) != null) {
				if(line.Trim().Length == 0) {
					continue;
				}
				Console.WriteLine("> " + line.Trim());
				Console.Write(host.Run(line));
			}
		}
	}
}
