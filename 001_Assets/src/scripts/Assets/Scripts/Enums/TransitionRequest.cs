using System;


// The message type handed to GameMain.handleMessage with a state change (the callers pass 0 for it).
public class TransitionRequest
{
	public const int GOTONEXT = 0;
}
