/*
 * Equipment slots HEAD = 1, ARMS = 2, SHOES = 3; 0 has no name.
 */
using System;

[System.Serializable]
public enum EquipmentType
{
	HEAD = 1,
	ARMS,
	SHOES
}
