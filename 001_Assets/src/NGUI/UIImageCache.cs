/*
 * Holds a single shared registry of atlas sprite entries. `loadTexture` reads a texture and a text
 * description from `Resources`; each newline-separated line "name x y width height" becomes a
 * `Hashtable` with the texture attached. Entries are keyed by an optional prefix plus the name.
 * `getImage` returns the entry or null, and `UIImage` parses the stored strings when drawing.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class UIImageCache
{
	[NonSerialized]
	private static UIImageCache instance;
	
	private Hashtable cache;
  
    public UIImageCache ()
    {
		cache = new Hashtable();
    }
	
	/// <summary>
	/// Created lazily on the first call, with no locking.
	/// </summary>
	public static UIImageCache getInstance() {
		if(RuntimeServices.EqualityOperator(instance, null))
			instance = new UIImageCache();
		return instance;
	}
	
	/// <summary>
	/// The description resource defaults to the texture name plus "Atlas".
	/// </summary>
	public virtual void loadTexture(string textureFile) {		
		loadTexture(textureFile, (RuntimeServices.op_Addition(textureFile, "Atlas")), null);
	}
	
	public virtual void loadTexture(string textureFile, string despFile) {
		loadTexture(textureFile, despFile, null);
	}
	
	public virtual void loadTexture(string textureFile, string despFile, string prefix) {		
		UIImageCache _this = this;	
		Texture2D texture = Resources.Load(textureFile) as Texture2D;
		TextAsset asset = Resources.Load(despFile) as TextAsset;
		string desps = asset.text;
		int desplength;
		while(true) {			
			desplength = desps.IndexOf("\n");
			// A last line without a trailing newline is still added; an empty remainder is
			// skipped.
			if(desplength==-1) {
				if(desps.Length > 0)
					_this.addImage(texture, desps, prefix);
				break;
			}
			string desp = desps.Substring(0, desplength);			
			_this.addImage(texture, desp, prefix);
			desps = desps.Substring(desplength+1);
		}
	}
	
	private void addImage(Texture2D texture, string desp, string prefix) {
		Hashtable ht = new Hashtable();
		// Fields are split on single spaces and kept as strings.
		string[] values = desp.Split(" ".ToCharArray()[0]);		
		ht["name"] = prefix != null ? RuntimeServices.op_Addition(prefix, values[0]) : values[0];
		// The first entry for a name wins; later duplicates are ignored.
		if(!RuntimeServices.EqualityOperator(cache[ht["name"]], null)) return;
		ht["x"] = values[1];
		ht["y"] = values[2];
		ht["width"] = values[3];
		ht["height"] = values[4];
		ht["texture"] = texture;
		cache[ht["name"]] = ht;
	}
	
	public virtual Hashtable getImage(string name) {
		return RuntimeServices.EqualityOperator(cache[name], null) ? null : cache[name] as Hashtable;
	}	
}
