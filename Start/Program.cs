// The start: the host's part that Unity plays for the game. It creates the GameObject that holds GameMain,
// starts the game-server stand-in on 127.0.0.1 unless GAME_SERVER_URL names a server, and runs the Unity
// stand-in's frame loop, taking the player's lines from standard input or from the file named as argument:
//   tap X Y | drag X1 Y1 X2 Y2 | type TEXT | wait SECONDS | screen | quit
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

	public static int Main(string[] args)
	{
		IDisposable server = null;
		if (string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("GAME_SERVER_URL")))
		{
			GameServer.Server local = GameServer.Server.Start(0);
			System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", local.BaseUrl + "/");
			server = local;
		}
		AndroidSide.JavaSide.Install();
		GameObject game = new GameObject("GameMain");
		game.AddComponent<GameMain>();

		BlockingCollection<string> lines = new BlockingCollection<string>();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		new Thread(() =>
		{
			string line;
			while ((line = input.ReadLine()) != null)
				lines.Add(line);
			if (args.Length > 0)
				lines.Add("quit");
		}) { IsBackground = true }.Start();

		while (!EngineLoop.QuitRequested)
		{
			string line;
			if (!lines.TryTake(out line))
			{
				Frame();
				continue;
			}
			string[] w = line.Trim().Split(' ', 2);
			switch (w[0])
			{
				case "tap":
					float[] p = Numbers(w[1]);
					EngineLoop.MouseDown(p[0], p[1]);
					Frame();
					EngineLoop.MouseUp(p[0], p[1]);
					Frame();
					break;
				case "drag":
					float[] d = Numbers(w[1]);
					EngineLoop.MouseDown(d[0], d[1]);
					Frame();
					for (int i = 1; i <= 5; i++)
					{
						EngineLoop.MouseDrag(d[0] + (d[2] - d[0]) * i / 5, d[1] + (d[3] - d[1]) * i / 5);
						Frame();
					}
					EngineLoop.MouseUp(d[2], d[3]);
					Frame();
					break;
				case "type":
					if (TouchScreenKeyboard.visible)
					{
						EngineLoop.Keyboard.text = w.Length > 1 ? w[1] : string.Empty;
						Frame();
						EngineLoop.Keyboard.done = true;
					}
					else
						AndroidSide.MyTextInputHelper.Type(w.Length > 1 ? w[1] : string.Empty);
					Frame();
					break;
				case "wait":
					DateTime until = DateTime.UtcNow.AddSeconds(double.Parse(w[1], Invariant));
					while (DateTime.UtcNow < until && !EngineLoop.QuitRequested)
						Frame();
					break;
				case "screen":
					foreach (DrawnItem item in EngineLoop.Drawn)
						Console.WriteLine("  " + item);
					break;
				case "quit":
					EngineLoop.QuitRequested = true;
					break;
			}
		}
		if (server != null)
			server.Dispose();
		return 0;
	}

	static float[] Numbers(string text)
	{
		return Array.ConvertAll(text.Split(' ', StringSplitOptions.RemoveEmptyEntries), s => float.Parse(s, Invariant));
	}

	// One frame, paced to the frame rate, so that the server's answers arrive in the game's time.
	static void Frame()
	{
		EngineLoop.RunFrame();
		Thread.Sleep(1000 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
	}
}
