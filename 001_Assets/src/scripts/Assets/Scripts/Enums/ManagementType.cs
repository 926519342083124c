/*
 * Single member Contract = 0, which is also the default value.
 */
using System;


[System.Serializable]
public enum ManagementType
{
	Contract = 0
}
