/*
 * Holds a colour and a weight that together describe a stroke.
 */
using UnityEngine;
using System;

[Serializable]
public class StrokeInfo
{
    public Color color;
    public float weight;

    public StrokeInfo( Color p_color, float p_weight )
    {
        color = p_color;
        weight = p_weight;
    }
}
