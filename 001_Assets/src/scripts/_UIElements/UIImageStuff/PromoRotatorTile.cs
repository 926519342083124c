/*
 * A promo tile that loads its layout from UIData/PromoRotatorTile and then applies the caller's
 * JSON. It limits texture size to the screen and shows a countdown label to an expiry date.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PromoRotatorTile : UIImage {
	public PromoRotatorTile ( ) {
		//the assets are too jpeg to have alpha blend.
		alphaBlend = false;
		setMaxTextureSize();
	}
	
	private void setMaxTextureSize() {
		int maxTexSize = 2048;
		int uiscale = UIElement.getScreenRes();
		
		int maxScreen = Mathf.FloorToInt(UIElement.screenHeight());
		
		if(Environment.isLowMemDevice()) {
			maxTexSize = 256;
			this.maxTextureSize = maxTexSize;
		} else {
			//continue the division until we know its less than the screen resolution
			for(;maxTexSize > maxScreen; maxTexSize = maxTexSize >> 1){
				
			}
			this.maxTextureSize = maxTexSize;
		}
		
	}
	
	override public void fromJSON( Hashtable p_obj, bool p_isChild ){
		Hashtable obj = loadFile("UIData/PromoRotatorTile");
		// The defaults are applied first so that the caller's JSON can override them.
		base.fromJSON(obj, false);
		base.fromJSON(p_obj, p_isChild);
		_setupLocal();
	}

	private void _setupLocal( ) {
		m_loader = getView("glint") as UISprite;
		m_label= getView("offerExpirationTime") as UILabel;
	}	
	
    public virtual void addDate ( DateTime p_expire ){
		m_expireDate = p_expire;
    }
	
	override public void update( ) {
		base.update();
		if(null != m_expireDate && m_showLabel) {
			TimeSpan diff = new TimeSpan();
			diff = m_expireDate - System.DateTime.Now;
			// The label text is the time left until expiry, formatted as a ticker, and it is
			// recomputed every update.
			m_label.text = DateConverter.instance().convertToTicker(diff);
		}
		m_label.visible = m_showLabel;
	}
		
	public virtual void isLoading(bool p_value) {
		m_loader.visible = p_value;
	}
	public virtual void showLabel(bool p_show ) {
		m_label.visible = p_show;
		m_showLabel = p_show;
	}	
	private bool 		m_showLabel = false;
    private DateTime 	m_expireDate;
	private UISprite 	m_loader;
	private UILabel 	m_label;
};
