using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Xunit;

public class ClubTests
{
	[Fact]
	public void ASearchWithIllegalCharactersShowsTheMessageThenATeamFindsAClubJoinsItAndSeesItsChat()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			GameServer.Club dunkers = server.State.Clubs.Values.Single(c => c.Name == "Dunkers");
			// Capping MaxMembers at the current member count makes Dunkers full, so the join
			// request meets 13022.
			dunkers.MaxMembers = dunkers.Members.Count;
			// a club named with an illegal character is refused (15001), and the club screen takes taps again: back to the landing screen;
			// a request to join the full Dunkers is refused (13022), and the search still answers
			string run = GameRun.Play(data, server.BaseUrl, [.. landing,
				"tap 477 600", "wait 3", "tap 255 135", "wait 1", "type Dunk#", "wait 1", "tap 255 485", "wait 3", "tap 360 430", "wait 3",
				"tap 70 605", "wait 3", "tap 477 600", "wait 3", "tap 855 155", "wait 3", "tap 630 345", "wait 1", "type Dunk#", "wait 1", "tap 855 345", "wait 3", "screen", "tap 480 420", "wait 1",
				"tap 630 345", "wait 1", "type rock", "wait 1", "tap 855 345", "wait 3", "tap 855 415", "wait 3", "screen",
				"tap 70 605", "wait 3", "tap 477 600", "wait 4", "screen", "quit"]);
			Assert.Contains("label \"Your message contains characters that are not allowed.\"", run);
			Assert.Contains("label \"Requested\"", run);
			Assert.Contains("label \"Rim Rockers\" at (150,100", run);
			Assert.Contains("label \"Who wants a match?\"", run);
			Assert.Contains("label \"Quit club\"", run);
			Assert.Equal(2, server.State.Current.ClubId);
			Assert.DoesNotContain("Exception:", run);
		}
	}

	/// <summary>
	/// Posts form fields to /rest plus p_path and returns the status code and response under
	/// "jsonResponse". Clone keeps the response readable apart from its JsonDocument.
	/// </summary>
	static (int code, JsonElement response) post(GameServer.Server p_server, string p_path, params string[] p_fields)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		// Fields come as name, value pairs; an odd trailing name is dropped, and a repeated name
		// keeps its last value.
		for (int i = 0; i + 1 < p_fields.Length; i += 2) fields[p_fields[i]] = p_fields[i + 1];
		using (HttpClient http = new HttpClient())
		{
			string body = http.PostAsync(p_server.BaseUrl + "/rest" + p_path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
			JsonElement answer = JsonDocument.Parse(body).RootElement.GetProperty("jsonResponse");
			return (answer.GetProperty("statusCode").GetInt32(), answer.GetProperty("response").Clone());
		}
	}

	/// <summary>
	/// A user whose team is named and created, marked as past its first login.
	/// </summary>
	static GameServer.User team(GameServer.Server p_server, string p_name)
	{
		GameServer.User u = p_server.State.NewUser(p_name, p_name, false);
		u.TeamName = p_name; u.TeamCreated = true; u.FirstLogin = false;
		return u;
	}

	[Fact]
	public void ClubNamesSearchAndCreateAnswerTheCodesTheClientReads()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string owl = team(server, "Owls").Id.ToString();
			(int code, JsonElement response) search = post(server, "/v2/club/search", "userId", owl, "clubName", "Dunk#");
			Assert.Equal(15001, search.code);
			Assert.Equal(JsonValueKind.Null, search.response.ValueKind);   // the search state reads only the code then
			Assert.Equal("Rim Rockers", post(server, "/v2/club/search", "userId", owl, "clubName", "rock").response[0].GetProperty("clubName").GetString());
			// A blank name is refused with the same 15001 as an illegal character.
			Assert.Equal(15001, post(server, "/v2/club/create", "userId", owl, "clubName", " ", "logoId", "1").code);
			// Dunkers already exists, so the name is refused with 13031.
			Assert.Equal(13031, post(server, "/v2/club/create", "userId", owl, "clubName", "Dunkers", "logoId", "1").code);
			Assert.True(post(server, "/v2/club/create", "userId", owl, "clubName", "Owls Club", "logoId", "2").response.GetBoolean());
			// Creating the club is paid in diamonds; 380 is what remains.
			Assert.Equal(380, server.State.Get(int.Parse(owl)).Diamond);
			// A second club for the same user is refused with 13000.
			Assert.Equal(13000, post(server, "/v2/club/create", "userId", owl, "clubName", "Owls Two", "logoId", "2").code);
		}
	}

	[Fact]
	public void MembersSignInInteractDonateJoinAndPlayByTheClubsRules()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User owner = team(server, "Owls"), fox = team(server, "Foxes");
			string o = owner.Id.ToString(), f = fox.Id.ToString();
			post(server, "/v2/club/create", "userId", o, "clubName", "Owls Club", "logoId", "1");

			// the sign-in calendar takes its next day once a day; a missed day costs diamonds
			Assert.Equal(13034, post(server, "/v2/club/signIn", "userId", o, "type", "1", "clubSignInId", "2").code);
			Assert.Equal(5500, post(server, "/v2/club/signIn", "userId", o, "type", "1", "clubSignInId", "1").response.GetProperty("userCoin").GetInt32());
			// Day 2 again on the same day: 13002.
			Assert.Equal(13002, post(server, "/v2/club/signIn", "userId", o, "type", "1", "clubSignInId", "2").code);
			// Type 2 makes up the missed day for diamonds, leaving 375.
			Assert.Equal(375, post(server, "/v2/club/signIn", "userId", o, "type", "2", "clubSignInId", "2").response.GetProperty("diamond").GetInt32());

			// three interactions of a kind a day; each one is a line in the club's chat
			for (int i = 0; i < 3; i++) Assert.Equal(0, post(server, "/v2/club/request", "userId", o, "interactionType", "2").code);
			// The fourth interaction of the same kind in a day: 13021.
			Assert.Equal(13021, post(server, "/v2/club/request", "userId", o, "interactionType", "2").code);

			// a player's club takes a team when its president agrees to the request posted in its chat
			Assert.True(post(server, "/v2/club/requestJoin", "userId", f, "clubId", owner.ClubId.ToString()).response.GetBoolean());
			// The request only posts a message in the club's chat; the Foxes are not members yet.
			Assert.Equal(0, fox.ClubId);
			// the chat answers newest first (the chat panel puts each batch on top)
			JsonElement chat = post(server, "/v2/club/message", "userId", o).response.GetProperty("messageList");
			// Newest first, so chat[0] is the join request just posted (message type 3).
			JsonElement ask = chat[0];
			Assert.Equal(3, ask.GetProperty("messageType").GetInt32());
			Assert.Equal("Welcome to Owls Club!", chat[chat.GetArrayLength() - 1].GetProperty("content").GetString());
			Assert.True(post(server, "/v2/club/responseJoin", "userId", o, "messageId", ask.GetProperty("messageId").ToString(), "agreement", "True").response.GetBoolean());
			Assert.Equal(owner.ClubId, fox.ClubId);

			// a club match is against the member who asked for one; answering one's own interaction does nothing, another's
			// raises the club's popularity (2 sign-ins and 3 interactions before)
			JsonElement match = chat.EnumerateArray().First(m => m.GetProperty("interactionType").GetInt32() == 2);
			Assert.Equal(owner.Id, post(server, "/v2/club/startMatch", "userId", f, "messageId", match.GetProperty("messageId").ToString()).response.GetProperty("matchInfo").GetProperty("opponentId").GetInt32());
			Assert.False(post(server, "/v2/club/response", "userId", o, "messageId", match.GetProperty("messageId").ToString()).response.GetBoolean());
			Assert.True(post(server, "/v2/club/response", "userId", f, "messageId", match.GetProperty("messageId").ToString()).response.GetBoolean());
			// 6 counts the two sign-ins, the three interactions and the Foxes' answer.
			Assert.Equal(6, post(server, "/v2/club/user", "userId", o).response.GetProperty("popularity").GetInt32());

			// donations fill the club's funds a few times a day; the president upgrades the club from them
			Assert.Equal(13012, post(server, "/v2/club/upgrade", "userId", o).code);
			for (int i = 0; i < 3; i++) Assert.Equal(0, post(server, "/v2/club/user/donate", "userId", o, "donateId", "1").code);
			// The fourth donation in a day: 13014.
			Assert.Equal(13014, post(server, "/v2/club/user/donate", "userId", o, "donateId", "1").code);
			// The Foxes are members but not the president: 13013.
			Assert.Equal(13013, post(server, "/v2/club/upgrade", "userId", f).code);

			// the store's items come as its panel draws them (4 boost, 1 loudspeaker, 2 player card), their stock down by each one bought
			Assert.Equal(98, post(server, "/v2/club/contribution", "userId", o, "clubMarketId", "1").response.GetProperty("remainNum").GetInt32());
			// Read by the Foxes, the stock still shows the president's purchase: it is the club's
			// stock, not a member's.
			JsonElement store = post(server, "/v2/club/contributionMarket", "userId", f).response.GetProperty("contributionMarketVos");
			Assert.Equal("4: 98, 1: 99, 2: 10", string.Join(", ", store.EnumerateArray().Select(i => i.GetProperty("itemType").GetInt32() + ": " + i.GetProperty("remainNum").GetInt32())));
		}
	}
}
