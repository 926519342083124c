/*
 * Loads the store item list for the category in BaseService.apiData["storeCategory"] and caches it
 * per category in s_storeData, so a later entry can fill the store screen without a server call.
 * On a fresh fetch, onCallFinish decodes the JSON reply, turns each entry into a StoreItemVo,
 * stores the list and also indexes the raw entries by storeItemId in s_itemTable. fillStoreItems
 * runs the cached list through filterOTOItems, the user's item-record filter and
 * filterUnlockOptions, then hands the result to the store screen. update moves on once
 * m_callFinished is set by either path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class GetStoreState : GameAPIState
{
	/// <summary>
	/// Set in enter and cleared in exit; onCallFinish tests it before using the reply.
	/// </summary>
	private CGameBehavior m_game;
	
	
	
	
	
	/// <summary>
	/// Set on a cache hit in enter, or as soon as any reply is decoded, whatever its status.
	/// </summary>
	private bool m_callFinished = false;
	
	private HttpRequest m_call;
	
	public GetStoreState()
	{

	}
	
	/// <summary>
	/// Static per-category cache of converted StoreItemVo Arrays, shared by all instances. Keys are
	/// the raw apiData value, so an int 10 and a string "10" are different entries.
	/// </summary>
	[System.NonSerialized]
	public static Hashtable s_storeData = new Hashtable();
	
	/// <summary>
	/// Raw server Hashtables keyed by storeItemId as text; a later fetch overwrites entries with
	/// the same id.
	/// </summary>
	[System.NonSerialized]
	public static Hashtable s_itemTable = new Hashtable();
	
	
	public override void enter(GameController p_gameController)
	{
		base.enter(p_gameController);
		m_callFinished = false;
		
		m_game = p_gameController.game;
		// The portrait table is decoded from a bundled JSON resource only once and kept on
		// StoreScreen; the TextAsset is unloaded right away because only the decoded table is
		// used.
		if (null == StoreScreen.s_imageList)
		{
			
			TextAsset jsonTxt = Resources.Load("UIData/itemPortraits") as TextAsset;
			
			StoreScreen.s_imageList = MiniJSON.MiniJSON.jsonDecode(jsonTxt.text) as Hashtable;
			Resources.UnloadAsset(jsonTxt);
		}
		
		if (null == BaseService.apiData[ "storeCategory" ])
		{
			BaseService.apiData[ "storeCategory" ] = 10; 
		}
		
		
		
		// Cache hit: fill the screen from s_storeData and finish without sending a request.
		if (null != s_storeData[ BaseService.apiData[ "storeCategory" ] ])
		{
			int category = UnityBuiltins.parseInt(BaseService.apiData[ "storeCategory" ].ToString());
			
			fillStoreItems(category);
			
			m_callFinished = true;
		}
		else
		{
			Hashtable para = new Hashtable();
			para[ "userId" ] = ((BaseUser)(m_game.user)).userId;
			
			para[ "categoryType" ] = BaseService.apiData[ "storeCategory" ];
			
			
			m_call = ServiceLayer.getService().getItems(para, new StringCallback(delegate(string p_string)
				{
					onCallFinish(p_string);
				}));
		}
	}
	
	
	
	public override void update(GameController p_gameController, int p_time)
	{
		base.update(p_gameController, p_time);
		
		if (m_callFinished)
		{
			string nextState = (string)p_gameController.takeState(GameState.GET_STOREDATA);
			if (null != nextState)
				p_gameController.changeState(nextState);
			if ((null != m_loadScreen))
				m_loadScreen.dispose();
		}
	}
	
	public override void exit(GameController p_gameController)
	{
		if (m_call != null)
			m_call.dispose();
		
		base.exit(p_gameController);
		
		
		m_game = null;
	}
	
	
	private void onCallFinish(string p_string)
	{
		Debug.Log(p_string);
		if (m_game)
		{
			Hashtable jsonResponse = MiniJSON.MiniJSON.jsonDecode(p_string) as Hashtable;
			Hashtable data = jsonResponse[ "jsonResponse" ] as Hashtable;
			Hashtable response = ( data[ "response" ] ) as Hashtable;
			int statusCode = UnityBuiltins.parseInt(data[ "statusCode" ].ToString());
			// Set before the status check, so a failed reply still lets update leave this state
			// without the screen being refilled.
			m_callFinished = true;
			
			
			if ((statusCode == ServiceLayer.SERVER_SUCCESS) && (null != response[ "storeItemVos" ]))
			{
				ArrayList lists = response[ "storeItemVos" ] as ArrayList;
				
				Array sampleItemList = convertToStoreItemVos(lists);
				
				
				
				
				
				
				
				// The list is stored under the category in apiData at reply time, not at request
				// time.
				int category = UnityBuiltins.parseInt(BaseService.apiData[ "storeCategory" ].ToString());
				
				s_storeData[ BaseService.apiData[ "storeCategory" ] ] = sampleItemList;
				fillStoreItems(category);
				
				
				m_callFinished = true;
				
				
				// Indexes the raw entries, not the StoreItemVo objects.
				for(int i = 0; i < lists.Count; i++)
				{
					var item = lists[i] as Hashtable;
					var itemId = item[ "storeItemId" ].ToString();
					GetStoreState.s_itemTable[itemId] = item;
				}
				
			}
			
		}
	}

	/// <summary>
	/// Keeps the server order; each StoreItemVo is filled by deserialize from its Hashtable.
	/// </summary>
	private Array convertToStoreItemVos(ArrayList p_arrayList)
	{
		Array result = new Array();

		for(int i = 0; i < p_arrayList.Count; i++)
		{
			Hashtable item = p_arrayList[i] as Hashtable;
			
			StoreItemVo newItem = new StoreItemVo();
			newItem.deserialize(item);
			result[i] = newItem;
		}

		return result;
	}
	
	/// <summary>
	/// The list is read with the current apiData category; p_category is only passed to the screen.
	/// filterOTOItems returns a new Array, so the later filters work on that copy rather than on
	/// the cached Array, though the StoreItemVo objects are shared and their oto field is rewritten
	/// on each fill.
	/// </summary>
	private void fillStoreItems(int p_category)
	{
		UILayer layer = m_game.getUI();
		
		
		StoreScreen screen = layer.findScreenByName("storeScreen") as StoreScreen;
		
		
		

		
		var newArray = s_storeData[ BaseService.apiData[ "storeCategory" ] ] as Array;


		var limitOTO = ((User)(m_game.user)).OTO;
		
		Array resultArray = filterOTOItems(newArray, limitOTO);
		
		
		((User)(m_game.user)).filterItemRecord(resultArray);
		
		
		
		
		
		filterUnlockOptions(resultArray);
		
		if (screen != null)
			screen.setStoreItems(resultArray, p_category);
	}
	
	/// <summary>
	/// Among items with storeItemId 27 to 31, keeps only the first, in array order, that has a
	/// limit record with the same packId and canBuy == 1; every other item in that range is
	/// removed, and all of them if none match. Example: ids 27, 28, 29 with a buyable record for 28
	/// leave only 28. i-- re-checks the slot a removal shifted into.
	/// </summary>
	public static void filterEnergyUnlocks(Array p_array, List<UserLimitItemRecordVo> p_limitRecords)
	{
		
		bool foundLimit = false;
		
		bool showNextEnergy = true;
		
		for(int i = 0; i < p_array.length; i++)
		{
			
			StoreItemVo card = p_array[i] as StoreItemVo;
			
			if((card.storeItemId >= 27) && (card.storeItemId <= 31))
			{
				
				showNextEnergy = true;
				
				if(!foundLimit)
				{
					
					
					foreach(UserLimitItemRecordVo recordVo in p_limitRecords)
					{
						
						
						if((recordVo.packId == card.storeItemId) && (recordVo.canBuy == 1))
						{
							showNextEnergy = false;
							foundLimit = true;
						}
						
					}
				}
				
				
				if(showNextEnergy)
				{
					
					
					p_array.Remove(card);
					i--;
					
					
				}
			}
			
		}
	}

	/// <summary>
	/// Removes every item whose storeItemId equals some item's unlockOptionId, so an unlock option
	/// is not listed on its own. Example: A (unlockOptionId 9) and B (id 9) leave only A.
	/// </summary>
	public static void filterUnlockOptions(Array p_array)
	{

		StoreItemVo item = null;
		int unlockOptionId;

		for(int i = 0; i < p_array.length; i++)
		{
			item = p_array[i] as StoreItemVo;
			
			unlockOptionId = (int)(item.unlockOptionId);
			
			for(int j = 0; j < p_array.length; j++)
			{
				StoreItemVo unlockItem = p_array[j] as StoreItemVo;
				
				if(unlockItem.storeItemId == unlockOptionId)
				{

					p_array.Remove(unlockItem);

					j--;
					i--;
				}
			}
		}
	}
	
	/// <summary>
	/// Drops an item if any offer's rmItemList holds its id, or if it is hidden and no offer adds
	/// it with limit above 0 or unlimited. Offer items go to the front by unshift, in reverse scan
	/// order. Example: items 1 (hidden), 2, 3 and one offer adding 1 with limit 2 and removing 3
	/// give [1, 2].
	/// </summary>
	public static Array filterOTOItems(Array p_storeItems, Array p_oto)
	{
		
		//find oto for each itemVo
		Array result = new Array();
		
		
		
		if (null == p_storeItems)
			return result;



		for(int i = 0; i < p_storeItems.length; i++)
		{

			StoreItemVo item = p_storeItems[i] as StoreItemVo;
			
			int itemId = (int)(item.storeItemId);
			
			bool hide = item.hidden == 1;
			
			// Cleared so an offer from an earlier fill does not stay on the shared item.
			item.oto = null;
			
			bool found = true;
			
			
			
			for(int j = 0; j < p_oto.length; j++){
				
				OneTimeOfferVo oto = p_oto[j] as OneTimeOfferVo;
				
				int isRemove = System.Array.IndexOf(oto.rmItemList, itemId);
				if(isRemove != -1){
					found = false;
				}
				else
				{
					for(int k = 0; k < oto.addedItemList.length; k++){
						
						OtoAddedItemVo addedItem = oto.addedItemList[k] as OtoAddedItemVo;
						
						bool canChangeItem = (addedItem.limit > 0) || addedItem.unlimited;



						if(itemId == addedItem.itemId)
						{
							if(canChangeItem)
							{
								hide = false;
								// When several offers add the item, the last one scanned wins.
								item.oto = oto;
							}
						}
						
					}
				}
			}

			if(found && !hide)
			{
				if(item.oto == null)
					result.push(item);
				else
					result.unshift(item);
			}
		}
		
		return result;
	}

	/// <summary>
	/// Linear search; returns the first match or null.
	/// </summary>
	public static StoreItemVo findUnlockOption(Array p_array, int p_unlockOptionId)
	{

		for(int i = 0; i < p_array.length; i++)
		{

			var item = p_array[i] as StoreItemVo;
			
			if(item.storeItemId == p_unlockOptionId)
			{
				return item;
			}
		}

		return null;
	}
}
