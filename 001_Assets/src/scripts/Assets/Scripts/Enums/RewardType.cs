/*
 * Reward kinds numbered from Cards = 0; the last, Contribution, is 13.
 */
using System;


[System.Serializable]
public enum RewardType
{
	Cards,
	Boosts,
	Clocks,
	EnergyUnlock,
	HasBoosts,
	HasClocks,
	HasEnergyUnlock,
	RewardBoosts,
	RewardDiamond,
	RewardCoins,
	RewardBless,
	RewardLoudspeaker,
	RewardEnergy,
	//贡献值
	Contribution
}
