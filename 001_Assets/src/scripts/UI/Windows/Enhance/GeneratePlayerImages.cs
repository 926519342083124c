/*
 * When constructed, generateImages builds a PlayerCard and runs nested loops over level 0–75,
 * image number 1–4 and tier 1–4.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class GeneratePlayerImages : UIContainer {
	private string m_fileName;
	
	public GeneratePlayerImages () : base (true) {
		GeneratePlayerImages t = this;
		t.generateImages();
	}

	private void generateImages() {
		int level;
		int tier;
		int imgNum;
		
		PlayerCard card = new PlayerCard();
		
		for (level = 0; level <= 75; level++) {
			for (imgNum = 1; imgNum <= 4; imgNum++) {
				for (tier = 1; tier <= 4; tier++) {
				}
			}
		}
	}
	
}
