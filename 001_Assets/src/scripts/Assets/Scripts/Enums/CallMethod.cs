/*
 * Request verbs, GET = 0 and POST = 1, as in HttpRequestMethod.
 */
using System;

[System.Serializable]
public enum CallMethod
{
	GET,
	POST
}
