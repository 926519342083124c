/*
 * Builds a cover layer from the "UIData/CoverLayer" layout, adds a cover sprite ahead of it, and
 * places the left and right shadow images at the edges of a fixed-width band. A zero width skips
 * both steps.
 */
using System;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Cover Layer.
/// </summary>
[Serializable]
public class CoverLayer : UIContainer
{
	// Attributes
	private float m_width;
	
	// Constructor
	public CoverLayer (bool p_init, float p_fixedX) : base(p_init)
	{
		// Width in layout units, rounded up. It must be set before parseFile and _setupLocal run,
		// since both return early while it is zero.
		m_width = UnityEngine.Mathf.CeilToInt(p_fixedX/UIElement.s_screenXFactor);
		parseFile( "UIData/CoverLayer" );
		_setupLocal();
	}
	
	// Setups the cover layer camera
	public override void parseFile (string p_file)
	{
		if( 0 == m_width )
			return;
		
		UICoverSprite sprite = new UICoverSprite( (UnityEngine.Screen.width-UnityEngine.Screen.height*1.5f)/2 );
		this.addElement( sprite );
		
		base.parseFile( p_file );
	}

	// Setups the local things
	private void _setupLocal ()
	{
		if( 0 == m_width )
			return;
		
		UIImage leftShadow = getView( "leftShadow" ) as UIImage;
		leftShadow.x = m_width - leftShadow.width;
		UIImage rightShadow = getView( "rightShadow" ) as UIImage;
		// The right shadow starts m_width short of the screen width in layout units, mirroring the
		// left one.
		rightShadow.x = UnityEngine.Screen.width/UIElement.s_screenXFactor - m_width;
	}

	// Updates
	public override void update ()
	{
		base.update();
	}
}
