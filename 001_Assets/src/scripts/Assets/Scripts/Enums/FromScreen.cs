/*
 * Screens a flow can start from; NONE = 0 is the default.
 */
using System;


[System.Serializable]
public enum FromScreen 
{
	NONE,
	EnhancePlayerScreenV2,
	AssistantScreen,
	BuyEnergyPopup
}
