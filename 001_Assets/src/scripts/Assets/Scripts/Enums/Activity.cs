/*
 * Aliases OperationEventType codes as int constants; the scout flag and the new machine both map
 * to HIREPLAYER.
 */
using System;

public class Activity
{
	public const int DOUBLE_COIN = (int)OperationEventType.ONEFREEGOLD;
	public const int DOUBLE_DIAMOND = (int)OperationEventType.ONEFREEDIAMOND;
}

public class TimedActivityType
{
	public const int FLAG_SCOUT = (int)OperationEventType.HIREPLAYER;
}

public class SpecialEventType
{
	public const int NEW_MACHINE = (int)OperationEventType.HIREPLAYER;
}
