// The start: does the Unity player's part (load the first scene, run frames) and reads the player's input from the console.
using System;

namespace ZenteDex.Start
{
	public static class Program
	{
		public static int Main()
		{
			Player player = new Player();
			player.Boot();
			Console.WriteLine(player.Show());
			Console.WriteLine(Player.Commands);
			string line;
			while (!player.Quit && (line = Console.ReadLine()) != null)
				Console.WriteLine(player.Execute(line));
			player.Execute("quit");
			return 0;
		}
	}
}
