/*
 * Single test that decides whether a given Player meets a requirement.
 */
using UnityEngine;

public interface IRequirement
{
	bool isMet(Player p_player);
}
