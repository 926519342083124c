using UnityEngine;
using System;

// Message types for GameMain.handleMessage( type, message ).
[System.Serializable]
public class Message
{
	public static int CHANGE_STAGE = 0;
	public static int QUERY = 1;
};
