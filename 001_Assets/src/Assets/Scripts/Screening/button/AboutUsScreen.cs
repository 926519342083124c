/*
 * Builds a screen from the UIData/AboutUsScreen layout, dims its BGColor image to 0.3 alpha, and
 * makes a click on screenBG dispose the screen.
 */
using UnityEngine;
[System.Serializable]
public class AboutUsScreen : UIContainer{
	private _GameManager m_game;	
	public AboutUsScreen(_GameManager p_game):base(true)
	{
		m_game = p_game;
		parseFile("UIData/AboutUsScreen");
		name = "aboutUsScreen";
		setupLocal();
	}
	void setupLocal ()
	{
		
		UIButton btnBack = getView ("screenBG") as UIButton;
		UIImage bg =getView("BGColor") as UIImage;
		bg.alpha =0.3f;
		btnBack.addClickCallback(new ActionCallback(dispose));
	}
	
	

}
