/*
 * Roles numbered 1 to 3; a default value of 0 has no name.
 */
using System;

[System.Serializable]
public enum ClubRoleType
{
	ChairMan = 1,
	Manage,
	Member
}
