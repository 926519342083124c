/*
 * Shows the average frame rate on an attached GUIText, refreshed every updateInterval seconds, and
 * disables itself if none is attached.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GUITextFrameRate : MonoBehaviour
{
	public GUITextFrameRate()
	{
		updateInterval = 0.5f;
	}

	public float updateInterval;
	private float accum;
	private int frames;
	private float timeleft;
	public virtual void Start()
	{
		if (!((UnityEngine.Object) guiText))
		{
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
		}
		else
		{
			timeleft = updateInterval;
		}
	}

	public virtual void  Update(){
		timeleft -= UnityEngine.Time.deltaTime;
		// Adds timeScale/deltaTime each frame; e.g. 25 frames of 0.02 s at scale 1 add 1250, which
		// averages to 50.00.
		accum += UnityEngine.Time.timeScale/UnityEngine.Time.deltaTime;
		++frames;
	 
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0f ){
			// display two fractional digits (f2 format)
			guiText.text = string.Empty + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	public virtual void Main()
	{
	}
}
