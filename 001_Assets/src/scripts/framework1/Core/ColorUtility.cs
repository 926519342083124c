using System;
using System.Globalization;
using UnityEngine;

[Serializable]
public class ColorUtility
{
	// A team's primary/secondary colour by colour id (5 white, 6 black).
	public static string[] USER_TEAM_COLOR_MAIN = new string[]
	{
		"0xFFFFFF", "0xC8102E", "0x1D428A", "0x007A33", "0xFDB927", "0xFFFFFF", "0x111111", "0x552583", "0xF58426",
		"0x00788C", "0x860038", "0x0E2240", "0x98002E", "0x006BB6", "0x5A2D81", "0x8B6F4E", "0x00471B", "0xE8E8E8"
	};

	// A card's tier colour by tier (green, blue, red, bronze, silver, gold: CardConstants.TIER_COLORS).
	public static string[] TIER_COLOR = new string[] { "0x3CB44B", "0x3A7BD5", "0xE03C31", "0xCD7F32", "0xC0C7CD", "0xFFD700" };

	public static string[] PLAYERTIER_COLOR = TIER_COLOR;

	public static string[] PLAYER_HAIR_COLOR = new string[] { "0x1A1A1A", "0x1A1A1A", "0x4B2E1E", "0x8B5A2B", "0xE5C07B", "0xA0522D", "0x9E9E9E" };

	public static Color HexToRGB(string p_hex)
	{
		string hex = p_hex.StartsWith("0x") || p_hex.StartsWith("0X") ? p_hex.Substring(2) : p_hex.TrimStart('#');
		uint v = uint.Parse(hex, NumberStyles.HexNumber);
		return new Color(((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
	}
}
