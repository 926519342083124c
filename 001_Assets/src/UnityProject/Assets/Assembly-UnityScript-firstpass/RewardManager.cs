/*
 * Bundles an integer type, an MVP flag and a card with its previous card into one serializable
 * record.
 */
using UnityEngine;

[System.Serializable]
public class RewardScreenEntry {
	public int type;
	public bool isMVP;
	public Card card;
	public Card previousCard;
	
	public RewardScreenEntry(int p_type, bool p_isMVP, Card p_card, Card p_previousCard){
		type = p_type;
		isMVP = p_isMVP;
		card = p_card;
		previousCard = p_previousCard;
	}
}
