/*
 * Same four states and values as HttpRequestStatus, InProgress = 0 to Timeout = 3.
 */
using System;

[System.Serializable]
public enum WebRequestStatus
{
	InProgress,
	Finished,
	Error,
	Timeout
}
