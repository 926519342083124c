/*
 * Checks how ResultResolver.resolveAction turns a drawn value, a button, a defence value and a
 * forced id into a ResultData, each test on a fresh resolver.
 */
using Xunit;

public class MatchRulesTests
{
	const int STEAL_DEFENSE = 3;

	[Fact]
	public void AShotThatMustScoreResolvesThroughTheShotSuccessTable()
	{
		ResultData result = new ResultResolver().resolveAction(1.0, Button.SHOOT, STEAL_DEFENSE, 0, -1);
		Assert.True(result.success);
		Assert.Equal("JUMPSHOT", result.name);
	}

	[Fact]
	public void AFailedPassEndsInOneOfThePassFailureOutcomes()
	{
		ResultData result = new ResultResolver().resolveAction(0.0, Button.PASS, STEAL_DEFENSE, 0, -1);
		Assert.False(result.success);
		Assert.Contains(result.name, new[] { "STEAL", "BLOCKED_PATH" });
	}

	[Fact]
	public void AForcedActionOverridesTheDrawnOutcome()
	{
		// The last argument, 7 here, sets the result's id whatever the drawn 0.0 gives; the other
		// tests pass -1 there.
		ResultData result = new ResultResolver().resolveAction(0.0, Button.SHOOT, STEAL_DEFENSE, 0, 7);
		Assert.Equal(7, result.id);
	}
}
