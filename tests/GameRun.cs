using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

// Plays the game through the start (Start/Program), as a player would, and returns what it printed.
public static class GameRun
{
	public static string NewDataFolder()
	{
		// A fresh folder per run, so saved accounts from other runs never mix in.
		string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}

	// p_server: the game server's address, or null for the start's own stand-in.
	public static string Play(string p_dataFolder, string p_server, params string[] p_lines)
	{
		prepare(p_dataFolder, p_server);
		string lines = System.IO.Path.Combine(p_dataFolder, "lines.txt");
		// Program.Main reads its lines from the file it is given.
		File.WriteAllLines(lines, p_lines);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// Synchronized, since the game can print from more than one thread.
		Console.SetOut(TextWriter.Synchronized(output));
		try
		{
			Program.Main(new[] { lines });
		}
		finally
		{
			// Restored even when Main throws, so later tests print to the real console.
			Console.SetOut(console);
		}
		return output.ToString();
	}

	static void prepare(string p_dataFolder, string p_server)
	{
		UnityEngine.EngineLoop.Reset();
		// as in a new process: the tutorial reads the saved progress again, and the match's period states
		// call back only this run's game
		typeof(TutorialController).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		Halftime.instance().clearCallbacks();
		GameOver.instance().clearCallbacks();
		Intermission.instance().clearCallbacks();
		System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", p_dataFolder);
		// A null address removes the variable, so an earlier run's server does not carry over.
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", p_server);
	}

	// The start played a line at a time from its standard input, for runs whose next tap depends on what the
	// screen shows (a match's action buttons stand where the players are).
	public sealed class Live : IDisposable
	{
		readonly BlockingCollection<string> m_lines = new BlockingCollection<string>();
		readonly StringWriter m_output = new StringWriter();
		readonly TextWriter m_synced;
		readonly TextWriter m_console = Console.Out;
		readonly TextReader m_input = Console.In;
		readonly Thread m_game;
		/// <summary>
		/// How much of the output Await has already returned.
		/// </summary>
		int m_read;

		public Live(string p_dataFolder, string p_server)
		{
			prepare(p_dataFolder, p_server);
			m_synced = TextWriter.Synchronized(m_output);
			Console.SetOut(m_synced);
			Console.SetIn(new LineReader(m_lines));
			// With no arguments, Main reads its lines from standard input, here the LineReader.
			m_game = new Thread(() => Program.Main(new string[0]));
			m_game.Start();
		}

		public void Send(params string[] p_lines)
		{
			foreach (string line in p_lines) m_lines.Add(line);
		}

		// what was printed since the last call, once it holds p_text (or p_seconds have passed): the screen is
		// printed every two seconds meanwhile
		public string Await(string p_text, int p_seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(p_seconds);
			while (true)
			{
				string printed;
				// Locking the synchronized writer keeps its writes out while the text is copied.
				lock (m_synced) printed = m_output.ToString().Substring(m_read);
				// On timeout the text is returned anyway; the caller checks it.
				if (printed.Contains(p_text) || DateTime.Now > end)
				{
					m_read += printed.Length;
					return printed;
				}
				Send("screen");
				Thread.Sleep(2000);
			}
		}

		// a tap on the middle of the last image or button drawn under that name
		public static string TapOn(string p_screen, string p_name)
		{
			System.Text.RegularExpressions.Match at = Regex.Matches(p_screen, Regex.Escape("[" + p_name + "] at (") + @"(\d+),(\d+) (\d+)x(\d+)").Last();
			int n(int i) => int.Parse(at.Groups[i].Value);
			// The centre of the box: for (100,50 40x20) this gives "tap 120 60". Last() throws
			// when nothing by that name was drawn.
			return "tap " + (n(1) + n(3) / 2) + " " + (n(2) + n(4) / 2);
		}

		public void Dispose()
		{
			Send("quit");
			// Once the queue is empty and closed, ReadLine returns null, which ends input if
			// "quit" was never read.
			m_lines.CompleteAdding();
			m_game.Join();
			Console.SetOut(m_console);
			Console.SetIn(m_input);
		}

		sealed class LineReader : TextReader
		{
			readonly BlockingCollection<string> m_lines;
			public LineReader(BlockingCollection<string> p_lines) { m_lines = p_lines; }
			/// <summary>
			/// Waits for a line with no timeout; false only after CompleteAdding on an empty queue.
			/// </summary>
			public override string ReadLine() { return m_lines.TryTake(out string line, Timeout.Infinite) ? line : null; }
		}
	}

	// The README's example: a first run signs in through the portal and creates the team "Owls", up to the
	// landing screen (its closing "screen" and "quit" left out, so that a test goes on from there).
	public static string[] signInAndCreateTeam()
	{
		string[] lines = File.ReadAllLines(System.IO.Path.Combine(AppContext.BaseDirectory, "signin.txt"));
		// Drops the last two lines, the closing "screen" and "quit".
		return lines[..^2];
	}

	// A team past the first-time tutorial, for the jobs that start from the landing screen: the server holds the
	// tutorial as jumped (the progress the client's fte call posts for Tutorial.Jumped), and the lines returned
	// sign in again up to the landing screen, closing the day's notice.
	public static string[] landingPastTheTutorial(GameServer.Server p_server, string p_dataFolder)
	{
		return [.. signInAgainAt(p_server, p_dataFolder, Tutorial.Jumped), "tap 40 320", "wait 1"];
	}

	// The README's first run creates "Owls", the server then holds the tutorial's progress at p_progress, and the
	// lines returned sign in again from the saved account (the landing screen then starts that scene).
	public static string[] signInAgainAt(GameServer.Server p_server, string p_dataFolder, Tutorial p_progress)
	{
		Play(p_dataFolder, p_server.BaseUrl, [.. signInAndCreateTeam(), "quit"]);
		// Set after the first run has quit, so the next sign-in reads this progress.
		p_server.State.Current.Fte = (int)p_progress;
		return ["wait 5", "tap 480 480", "wait 10", "tap 480 555", "wait 4"];
	}
}
