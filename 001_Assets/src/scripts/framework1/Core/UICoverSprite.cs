/*
 * Draws two cover images at the left and right screen edges with the window's alpha, each clipped
 * to a strip shownWidth pixels wide. The constructor loads both textures and wraps each in its own
 * style, and render draws them when the window is visible.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UICoverSprite : UIWindow
{
	private Texture2D textureLeft;

	private Texture2D textureRight;

	private GUIStyle styleLeft;

	private GUIStyle styleRight;

	private float shownWidth;

	public UICoverSprite(float p_width) 
	{
		shownWidth = p_width;
		textureLeft = (Texture2D)Resources.Load("GUI/1024/CoverLayer/cover_left");
		textureRight = (Texture2D)Resources.Load("GUI/1024/CoverLayer/cover_right");
		styleLeft = new GUIStyle();
		styleLeft.normal.background = textureLeft;
		styleRight = new GUIStyle();
		styleRight.normal.background = textureRight;
	}

	public override void render()
	{
		if (!visible)
		{
			return;
		}
		base.render();

		Matrix4x4 matrix = GUI.matrix;
		Color color = GUI.color;
		color.a = alpha;
		GUI.color = color;
		// The group clips the left texture to shownWidth, so a wider texture is cut off on its
		// right side.
		GUI.BeginGroup(new Rect(0f, 0f, shownWidth, (float)Screen.height));
		GUI.Box(new Rect(0f, 0f, (float)textureLeft.width, (float)textureLeft.height), string.Empty, styleLeft);
		GUI.EndGroup();
		GUI.BeginGroup(new Rect((float)Screen.width - shownWidth, 0f, shownWidth, (float)Screen.height));
		// The texture is offset inside the right group so that its right edge lines up with the
		// screen's right edge.
		GUI.Box(new Rect(shownWidth - (float)textureRight.width, 0f, (float)textureRight.width, (float)textureRight.height), string.Empty, styleRight);
		GUI.EndGroup();
		// GUI.color is reset to white rather than to the colour saved above.
		GUI.color = Color.white;
		GUI.matrix = matrix;
	}

	public override void dispose()
	{
		dispose(false);
		textureLeft = null;
		textureRight = null;
		styleLeft = null;
		styleRight = null;
	}
}
