/*
 * Builds random team names from a city list and an object list loaded once from the
 * DataTables/TeamName JSON resource into a lazily created single instance.
 */
using System;
using System.Collections;
using MiniJSON;
using UnityEngine;

[Serializable]
public class RandomTeamName
{
	private RandomTeamName()
	{
		TextAsset asset = Resources.Load("DataTables/TeamName") as TextAsset;
		Hashtable data = MiniJSON.MiniJSON.jsonDecode(asset.text) as Hashtable;
		citys = data["citys"] as ArrayList;
		objs = data["objs"] as ArrayList;
	}

	[NonSerialized]
	private static RandomTeamName instance = null;

	private ArrayList citys;

	private ArrayList objs;

	private int indexCity;

	private int indexObj;

	private int indexChar1;

	private int indexChar2;

	private string _random()
	{
		indexCity = UnityEngine.Random.Range(0, citys.Count);
		indexObj = UnityEngine.Random.Range(0, objs.Count);
		// The int overload excludes the upper bound, so each letter code is 65–90, an uppercase
		// A–Z, and the loop redraws until the second letter differs from the first.
		indexChar1 = UnityEngine.Random.Range(65, 91);
		while (true)
		{
			indexChar2 = UnityEngine.Random.Range(65, 91);
			if (indexChar2 != indexChar1)
			{
				break;
			}
		}

		string name = citys[indexCity].ToString() + objs[indexObj].ToString() + char.ConvertFromUtf32(indexChar1) + char.ConvertFromUtf32(indexChar2);
		// The city, object and two letters are joined and cut to at most 10 characters, so a long
		// city name can drop the letters.
		if (name.Length > 10)
			name = name.Substring(0, 10);
		return name;
	}

	public static string random()
	{
		if (instance == null)
			instance = new RandomTeamName();
		return instance._random();
	}
}
