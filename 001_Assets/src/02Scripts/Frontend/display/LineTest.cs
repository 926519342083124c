/*
 * An empty serializable MonoBehaviour whose constructor and Main method do nothing.
 */
using UnityEngine;
using Object=UnityEngine.Object;

[System.Serializable]
public class LineTest : MonoBehaviour
{
   public LineTest ()
   {
   }
 
   public virtual void Main ()
   {
   }
}
