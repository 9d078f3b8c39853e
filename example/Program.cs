using System;
using System.Reflection;
using UnityEngine;

// Runs the game from the lobby; commands come from standard input, one a line (see README).
static class Program {

	static void Main(string[] args){
		Game.Boot(args.Length > 0 ? args[0] : "save.txt", Console.Out);
		string line;
		while(!Engine.QuitRequested && (line = Console.ReadLine()) != null){
			try {
				if(!Game.Exec(line))
					break;
			} catch(Exception e){
				if(e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
				Console.WriteLine("! " + e.GetType().Name + ": " + e.Message + " " + at);
			}
		}
	}
}
