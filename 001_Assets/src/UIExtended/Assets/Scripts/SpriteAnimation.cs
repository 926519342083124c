/*
 * Builds a sprite animation from a decoded data table: position, size, a loop flag, textures
 * loaded by name from Resources under Animations/, image regions within those textures, and the
 * frame sequence as integers. SpriteImage reads one region's texture number, offset, size and
 * anchor the same way. Everything is read once in the constructors and exposed read-only, except
 * loop.
 */
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class SpriteAnimation
{
	private Array m_textures;
	private Array m_images;
	private Array m_frames;
	private double m_x;
	private double m_y;
	private double m_width;
	private double m_height;
	private bool m_loop;

	public SpriteAnimation(Hashtable p_data)
	{
		// Each key is read directly with no check for presence, so the data must hold every one of
		// them.
		m_x = RuntimeServices.UnboxDouble(p_data["x"]);
		m_y = RuntimeServices.UnboxDouble(p_data["y"]);
		m_width = RuntimeServices.UnboxDouble(p_data["width"]);
		m_height = RuntimeServices.UnboxDouble(p_data["height"]);
		m_loop = RuntimeServices.ToBool(p_data["loop"]);

		m_textures = new Array();
		foreach (object texture in p_data["textures"] as ArrayList)
			m_textures.push(Resources.Load("Animations/" + texture) as Texture2D);
		m_images = new Array();
		foreach (Hashtable image in p_data["images"] as ArrayList)
			m_images.push(new SpriteImage(image));
		m_frames = new Array();
		foreach (object frame in p_data["frames"] as ArrayList)
			m_frames.push(RuntimeServices.UnboxInt32(frame));
	}

	public virtual Array textures
	{
		get { return m_textures; }
	}

	public virtual Array images
	{
		get { return m_images; }
	}

	public virtual Array frames
	{
		get { return m_frames; }
	}

	public virtual double x
	{
		get { return m_x; }
	}

	public virtual double y
	{
		get { return m_y; }
	}

	public virtual double width
	{
		get { return m_width; }
	}

	public virtual double height
	{
		get { return m_height; }
	}

	public virtual bool loop
	{
		get { return m_loop; }
		// The only setter, so callers can switch looping on or off after loading.
		set { m_loop = value; }
	}
}

/// <summary>
/// One image of a sprite sheet: which texture (fileId, from 1), where in it, and its anchor.
/// </summary>
[System.Serializable]
public class SpriteImage
{
	private int m_fileId;
	private double m_offsetX;
	private double m_offsetY;
	private double m_width;
	private double m_height;
	private double m_anchorX;
	private double m_anchorY;

	/// <summary>
	/// fileId is unboxed as an int and the six other values as doubles.
	/// </summary>
	public SpriteImage(Hashtable p_data)
	{
		m_fileId = RuntimeServices.UnboxInt32(p_data["fileId"]);
		m_offsetX = RuntimeServices.UnboxDouble(p_data["offsetX"]);
		m_offsetY = RuntimeServices.UnboxDouble(p_data["offsetY"]);
		m_width = RuntimeServices.UnboxDouble(p_data["width"]);
		m_height = RuntimeServices.UnboxDouble(p_data["height"]);
		m_anchorX = RuntimeServices.UnboxDouble(p_data["anchorX"]);
		m_anchorY = RuntimeServices.UnboxDouble(p_data["anchorY"]);
	}

	public virtual int fileId
	{
		get { return m_fileId; }
	}

	public virtual double offsetX
	{
		get { return m_offsetX; }
	}

	public virtual double offsetY
	{
		get { return m_offsetY; }
	}

	public virtual double width
	{
		get { return m_width; }
	}

	public virtual double height
	{
		get { return m_height; }
	}

	public virtual double anchorX
	{
		get { return m_anchorX; }
	}

	public virtual double anchorY
	{
		get { return m_anchorY; }
	}
}
