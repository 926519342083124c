/*
 * Shakes the object it is attached to for 0.2 seconds along a random direction, then removes
 * itself. Start picks one offset of up to 30 units, and Update moves out by it and back, then the
 * opposite way and back. The component's own destruction triggers OnDestroy, which puts the object
 * at the world origin.
 */
using System;
using UnityEngine;

[Serializable]
public class DunkShock : MonoBehaviour
{
    public DunkShock() {
        shift = 30;
        totalTime = 0.2f;
    }
    
    float shift;

    float totalTime;
    float timer;
    Vector3 vec;
    
    float timePiece;
    public virtual void Start () {
        vec = UnityEngine.Random.insideUnitSphere*(shift);
        // With totalTime 0.2 each of the four phases lasts 0.05 s; summing deltaTime/timePiece
        // over a phase gives about 1, so each phase moves by roughly one whole vec.
        timePiece = totalTime/4;
    }
    
    public virtual void Update () {
        timer += Time.deltaTime;
        
        if(timer < timePiece)
        {
            transform.position = transform.position + (vec*Time.deltaTime)/timePiece;
        }
        else if(timer < timePiece*2)
        {
            transform.position = transform.position + (-vec*Time.deltaTime)/timePiece;
        }
        else if(timer < timePiece*3)
        {
            transform.position = transform.position + (-vec*Time.deltaTime)/timePiece;
        }
        else if(timer < timePiece*4)
        {
            transform.position = transform.position + (vec*Time.deltaTime)/timePiece;
        }
        else
        {
            // Once all four phases have passed, the component destroys itself immediately, which
            // runs OnDestroy.
            DunkShock thisScript = (DunkShock)GetComponent(typeof(DunkShock));
            if(thisScript!=null)
            {
                DestroyImmediate(thisScript);
                thisScript=null;    
            }                 
        }
    }
    
    public virtual void OnDestroy () {
        // This is the world origin, not the position the object had before the shake.
        transform.position = Vector3.zero;
    }
}
