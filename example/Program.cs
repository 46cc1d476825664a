using System;
using UnityEngine;

/// <summary>Starts the game (level 0) and reads the host's commands from standard input, one a line.</summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string last = null;
		Engine.Echo = l => { if (l != last) Console.WriteLine(l); last = l; };	// a line a script prints every frame shows once
		Host.Boot(args.Length > 0 ? args[0] : null);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (line.Trim() == "quit") break;
			try { Console.WriteLine(Host.Command(line)); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
	}
}
