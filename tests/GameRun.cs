using System;
using System.IO;

// Plays the game through the start (Start/Program), as a player would, and returns what it printed.
public static class GameRun
{
	public static string NewDataFolder()
	{
		string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// p_server: the game server's address, or null for the start's own stand-in.
	public static string Play(string p_dataFolder, string p_server, params string[] p_lines)
	{
		UnityEngine.EngineLoop.Reset();
		// as in a new process: the tutorial reads the saved progress again, and the match's period states
		// call back only this run's game
		typeof(TutorialController).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		Halftime.instance().clearCallbacks();
		GameOver.instance().clearCallbacks();
		Intermission.instance().clearCallbacks();
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", p_dataFolder);
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", p_server);
		string lines = System.IO.Path.Combine(p_dataFolder, "lines.txt");
		File.WriteAllLines(lines, p_lines);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(TextWriter.Synchronized(output));
		try
		{
			Program.Main(new[] { lines });
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// The README's example: a first run signs in through the portal and creates the team "Owls", up to the
	// landing screen (its closing "screen" and "quit" left out, so that a test goes on from there).
	public static string[] signInAndCreateTeam()
	{
		string[] lines = File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "signin.txt"));
		return lines[..^2];
	}

	// A team past the first-time tutorial, for the jobs that start from the landing screen: the README's first
	// run creates "Owls", the server then holds the tutorial as jumped (the progress the client's fte call
	// posts for Tutorial.Jumped), and the lines returned sign in again from the saved account up to the
	// landing screen, closing the day's notice.
	public static string[] landingPastTheTutorial(GameServer.Server p_server, string p_dataFolder)
	{
		Play(p_dataFolder, p_server.BaseUrl, [.. signInAndCreateTeam(), "quit"]);
		p_server.State.Current.Fte = (int)Tutorial.Jumped;
		return ["wait 5", "tap 480 480", "wait 10", "tap 480 555", "wait 4", "tap 40 320", "wait 1"];
	}
}
