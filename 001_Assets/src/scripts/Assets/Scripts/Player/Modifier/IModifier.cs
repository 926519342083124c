/*
 * Contract for a modifier that applies to a Player and checks a Team.
 */
using UnityEngine;

public interface IModifier
{
	int type();
	
	object position{
		get;
	}
	
	object value{
		get;
	}
	
	void resetModifier();
	
	void apply(Player p_player);
	
	bool isMet(Team p_team);
	
	void debug(Team p_team);
}
