/*
 * Slot contents; Empty = 0 is the default value.
 */
using System;

[System.Serializable]
public enum SlotState
{
	Empty = 0,
	SimilarEquipment,
	DifferentEquipment
}
