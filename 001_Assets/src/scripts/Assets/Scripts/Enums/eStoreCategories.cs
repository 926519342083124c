using System;


// The store's tabs as the server numbers them (StoreScreen.CATEGORY_ID): training cards are bought on the cards tab.
[System.Serializable]
public enum eStoreCategories
{
	TRAINING = 12
}
