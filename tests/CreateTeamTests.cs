/*
 * A new account, played without a server address, saves its team unnamed: the name prompt shows,
 * the name field stays, no 5,000 coins.
 */
using Xunit;

public class CreateTeamTests
{
	[Fact]
	public void ANewAccountCannotSaveATeamWithoutAName()
	{
		string run = GameRun.Play(GameRun.NewDataFolder(), null,
			"wait 5", "tap 480 310", "wait 3", "tap 480 480", "wait 15", "tap 480 555", "wait 4", "tap 750 535", "wait 3", "screen", "quit");
		Assert.Contains("Please enter a team name.", run);
		Assert.Contains("button [input_name]", run);
		Assert.DoesNotContain("label \"5,000\"", run);
	}
}
