using System.Linq;
using Xunit;

public partial class TutorialTests
{
	// From progress EvolvePlayer: team, evolve, the main card (the pair the server deals as the scene starts), its feed card,
	// evolve, back to the team screen where EquipPlayer goes on: equipment, choose a player, the player, quick equip, home,
	// up to EnterPvpGroup's first dialog.
	[Fact]
	public void EvolvePlayerAndEquipPlayerWalkToEnterPvpGroup()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] signIn = GameRun.signInAgainAt(server, data, Tutorial.EvolvePlayer);
			string run = GameRun.Play(data, server.BaseUrl, [.. signIn,
				"tap 670 595", "wait 1", "tap 159 600", "wait 2", "tap 810 270", "wait 2", "tap 150 180", "wait 2", "tap 85 120", "wait 2",
				"tap 780 430", "wait 4", "screen", "tap 670 595", "wait 2", "tap 70 605", "wait 2",
				"tap 150 440", "wait 2", "tap 150 190", "wait 2", "tap 65 320", "wait 2", "tap 835 140", "wait 3", "tap 670 595", "wait 2",
				"tap 890 605", "wait 3", "screen", "quit"]);
			Assert.DoesNotContain("Exception:", run);
			// Both dialogs show before the only dump near the end, so the whole run is searched.
			Assert.Contains("label \"Evolution done! Your player is stronger now.\"", run);
			Assert.Contains("label \"You are ready for PVP: play against other coaches' teams.\"", run);
			Assert.Equal((int)Tutorial.EnterPvpGroup, server.State.Current.Fte);
			Assert.Contains(server.State.Current.Cards, c => c.Evolved == 2);
			// Gear with an owner shows that the quick equip reached the server, not only the
			// screen.
			Assert.Contains(server.State.Current.Cards, c => c.IsGear && c.OwnerId != 0);
		}
	}
}
