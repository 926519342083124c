/*
 * Draws a texture inside a window element, taking it from an atlas sprite entry, a URL download or
 * a local resource. The `image` setter picks the source: with `fromCache` set it looks the name up
 * in `UIImageCache`; strings starting with "http" are taken from the shared loaded-URL table or
 * fetched with a `WWW` request; anything else loads from `Resources`. `update` polls the pending
 * request each frame and stores the texture, shrinks it, saves it and compresses it. It then calls
 * `notifyLoaded`, which runs the registered callbacks once per load. `render` draws either the
 * atlas region or the whole texture, with optional spring scaling, alpha and dimming when
 * disabled. `dispose` destroys the textures this element owns and, on a deep dispose, hands
 * resource textures to a shared unload table.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class UIImage : UIWindow
{
	/// <summary>
	/// Read from the JSON "animate" key; turns on the scale animation in `render`.
	/// </summary>
	private bool   m_animate;
	private float  m_big = 1;
	private float  m_small = 0.1f;
	private float  m_spring = 0.93f;
	private float  m_resistance = 0.4f;	
	private float  m_vX = 0;
	private float  m_vY = 0;
	private float  m_multiple; 
	private bool   m_startAnimate = true;
	/// <summary>
	/// The current animated scale. It starts at 0.3 and springs toward `m_multiple` using
	/// `m_spring` as stiffness and `m_resistance` as damping.
	/// </summary>
	private float  m_clickScale = 0.3f;

	/// <summary>
	/// Textures loaded from `Resources` are only recorded here and are never destroyed by this
	/// class; textures in `m_disposeList` are owned by this element and destroyed in `dispose`.
	/// </summary>
	protected Hashtable m_resourceList = new Hashtable();
	protected Hashtable m_disposeList = new Hashtable();
	private string      m_source;
	private string      m_defaultSource;
	private bool        m_useDefault;
	private WWW         m_www;
	/// <summary>
	/// When true, `update` saves the downloaded image through `ImageCache.saveCacheImage`.
	/// </summary>
	private bool        m_cache = false;
	protected Texture2D m_image;
	private System.Collections.Generic.List<ICallable> m_callbacks = new System.Collections.Generic.List<ICallable>();
	private bool        m_loaded = false;
	private string      m_imageID;
	private bool        m_alphaBlend = true;
	private int         m_maxTextureSize = 0;
	private bool        m_reuse = false;
	/// <summary>
	/// Selects an atlas lookup in the `image` setter and sprite drawing in `render`.
	/// </summary>
	private bool        m_fromCache = false;
	
	/// <summary>
	/// The atlas texture and the pixel rectangle of the matched entry, parsed from the
	/// `UIImageCache` record.
	/// </summary>
	private Texture2D m_sprite;
	private float     m_spriteX;
	private float     m_spriteY;
	private float     m_spriteWidth;
	private float     m_spriteHeight;
	
	public UIImage() : base()
	{
		m_multiple = m_big;
	}
	/// <summary>
	/// Loads `p_path` from `Resources` as given, with no folder prefix, and sizes the element to
	/// the texture.
	/// </summary>
	public UIImage(string p_path) : base()
	{
		m_multiple = m_big;
		m_maxTextureSize = 0;
		if (!String.IsNullOrEmpty(p_path)) {
			m_image = Resources.Load(p_path) as Texture2D;
			this.width = m_image.width;
			this.height = m_image.height;
			m_source = p_path;	
		}
		m_alphaBlend = true;
		if (null != m_image) 
			addTextureToResourceList(m_image); 
	}
	
	public virtual bool alphaBlend {
        get {
            return m_alphaBlend;
        }
        set {
            m_alphaBlend = value;
        }
    }
	
	[NonSerialized]
	static int CACHED_IMAGE_SIZE = 256;
	/// <summary>
	/// Allocates a 256x256 RGB24 texture owned by this element. With `m_reuse` set, `update`
	/// decodes downloads into it instead of keeping the request's own texture.
	/// </summary>
	public virtual void reuseTexture() {
		m_image = new Texture2D(CACHED_IMAGE_SIZE, CACHED_IMAGE_SIZE, TextureFormat.RGB24, false, true);
		m_disposeList[m_image] = m_image;
		m_reuse = true;
	}
	
	/// <summary>
	/// A value of 0, the default, turns off downscaling in `resizeTextureIfNecessary`.
	/// </summary>
	public virtual object maxTextureSize {
        set {
            m_maxTextureSize = RuntimeServices.UnboxInt32(value);
        }
    }
	
	public virtual object imageID {
        set {
            m_imageID = ((string)(RuntimeServices.Coerce(value, typeof(string))));
        }
    }
	
	/// <summary>
	/// Treats the value as a localization key and assigns the translated string to `image`.
	/// </summary>
	public virtual object localImage {
        set {
            image = Localization.getString(((string)(RuntimeServices.Coerce(value, typeof(string)))));
        }
    }
    public virtual object image {
        set {
            bool useCache = true;
            UIImage _this = this;
            // A null or empty value clears the texture and any pending download; no load callbacks
            // run.
            if ((RuntimeServices.EqualityOperator(null, value) || RuntimeServices.EqualityOperator(value, string.Empty)))
            {
                m_image = null;
                m_source = ((string)(RuntimeServices.Coerce(value, typeof(string))));
                m_www = null;								
            }
            else
            {
				// The atlas branch runs only when `m_fromCache` is true. On a hit it returns
				// without changing `m_loaded` or calling callbacks; on a miss the name falls
				// through to normal loading.
				if(m_fromCache == useCache)			
				{
					Hashtable ht = UIImageCache.getInstance().getImage(((string)(RuntimeServices.Coerce(value, typeof(string)))));					
					if(!RuntimeServices.EqualityOperator(ht, null))
					{
						m_sprite = ht["texture"] as Texture2D;
						m_spriteX = float.Parse(ht["x"].ToString());
						m_spriteY = float.Parse(ht["y"].ToString());
						m_spriteWidth = float.Parse(ht["width"].ToString());
						m_spriteHeight = float.Parse(ht["height"].ToString());
						return;
					}
				}

                m_loaded = false;
                string path = ((string)(RuntimeServices.Coerce(value, typeof(string))));
                string url = path;
                // `IndexOf("http") == 0` means the string starts with "http", so https URLs also
                // take this branch.
                if (url.Length > 0 && url.IndexOf("http") == 0)
                {
                    // A URL already downloaded by any element is reused from the static table, and
                    // callbacks fire immediately.
                    if (!RuntimeServices.EqualityOperator(null, UIContainer.s_loadedURLImage[url]))
                    {
                        m_image = UIContainer.s_loadedURLImage[url] as Texture2D;
                        m_source = ((string)(RuntimeServices.Coerce(value, typeof(string))));
                        _this.notifyLoaded();
                    }
                    else
                    {                        
                        // If `ImageCache` has a local copy, that path is requested instead.
                        // `m_cache` is cleared so `update` saves it again only if it gets resized.
                        string cachePath = ImageCache.getCacheImage(((string)(RuntimeServices.Coerce(value, typeof(string)))), m_imageID);
                        if (!String.IsNullOrEmpty(cachePath)) {
                            url = cachePath;
                            m_cache = false;
                        }
                        m_www = new WWW(url);
                        // `m_source` keeps the original URL even when a cached path is fetched, so
                        // later saves use the URL as their key.
                        m_source = ((string)(RuntimeServices.Coerce(value, typeof(string))));
                    }
                    return;
                }
                else
                {
                    string assetPath = null;
                    // Reloading is skipped when the path equals the current source. Otherwise it
                    // tries `assetPath()` + path, then "Textures/" + path, e.g. "icons/star" is
                    // tried as "Textures/icons/star" if the first lookup fails.
                    if (m_source != path)
                    {
                        assetPath = path.Insert(0, UIElement.assetPath());
                        m_image = Resources.Load(assetPath) as Texture2D;
                    }
                    if (null == m_image)
                    {
                        assetPath = path.Insert(0, "Textures/");
                        m_image = Resources.Load(assetPath) as Texture2D;
                    }
                    if (m_image != null)
                        addTextureToResourceList(m_image);
                    m_source = ((string)(RuntimeServices.Coerce(value, typeof(string))));
                    // Local loading is synchronous, so callbacks fire here even when neither
                    // lookup found a texture.
                    _this.notifyLoaded();
                }
            }
        }
    }
	
	/// <summary>
	/// `p_isResource` decides ownership: resource textures are only recorded for unloading, while
	/// others are destroyed on dispose. Clearing `m_source` makes any later non-empty path reload.
	/// </summary>
	public virtual void setTexture(Texture2D value, bool p_isResource) {
		if (null == value) return;		
		m_image = value;
		if (p_isResource)
			addTextureToResourceList(value);
		else
			m_disposeList[value] = value;			
		m_source = string.Empty;
	}
	
	public virtual object cache {
        set {
            m_cache = RuntimeServices.UnboxBoolean(value);
        }
    }
	public override void update()
	{
		UIImage _this = this;
		base.update();
		if (!RuntimeServices.EqualityOperator(null, m_www) && m_www.isDone) {
			// Reuse mode resizes the preallocated texture back to 256x256 and decodes the download
			// into it.
			if (m_reuse) {
				m_image.Resize(CACHED_IMAGE_SIZE, CACHED_IMAGE_SIZE, TextureFormat.RGB24, false);
				m_www.LoadImageIntoTexture(m_image);
			} else if (!string.IsNullOrEmpty(m_www.error)) {
                UnityEngine.Debug.Log("Rendering image error: " + m_www.url + " == the error is: " + m_www.error);
				// On error it falls back to the JSON "image" value through the setter;
				// `m_useDefault` then skips compression.
				image = m_defaultSource;
				m_useDefault = true;				
			} else {
				m_image = m_www.texture;
				// The table is keyed by the request's URL.
				UIContainer.s_loadedURLImage[m_www.url] = m_image;				
			}
			if (null != m_image) {
				// The texture is saved if caching was requested or if the texture was shrunk.
				bool isResized = _this.resizeTextureIfNecessary(m_image);
				if (m_cache || isResized)
					ImageCache.saveCacheImage(m_source, m_image, m_imageID);
				if (!m_useDefault)
					m_image.Compress(true);
			}
			// The request is cleared before notifying, so the next `update` does not process it
			// again.
			if (!RuntimeServices.EqualityOperator(m_www, null))
				m_www.Dispose();
			m_www = null;
			_this.notifyLoaded();
			return;
		}
	}
	
	public override void render()
	{
		if (visible) {
			// `GUI.matrix` is restored at the end because `ScaleAroundPivot` changes it; the base
			// render, and so any children, draw under the scale.
			Matrix4x4 identity = GUI.matrix;
			if (m_fromCache && null != m_sprite)
			{
				// Scales around the rect origin, then draws the atlas region with normalized
				// coordinates. For example, x=64 and width=32 on a 256-wide atlas give u=0.25 and
				// a width of 0.125.
				GUIUtility.ScaleAroundPivot(new Vector2(rect.width/m_spriteWidth, rect.height/m_spriteHeight), new Vector2(rect.x, rect.y));
				GUI.DrawTextureWithTexCoords(new Rect(this.rect.x, this.rect.y, this.width, this.height),
					m_sprite,
					new Rect(m_spriteX/m_sprite.width, m_spriteY/m_sprite.height, m_spriteWidth/m_sprite.width, m_spriteHeight/m_sprite.height), m_alphaBlend);
			} else if (m_image) {
				Vector2 center = Vector2.zero;
				Vector2 scaleVector = Vector2.zero;
				center.x = rect.x + rect.width * 0.5f;
				center.y = rect.y + rect.height * 0.5f;
				if (m_animate) {
					if (m_startAnimate)
					{
						float subtract = m_multiple - m_clickScale;
						// The animation stops once the scale is within 0.005 of the target and the
						// velocity is below 0.005.
						if (Math.Abs(subtract) < 0.005f && m_vX < 0.005f) {
							m_startAnimate = false;
							m_vX = 0;
						}
						// Example first frame: 0.7*0.93=0.651, velocity 0.651*0.4≈0.26, so the
						// scale goes from 0.3 to about 0.56.
						float ax = subtract * m_spring;
						m_vX += ax;
						m_vX *= m_resistance;	
						m_clickScale += m_vX;
						scaleVector.x = m_clickScale;
						scaleVector.y = m_clickScale;
						GUIUtility.ScaleAroundPivot(scaleVector, center);	
					}
					else if (m_multiple == m_big)
					{
						scaleVector.x = m_big;
						scaleVector.y = m_big;
						GUIUtility.ScaleAroundPivot(scaleVector, center);
					} 
					else if (m_multiple == m_small)
					{
						scaleVector.x = m_small;
						scaleVector.y = m_small;
						GUIUtility.ScaleAroundPivot(scaleVector, center);
					}
				}
				
				if (this.alpha != 1) {
					// Writes into the shared draw color, so `GUI.color` is reset to white
					// afterward.
					UIElement.m_drawColor.a = this.alpha;
					GUI.color = UIElement.m_drawColor;
				}
				
				if (!m_enabled) {
					// A disabled element draws at half its alpha.
					float a = 0.5f * this.alpha;
					Color c = GUI.color;
					c.a = a;			
					GUI.color = c;
				}
				
				if (m_image)
					GUI.DrawTexture(rect, m_image, ScaleMode.StretchToFill, m_alphaBlend);
				
				if (this.alpha != 1 || !m_enabled) {					
					GUI.color = Color.white;
				}
			}
			base.render();
			GUI.matrix = identity;			
		}
	}
	
	public virtual bool isLoaded() {
		return m_loaded;
	}
	
	/// <summary>
	/// Order matters here. `fromCache` is read before `image` is assigned so the atlas lookup
	/// applies, and the default source is recorded first so download errors can fall back to it.
	/// </summary>
	public override void fromJSON(Hashtable p_obj, bool p_isChild)
	{	
		string name = p_obj["name"].ToString();
		if (!RuntimeServices.EqualityOperator(null, p_obj["fromCache"]))
			m_fromCache = bool.Parse(p_obj["fromCache"].ToString());
		if (!RuntimeServices.EqualityOperator(p_obj["localImage"], null))
			image = Localization.getString(((string)(RuntimeServices.Coerce(p_obj["localImage"], typeof(string)))));
		else
		{
			if (!RuntimeServices.EqualityOperator(p_obj["image"], null))
				m_defaultSource = p_obj["image"] as string;
			image = p_obj["image"];
		}			
		// The cache flag is applied only when the value is truthy; it is read later in `update`,
		// so setting it after `image` still takes effect.
		if (RuntimeServices.ToBool(p_obj["cache"]))
			cache = p_obj["cache"];
		if (!RuntimeServices.EqualityOperator(null, p_obj["alphaBlend"]))
			m_alphaBlend = bool.Parse(p_obj["alphaBlend"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_obj["animate"]))
			m_animate = bool.Parse(p_obj["animate"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_obj["alpha"]))
			this.alpha = RuntimeServices.UnboxSingle(p_obj["alpha"]);
		base.fromJSON(p_obj, p_isChild);
	}
	
	public virtual string source {
        get {
            return m_source;
        }
    }
	
	/// <summary>
	/// A callback added after the load finished is not called until a new load resets `m_loaded`.
	/// </summary>
	public virtual void addLoadCallback(ICallable p_callback) {
		m_callbacks.Add(p_callback);
	}
	
	private void notifyLoaded() {
		// Callbacks run only while `m_loaded` is false, then it is set to true, so each load
		// notifies once.
		if (!m_loaded) {
			int count = m_callbacks.Count;
			for (int i = 0; i < count; ++i) {
				ICallable cb = m_callbacks[i];
				cb.Call(new object[] { this });
			}					
			m_loaded = true;
		}
	}
	
	virtual protected void addTextureToResourceList(Texture2D p_texture) {
		m_resourceList[p_texture] = p_texture;					
	}
	
	
	public override void dispose() {
		dispose(false);
	}
	
	/// <summary>
	/// The lists are set to null, so the element cannot be used after disposal. Resource textures
	/// go to `UIContainer.s_unloadResources` only on a deep dispose.
	/// </summary>
	public override void dispose(bool p_deep) 
	{
		base.dispose(p_deep);
		if (p_deep) {
			foreach (Texture2D tex in m_resourceList.Keys) {
				UIContainer.s_unloadResources[tex] = m_resourceList[tex];
			}
		}
		foreach (UnityEngine.Object o in m_disposeList.Keys) {
			GameObject.Destroy(o);
		}
		m_disposeList.Clear();
		m_disposeList = null;
		m_resourceList.Clear();
		m_resourceList = null;			
		m_callbacks.Clear();
		m_callbacks = null;
		if (!RuntimeServices.EqualityOperator(m_www, null))
			m_www.Dispose();
		m_www = null;
		m_image = null;
		m_source = null;		
	}
	
	/// <summary>
	/// Resamples in place to the target size with bilinear sampling. Pixel i reads from (i%w)/w,
	/// floor(i/w)/h; for example, i=5 on a 4x4 target samples (0.25, 0.25).
	/// </summary>
	private static void scaleTexture(Texture2D p_source, int targetWidth, int targetHeight) {
		if (null == p_source) return;		
		int numPixels = targetWidth * targetHeight;
		Color[] pixels = new Color[numPixels];
		float uX = 1.0f/((float)targetWidth);
		float uY = 1.0f/((float)targetHeight);
		float ratioX = uX;
		float ratioY = uY;
		
		for (int i = 0; i < numPixels; ++i) {			
			pixels[i] = p_source.GetPixelBilinear(ratioX * (i%targetWidth), ratioY * Mathf.Floor(i/targetWidth));
		}
		
		p_source.Resize(targetWidth, targetHeight);
		p_source.SetPixels(pixels, 0);
		p_source.Apply();
		pixels = null;
	}
	
	/// <summary>
	/// Returns true when the texture was shrunk. The result is always square at `m_maxTextureSize`,
	/// so the aspect ratio is not kept.
	/// </summary>
	private bool resizeTextureIfNecessary(Texture2D p_texture) {
		if (m_maxTextureSize > 0 && null != p_texture) {			
			if (p_texture.width > m_maxTextureSize || p_texture.height > m_maxTextureSize) {
				scaleTexture(p_texture, m_maxTextureSize, m_maxTextureSize);
				return true;
			}				
		}
		return false;		
	}
}
