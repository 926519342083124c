/*
 * Declares an empty serializable class that holds no data of its own.
 */
using System;

[Serializable]
public class PvpMatchStats
{
}
