/*
 * Empty MonoBehaviour whose Main method does nothing.
 */
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// DropTest.
/// </summary>
[System.Serializable]
public class DropTest : UnityEngine.MonoBehaviour
{
	// Constructor
	public DropTest ()
	{
	}

	public virtual void Main ()
	{
	}
}
