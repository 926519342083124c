/*
 * Tints an image by multiplying every pixel by a color. It keeps the untinted source so that
 * recoloring starts from the original, not from an already tinted copy. The color can come from
 * the constructor, from the color setter as a hex string, or from a "color" key in JSON. Each tint
 * creates a new texture, which is registered in m_disposeList.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class UIColorImage : UIImage
{
	private string m_color;

	private Texture2D m_sourceImage;

	private Texture2D m_tintedImage;

	public virtual object color
	{
		set
		{
			UIColorImage uIColorImage = this;
			// Setting the same hex string again does nothing.
			if (!RuntimeServices.EqualityOperator(this.m_color, value))
			{
				string text = (string)RuntimeServices.Coerce(value, typeof(string));
				Color p_color = ColorUtility.HexToRGB(text);
				uIColorImage.applyColor(p_color);
				this.m_color = (string)RuntimeServices.Coerce(value, typeof(string));
			}
		}
	}

	public UIColorImage(string p_path, Color p_color)
		: base(p_path)
	{
		UIColorImage uIColorImage = this;
		uIColorImage.applyColor(p_color);
	}

	public UIColorImage()
	{
	}

	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{
		UIColorImage uIColorImage = this;
		base.fromJSON(p_obj, p_isChild);
		if (!RuntimeServices.EqualityOperator(null, p_obj["color"]))
		{
			string text = (string)RuntimeServices.Coerce(p_obj["color"], typeof(string));
			Color p_color = ColorUtility.HexToRGB(text);
			uIColorImage.applyColor(p_color);
			this.m_color = text;
		}
	}

	private void applyColor(Color p_color)
	{
		// If the current image is the tinted copy, the saved source is tinted again; otherwise the
		// current image becomes the new source.
		Texture2D image = this.m_image;
		if (null != image && image == this.m_tintedImage)
		{
			image = this.m_sourceImage;
		}
		else
		{
			this.m_sourceImage = image;
		}
		if (null != image)
		{
			this.m_image = new Texture2D(image.width, image.height, TextureFormat.ARGB32, mipChain: false);
			this.m_disposeList[this.m_image] = this.m_image;
		}
		else
		{
			// With no image, a 1x1 white texture is created and used as the source, so a solid
			// color block is drawn.
			this.m_image = new Texture2D(1, 1, TextureFormat.RGB24, mipChain: false);
			this.m_image.SetPixel(0, 0, Color.white);
			image = this.m_image;
			this.m_disposeList[this.m_image] = this.m_image;
		}
		// A 1x1 image takes the tint color directly.
		if (this.m_image.width == 1 && this.m_image.height == 1)
		{
			this.m_image.SetPixel(0, 0, Color.white);
			this.m_image.SetPixel(0, 0, p_color);
		}
		else
		{
			for (int i = 0; i < this.m_image.width; i++)
			{
				for (int j = 0; j < this.m_image.height; j++)
				{
					Color pixel = image.GetPixel(i, j);
					// Channels multiply one by one: (1,1,1,0.5) times (1,0,0,1) gives (1,0,0,0.5).
					pixel *= p_color;
					this.m_image.SetPixel(i, j, pixel);
				}
			}
		}
		// Apply uploads the changed pixels so the new tint shows when drawn.
		this.m_image.Apply();
		this.m_tintedImage = this.m_image;
	}
}
