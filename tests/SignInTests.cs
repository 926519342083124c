/*
 * Runs the client against servers on free ports. The first test signs in through the portal, then
 * makes a second run that reuses the same data folder. The second test starts with nothing
 * listening and brings a server up later on the same port.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

public class SignInTests
{
	[Fact]
	public void AFirstRunSignsInThroughThePortalAndASecondRunFromTheSavedAccount()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string first = GameRun.Play(data, server.BaseUrl, [.. GameRun.signInAndCreateTeam(), "screen", "quit"]);
			Assert.Contains("Webview Callback -- {\"userId\":\"player1\"", first);
			Assert.Contains("label \"Owls\"", first);
			Assert.Contains("label \"5,000\"", first);
			Assert.Contains("label \"20 / 20\"", first);

			string second = GameRun.Play(data, server.BaseUrl, "wait 5", "screen", "tap 480 480", "wait 15", "tap 480 555", "wait 5", "screen", "quit");
			Assert.DoesNotContain("Web view:", second);
			Assert.Contains("Welcome back, Player", second);
			Assert.DoesNotContain("input_name", second);
			Assert.Contains("label \"Owls\"", second);
		}
	}

	[Fact]
	public void WithNoServerTheGameShowsItsNoConnectionPopupAndRetriesWhenTheServerIsBack()
	{
		// Binding port 0 and stopping at once gives a port with nothing listening; the server
		// takes it 8 seconds later, while the client's first tries time out.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		GameServer.Server server = null;
		Task later = Task.Delay(TimeSpan.FromSeconds(8)).ContinueWith(t => server = GameServer.Server.Start(port));
		string run = GameRun.Play(GameRun.NewDataFolder(), "http://127.0.0.1:" + port + "/",
			"wait 4", "screen", "wait 6", "tap 480 420", "tap 480 420", "tap 480 420", "wait 4", "screen", "quit");
		later.Wait();
		server.Dispose();
		// The version label splits the output by screen: screens[1] is from before the server
		// starts and screens[2] from after the retry taps.
		string[] screens = run.Split("\n  label \"1.0.0\"");
		Assert.Contains("The connection timed out", screens[1]);
		Assert.DoesNotContain("The connection timed out", screens[2]);
		Assert.Contains("Stand-in court", screens[2]);
	}
}
