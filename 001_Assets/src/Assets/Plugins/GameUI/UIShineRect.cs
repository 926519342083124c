/*
 * Fills its rect with randomly placed animated sparkle sprites. After JSON parsing, it divides the
 * rect into star-sized cells, creates one sprite for every twenty cells at random positions and
 * refreshes the layout. update and render run only while visible.
 */
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class UIShineRect : UIContainer
{
	private float m_gridScale;
	private int m_starWidth;
	private int m_starHeight;
	private float m_gridSize;
	
	private int m_rows;
	private int m_cols;
	public UIShineRect () : base(true)
	{
		m_gridScale = 0.5f;
		m_starWidth = 15;
		m_starHeight = 15;
	}

	public override void fromJSON (System.Collections.Hashtable p_obj, bool p_isChild)
	{
		base.fromJSON(p_obj, p_isChild);
		
		_init();
	}
	
	private void _init()
	{
		calcGridSize();
		populateRect();
		refreshPosition();
	}
	
	private void calcGridSize()
	{
		// Example: width 300, height 150 and 15 pixel stars give m_cols 10 and m_rows 20, so 200
		// cells and 10 sprites, placed within 300 by 150.
		m_cols = (int)(height / (m_starHeight *1f));
		m_rows = (int)(width / (m_starHeight *1f));
	}
	
	private void populateRect()
	{
		int numSparkle = (int)((m_cols * m_rows) * 0.05f);
		
		for (int i = 0; i < numSparkle; i++)
		{
			UISprite sprite = new UISprite();
			sprite.width = m_starWidth;
			sprite.height = m_starHeight;
			sprite.animation = "sparkle";
			
			addElement(sprite);
			// Set after addElement, offset gets a random value below 0.75.
			sprite.offset = Random.value * 0.75f;
			sprite.x = Random.value * m_rows * m_starWidth;
			sprite.y = Random.value * m_cols * m_starHeight;
		}
	}
	
	public override void update()
	{
		if (visible)
			base.update ();
	}
	
	public override void render()
	{
		if (visible)
			base.render();
	}
}
