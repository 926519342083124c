/*
 * The transition request code GOTONEXT, value 0, as an int constant.
 */
using System;

public class TransitionRequest
{
	public const int GOTONEXT = 0;
}
