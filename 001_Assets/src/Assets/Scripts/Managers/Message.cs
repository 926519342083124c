/*
 * Two integer ids for message kinds: a stage change and a query.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Message
{
	public static int CHANGE_STAGE = 0;
	public static int QUERY = 1;
};
