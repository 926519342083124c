/*
 * Queues every constructed chunk in a static load list and works through it in time-sliced
 * batches. loading loads each chunk and moves it to the unload list, and unloading drains that
 * list. s_tracking points at the list being processed, so progress and completed read its live
 * length against the count taken when tracking began.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class Chunk3D {
    private Root3D m_root3D;
    //***
    // STATIC
    //***
    [System.NonSerialized]
    private static Array s_chunks = new Array();
        [System.NonSerialized]
    private static Array s_unchunks = new Array();

    [System.NonSerialized]
    private static Array s_tracking;
        [System.NonSerialized]
    private static int s_total;
    
    //------------
    // CONSTRUCTOR
    //------------
    public Chunk3D( Root3D p_root3D ) {
        m_root3D = p_root3D;
        s_chunks.push(this);
    }
    //--------------------
    // EXTERNAL - CHUNK
    //--------------------
    public virtual void load() {}
    //***
    public virtual void unload() {
        // Ball3D calls this after its own cleanup, which still reads root3D.
        m_root3D = null;
    }
    //----------
    // INTERNAL
    //----------
    protected virtual Root3D root3D {
        get {
            return m_root3D;
        }
    }
    //---------
    // STATIC
    //---------
    //***
    public static void loadAll() {
        s_tracking = s_chunks;
        s_total = s_tracking.length;
        // Each loading call spends about 20 ms; the loop repeats until the load list is empty.
        while (!completed())
            loading();
    }
    //***
    public static void unloadAll() {
        s_tracking = s_unchunks;
        s_total = s_tracking.length;
        while (!completed())
            unloading();
    }
    //***
    public static void go() {
        // If both lists are empty, s_tracking keeps its previous reference.
        if (s_chunks.length > 0)
            s_tracking = s_chunks;
        else if (s_unchunks.length > 0)
            s_tracking = s_unchunks;

        s_total = s_tracking.length;
    }
    //***
    public static void loading() {
        DateTime    start   = DateTime.Now;
        TimeSpan    span    = DateTime.Now - start;

        // The budget checks the Milliseconds component of the elapsed span; at least one chunk is
        // handled whenever the list is non-empty, since the span starts near zero.
        while (span.Milliseconds < 20 ) {
            if (s_chunks.length > 0) {
                Chunk3D part = s_chunks.shift() as Chunk3D;
                part.load();
                s_unchunks.push(part);
            } else 
                break;

            span = DateTime.Now - start;
        }
    }
    //***
    public static void unloading() {
        DateTime    start   = DateTime.Now;
        TimeSpan    span    = DateTime.Now - start;

        while (span.Milliseconds < 20 ) {
            if (s_unchunks.length > 0) {
                Chunk3D part = s_unchunks.shift() as Chunk3D;
                part.unload();
            }
            else
                break;

            span = DateTime.Now - start;
        }
    }
    //***
    public static float progress() {
        if (completed())
            return 1;

        // With 10 chunks when tracking began and 4 still queued, progress is 1 − 4/10 = 0.6.
        return 1 - s_tracking.length*1f/s_total;
    }
    //***
    public static bool completed() {
        return 0 == s_tracking.length;
    }
}
