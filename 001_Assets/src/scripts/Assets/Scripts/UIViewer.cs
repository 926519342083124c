/*
 * Shows a UI defined in JSON: Awake decodes Target's text into a UIContainer, and OnGUI updates
 * and then renders it on each GUI event.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class UIViewer : MonoBehaviour
{
	public TextAsset Target;
	
	private UIContainer m_viewer;
	
	public void 	OnGUI()
	{
		this.m_viewer.update();
		this.m_viewer.render();
	}
	
	public void 	Awake()
	{
		this.m_viewer = new UIContainer(true);
		// The decoded value is cast with as, so JSON whose top level is not an object reaches
		// fromJSON as null.
		this.m_viewer.fromJSON(MiniJSON.MiniJSON.jsonDecode(this.Target.text) as Hashtable, false);
		
	}
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
	}
	
	public virtual void Main ()
	{
	}
}
