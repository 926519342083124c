using UnityEngine;
using System;

// One outline stroke of a label ("outStroke" in the layout files): its color and weight.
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
