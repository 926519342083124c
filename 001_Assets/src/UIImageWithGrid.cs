/// <summary>
/// Builds a nine-slice texture of the target width and height: the source is cut into a 3x3 grid of
/// equal cells, corners are copied once, and the edge and centre cells are repeated rather than
/// stretched. fromJSON reads width and height before calling the base, because the image setter
/// sizes the new texture from them.
/// </summary>
[System.Serializable]
public class UIImageWithGrid : UIImage
{
	private UnityEngine.Texture2D m_rawImage;
	private UnityEngine.Texture2D m_fullImage;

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
			m_rawImage = UnityEngine.Resources.Load(_path.Insert(0, assetPath())) as UnityEngine.Texture2D;
			float _width = m_rawImage.width;
			float _height = m_rawImage.height;
			// Worked example: a 30x30 source gives 10 px cells, and a 100x50 target gives countX
			// ceil(10)-2 = 8 and countY ceil(5)-2 = 3, so centre tiles fill x 10..90 and y 10..40,
			// with the far corners at x 90 and y 40.
			int _onePointX = (int)(_width / 3);
			int _onePointY = (int)(_height / 3);
			int _countX = (int)(UnityEngine.Mathf.Ceil(width / _onePointX) - 2);
			int _countY = (int)(UnityEngine.Mathf.Ceil(height / _onePointY) - 2);
			m_fullImage = new UnityEngine.Texture2D((int)width, (int)height);

			UnityEngine.Color[] _temp;

			_temp = m_rawImage.GetPixels(_onePointX, _onePointY, _onePointX, _onePointY);
			for (int i = 1; i <= _countX; i++)
			{
				for (int j = 1; j <= _countY; j++)
				{
					m_fullImage.SetPixels(i * _onePointX, j * _onePointY, _onePointX, _onePointY, _temp);
				}
			}
			// Texture rows start at the bottom, so y 0 here is the bottom edge strip.
			_temp = m_rawImage.GetPixels(_onePointX, 0, _onePointX, _onePointY);
			for (int i = 1; i <= _countX; i++)
			{
				m_fullImage.SetPixels(i * _onePointX, 0, _onePointX, _onePointY, _temp);
			}
			_temp = m_rawImage.GetPixels(0, _onePointY, _onePointX, _onePointY);
			for (int j = 1; j <= _countY; j++)
			{
				m_fullImage.SetPixels(0, j * _onePointY, _onePointX, _onePointY, _temp);
			}
			_temp = m_rawImage.GetPixels((int)(_width - _onePointX), _onePointY, _onePointX, _onePointY);
			for (int j = 1; j <= _countY; j++)
			{
				m_fullImage.SetPixels((int)(width - _onePointX), j * _onePointY, _onePointX, _onePointY, _temp);
			}
			_temp = m_rawImage.GetPixels(_onePointX, (int)(_height - _onePointY), _onePointX, _onePointY);
			for (int i = 1; i <= _countX; i++)
			{
				m_fullImage.SetPixels(i * _onePointX, (int)(height - _onePointY), _onePointX, _onePointY, _temp);
			}

			// Corners are written last so they overwrite any edge tile that runs into them when
			// the target size is not a multiple of the cell size.
			m_fullImage.SetPixels(0, 0, _onePointX, _onePointY, m_rawImage.GetPixels(0, 0, _onePointX, _onePointY));
			m_fullImage.SetPixels((int)(width - _onePointX), 0, _onePointX, _onePointY, m_rawImage.GetPixels((int)(_width - _onePointX), 0, _onePointX, _onePointY));
			m_fullImage.SetPixels(0, (int)(height - _onePointY), _onePointX, _onePointY, m_rawImage.GetPixels(0, (int)(_height - _onePointY), _onePointX, _onePointY));
			m_fullImage.SetPixels((int)(width - _onePointX), (int)(height - _onePointY), _onePointX, _onePointY, m_rawImage.GetPixels((int)(_width - _onePointX), (int)(_height - _onePointY), _onePointX, _onePointY));
			// Apply uploads the SetPixels changes so the texture shows them.
			m_fullImage.Apply();

			addTextureToResourceList(m_rawImage);
			addTextureToResourceList(m_fullImage);

			m_image = m_fullImage;
		}
	}

	public override void dispose(bool p_deep)
	{
		m_rawImage = null;
		m_fullImage = null;

		base.dispose(p_deep);
	}
}
