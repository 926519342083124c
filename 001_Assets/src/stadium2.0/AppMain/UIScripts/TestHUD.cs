using UnityEngine;

[System.Serializable]
public class TestHUD : MonoBehaviour {
	public override void Main() {
	}
}
