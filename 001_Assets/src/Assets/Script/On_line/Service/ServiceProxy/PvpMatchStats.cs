using System;

// The statistics of the PVP match being played (PvpProxy.matchStats); the match states fetch it and read nothing from it yet.
[Serializable]
public class PvpMatchStats
{
}
