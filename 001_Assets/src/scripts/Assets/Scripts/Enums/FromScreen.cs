using System;


[System.Serializable]
public enum FromScreen 
{
	EnhancePlayerScreenV2,
	AssistantScreen,
	BuyEnergyPopup
}
