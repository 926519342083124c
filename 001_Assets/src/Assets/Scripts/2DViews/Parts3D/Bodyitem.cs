/*
 * Describes one wearable piece of a player body by looking up its numeric type in a static table
 * that gives its name, slot, body section, mesh and texture. Base parts use the negative types and
 * gear uses positive ones. A GearVo supplies the type from its modelId, and its own texture name
 * replaces the table value.
 */
using System;
using System.Collections;
using UnityScript.Lang;

// A model that just defines an item worn, and what jersey to load for it.
[Serializable]
public class Bodyitem {
	[NonSerialized]
	public static int SKIN;
	[NonSerialized] 
	public static int JERSEY;
	[NonSerialized]
	public static int HAIR;
	[NonSerialized]
	public static int SHOES;

	/// <summary>
	/// Keyed by the type as a string, and each value holds name, slot, section id, mesh name and
	/// texture name in that order.
	/// </summary>
	[NonSerialized]
	private static Hashtable GEARS;

	public string name;
	public int type;
	public int slot;
	public int sectionId;
	public string meshName;
	public string textureName;
	
	static Bodyitem() {
		Bodyitem.SKIN = -1;
		Bodyitem.JERSEY = -2;
		Bodyitem.HAIR = -3;
		Bodyitem.SHOES = -4;

		// type, jerseyType
		Hashtable hashtable = new Boo.Lang.Hash();
		hashtable.Add(string.Empty+Bodyitem.SKIN, new string[]{"_Skin", string.Empty+Bodyitem.SKIN, string.Empty+Bodyitem.SKIN, string.Empty, string.Empty});
		hashtable.Add(string.Empty+Bodyitem.JERSEY, new string[]{"_Jersey", string.Empty+Bodyitem.JERSEY, string.Empty+Bodyitem.JERSEY, string.Empty, string.Empty});
		hashtable.Add(string.Empty+Bodyitem.HAIR, new string[]{"_Hair", "100", "1", string.Empty, string.Empty});
		hashtable.Add(string.Empty+Bodyitem.SHOES, new string[]{"_Shoes", "101", "4", "Shoes01", "Shoes"});
		// For example type 1 gives slot 1 in section 2, while type 2 gives slot 1 in section 1, so
		// the two share a slot across different sections.
		hashtable.Add("1", new string[]{"Headband", "1", "2", "HeadBand01", string.Empty});
		hashtable.Add("2", new string[]{"Sweatrag", "1", "1", "SweatRag01", string.Empty});
		hashtable.Add("3", new string[]{"Wristband", "2", "3", "WristBand", string.Empty});
		hashtable.Add("4", new string[]{"Elbowband", "2", "3", "ElbowGuard01", string.Empty});
		hashtable.Add("5", new string[]{"Shoes", "3", "4", "Shoes01", string.Empty});

		Bodyitem.GEARS = hashtable;
	}
	public Bodyitem(int p_type) {
		type = p_type;
		_initType();
	}
	public Bodyitem(GearVo p_gearVo) {
		type = p_gearVo.modelId;
		_initType();
		textureName = p_gearVo.texture;
	}

	//----------------------
	private void _initType() {
		// A type missing from the table leaves every field at its default, with null strings and a
		// zero slot and section.
		string[] p = GEARS[string.Empty+type] as string[];
		if (null != p) {
			name = p[0].ToString();
			slot = UnityBuiltins.parseInt(p[1].ToString());
			sectionId = UnityBuiltins.parseInt(p[2].ToString());
			meshName = p[3].ToString();
			textureName = p[4].ToString();
		}
	}
}
