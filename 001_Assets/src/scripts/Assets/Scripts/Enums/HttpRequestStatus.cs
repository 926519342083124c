/*
 * Request progress states InProgress = 0 to Timeout = 3, as in WebRequestStatus.
 */
using System;


[System.Serializable]
public enum HttpRequestStatus
{
	InProgress,
	Finished,
	Error,
	Timeout
}
