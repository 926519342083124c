/*
 * Two tests of the world chat, each against a server from Start(0): one plays the game from the
 * landing screen by scripted taps and typed lines, then checks the printed screens; the other
 * calls the chat service directly. Both then read the server's state (WorldChat, Speaker, Diamond)
 * to see which messages were kept and what they cost.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

public class ChatRoomTests
{
	[Fact]
	public void AMessageTypedInTheChatRoomComesBackFromTheServerAndTheLoudspeakerReachesTheSystemMessages()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			string run = GameRun.Play(data, server.BaseUrl, [.. landing, "tap 680 600", "wait 4", "tap 680 500", "type", "wait 2",
				"tap 680 500", "type Hello from the Owls", "wait 4", "screen", "tap 680 500", "type Hello from the Owls", "wait 3", "screen",
				"tap 480 420", "wait 1", "tap 840 500", "type Big game tonight", "wait 4", "tap 290 45", "wait 4", "screen", "quit"]);
			// Each printed screen starts with the full-screen transparent button, so screens[0]
			// holds what came before the first "screen" line.
			string[] screens = run.Split("\n  button [transparent] at (0,0 960x640)");
			Assert.DoesNotContain("Exception", run);
			// Only the seeded welcome line and the two accepted messages are kept; the empty typed
			// line and the repeat add nothing.
			Assert.Equal(["Welcome to the court!", "Hello from the Owls", "Big game tonight"], server.State.WorldChat.Select(c => c.Content));
			Assert.Contains("label \"Owls\" at (50,85 190x30)", screens[1]);
			Assert.Contains("label \"Hello from the Owls\" at (250,85", screens[1]);
			Assert.Contains("label \"" + server.State.Get(1001).TeamName + "\" at (50,155", screens[1]);
			// the same text again: the code refuses it
			Assert.Contains("label \"内容重复!\"", screens[2]);
			// the loudspeaker's message among the system messages
			Assert.Contains("label \"Owls: Big game tonight\"", screens[3]);
			// The loudspeaker message used up the team's loudspeakers.
			Assert.Equal(0, server.State.Current.Speaker);
		}
	}

	[Fact]
	public void TheServerRefusesABlankMessageAsOneThePlayerCannotSpeakAndTheLoudspeakerCostsDiamondsWhenNoneAreLeft()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			int userId = ServiceCalls.signIn(server);
			GameServer.User me = server.State.Get(userId);
			Hashtable post = new Hashtable();
			post["userId"] = userId;
			post["content"] = " ";
			post["withSpeaker"] = "False";
			// A single space counts as blank and is refused with CHAT_CANNOTSPEAK.
			Assert.Equal(ServiceLayer.CHAT_CANNOTSPEAK, Convert.ToInt32(ServiceCalls.call(cb => ServiceLayer.getService().sendChatMessage(post, cb))["statusCode"]));
			post["content"] = "Hi";
			post["withSpeaker"] = "True";
			Assert.Equal(true, ServiceCalls.call(cb => ServiceLayer.getService().sendChatMessage(post, cb))["response"]);
			// The first loudspeaker message takes the user's one loudspeaker.
			Assert.Equal(0, me.Speaker);
			Assert.Equal(true, ServiceCalls.call(cb => ServiceLayer.getService().sendChatMessage(post, cb))["response"]);
			// With no loudspeaker left, the second one is paid in diamonds, leaving 398.
			Assert.Equal(398, me.Diamond);
			me.Diamond = 1;
			// With only 1 diamond the loudspeaker message is refused, and no diamond is taken.
			Assert.NotEqual(0, Convert.ToInt32(ServiceCalls.call(cb => ServiceLayer.getService().sendChatMessage(post, cb))["statusCode"]));
			Assert.Equal(1, me.Diamond);
			// The seeded welcome line plus the two "Hi" messages.
			Assert.Equal(3, server.State.WorldChat.Count);
		}
	}
}
