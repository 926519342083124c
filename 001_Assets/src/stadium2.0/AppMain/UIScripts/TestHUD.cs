/*
 * Empty MonoBehaviour whose Main method does nothing.
 */
using UnityEngine;

[System.Serializable]
public class TestHUD : MonoBehaviour {
	public virtual void Main() {
	}
}
