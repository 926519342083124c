/// <summary>
/// Repeats a tile texture across the target width and height, starting at the top-left. Tiles that
/// do not fit at the right or bottom edges are cropped. fromJSON sets width and height before the
/// base runs, because the image setter sizes the wall texture from them.
/// </summary>
[System.Serializable]
public class UIImageWithTile : UIImage
{
	private UnityEngine.Texture2D m_tileImage;
	private UnityEngine.Texture2D m_wallImage;

	public override void fromJSON(System.Collections.Hashtable p_obj, bool p_isChild)
	{
		width = System.Convert.ToSingle(p_obj["width"]);
		height = System.Convert.ToSingle(p_obj["height"]);
		base.fromJSON(p_obj, p_isChild);
	}

	public override object image
	{
		set
		{
			string _path = (string)value;
			m_tileImage = UnityEngine.Resources.Load(_path.Insert(0, assetPath())) as UnityEngine.Texture2D;
			m_wallImage = new UnityEngine.Texture2D((int)width, (int)height);
			float _width = m_tileImage.width;
			float _height = m_tileImage.height;
			int _countX = (int)(UnityEngine.Mathf.Ceil(width / _width));
			int _countY = (int)(UnityEngine.Mathf.Ceil(height / _height));
			float _w;
			float _h;
			bool _bool = false;
			UnityEngine.Color[] _temp = m_tileImage.GetPixels(0, 0, (int)_width, (int)_height);
			for (int j = 0; j < _countY; j++)
			{
				for (int i = 0; i < _countX; i++)
				{
					_bool = true;
					// Worked example: a 64x64 tile in a 100x100 area gives 2x2 tiles. The last
					// column and row are 36 px, and a cropped tile takes the tile's top-left 36 px
					// region, so it lines up with the full tiles above it.
					if ((i + 1) * _width <= width)
					{
						_w = ((int)_width);
					}
					else
					{
						_w = (int)(width - i * _width);
						_bool = false;
					}
					if ((j + 1) * _height <= height)
					{
						_h = ((int)_height);
					}
					else
					{
						_h = (int)(height - j * _height);
						_bool = false;
					}

					if (_bool)
					{
						// The row's y is measured down from the top, e.g. j 0 with a 64 px tile
						// lands at height-64.
						m_wallImage.SetPixels((int)(i * _width), (int)(height - j * _height - _h), (int)_w, (int)_h, _temp);
					}
					else
					{
						m_wallImage.SetPixels((int)(i * _width), (int)(height - j * _height - _h), (int)_w, (int)_h, m_tileImage.GetPixels(0, (int)(_height - _h), (int)_w, (int)_h));
					}
				}
			}
			m_wallImage.Apply();
			addTextureToResourceList(m_tileImage);
			addTextureToResourceList(m_wallImage);
			m_image = m_wallImage;
		}
	}

	public override void dispose(bool p_deep)
	{
		m_tileImage = null;
		m_wallImage = null;

		base.dispose(p_deep);
	}
}
