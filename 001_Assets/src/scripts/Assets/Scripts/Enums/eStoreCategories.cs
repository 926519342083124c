/*
 * Store category codes; TRAINING, 12, is the only one defined.
 */
using System;

[System.Serializable]
public enum eStoreCategories
{
	TRAINING = 12
}
