/// <summary>
/// Loads several textures from resource paths and shows one at a time: render puts the texture at
/// m_index into m_image before the base draw, and gotoIndex picks the index.
/// </summary>
[System.Serializable]
public class UIImageList : UIImage
{
	private UnityEngine.Texture2D[] m_images;
	private int m_index;
	
	public UIImageList(UnityScript.Lang.Array p_images)
	{
		m_images = new UnityEngine.Texture2D[p_images.length];
		UnityEngine.Texture2D _image;
		for(int i =0; i<p_images.length; i++)
		{
			_image = UnityEngine.Resources.Load(assetPath() + (p_images[i] as string)) as UnityEngine.Texture2D;
			m_images[i] = _image;
			addTextureToResourceList(_image);
		}
		// Size comes from the first texture, so an empty list or a failed first load throws here.
		width = m_images[0].width;
		height = m_images[0].height;
		m_image = m_images[0];			
	}

	public override void render()
	{
		if (visible)
		{
			m_image = m_images[m_index];
			base.render();
		}
	}
	
	public virtual void gotoIndex(int p_index)
	{ 
		m_index = p_index;
	}

	public override void dispose()
	{
		dispose(false);
	}

	public override void dispose(bool p_deep)
	{
		base.dispose(p_deep);
		m_images = null;
	}
}
