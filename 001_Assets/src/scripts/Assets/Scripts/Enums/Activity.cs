using System;


// The operation events (OperationEventType) that User.isInActivity is asked about, by the names the callers use.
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
