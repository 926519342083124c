/*
 * Decodes a JSON text resource once, when the shared instance is first built, and returns its
 * values as strings by key; mock data is loaded from resources on each call.
 */
using System.Collections;
using MiniJSON;

[System.Serializable]
public class TextInputTest {
	private Hashtable m_config;
	
	public TextInputTest() {
		string jsonText = (UnityEngine.Resources.Load( "Sim/TextInputTest" ) as UnityEngine.TextAsset).text;
		m_config = MiniJSON.MiniJSON.jsonDecode( jsonText ) as Hashtable;
	}
	
	public virtual string getInput( string key ) {
		// A missing key yields null from the hashtable, so ToString throws.
		return m_config[key].ToString();
	}
	
	[System.NonSerialized]
	private static object s_instance;
	public static TextInputTest getInstance() {
		if ( null == s_instance ) {
			s_instance = new TextInputTest();
		}
		return s_instance as TextInputTest;
	}
	
	public static string getMockData( string p_path ) {
		return (UnityEngine.Resources.Load( "Sim/MockAPI/" + p_path ) as UnityEngine.TextAsset).text;
	}
}
