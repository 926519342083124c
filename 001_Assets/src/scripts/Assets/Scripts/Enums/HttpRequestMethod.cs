/*
 * Request verbs GET = 0 and POST = 1, same values as CallMethod.
 */
using System;

[System.Serializable]
public enum HttpRequestMethod
{
	GET,
	POST
}
