/*
 * Builds the lookup table that PlayerStateMachine uses to turn state names into player-state
 * objects, creating new objects on every call so each machine owns its own set.
 */
using System.Collections;

[System.Serializable]
public class PlayerStateFactory
{
	/// <summary>
	/// Keys are case-sensitive strings, and an unknown key read from the returned Hashtable yields
	/// null. "FreeThrow" and "Move" each get a separate Move object.
	/// </summary>
	public static Hashtable getStates()
	{
		return new Hashtable
		{
			{
				"Drive",
				new Drive()
			},
			{
				"DriveTraining",
				new DriveTraining()
			},
			{
				"FreeThrow",
				new Move()
			},
			{
				"GetOpen",
				new GetOpen()
			},
			{
				"Idle",
				new Idle()
			},
			{
				"Move",
				new Move()
			},
			{
				"Pick",
				new Pick()
			},
			{
				"Rebound",
				new Rebound()
			},
			{
				"SetupPlay",
				new SetupPlay()
			},
			{
				"Throwin",
				new Throwin()
			},
			{
				"ThrowinMove",
				new ThrowinMove()
			},
			{
				"Tipoff",
				new Tipoff()
			},
			{
				"InboundA",
				new InboundA()
			},
			{
				"ManToManDefense",
				new ManToManDefense()
			},
			{
				"ZoneDefense",
				new ZoneDefense()
			},
			{
				"Huddle",
				new Huddle()
			},
			{
				"TrainingInbound",
				new TrainingInbound()
			},
			{
				"SingleTrainingInbound",
				new SingleTrainingInbound()
			},
            {
                "SingleTrainingIdle",
                new SingleTrainingIdle()
            },
            {
                "SingleTrainingBackHome",
                new SingleTrainingBackHome()
            }
        };
    }
}
