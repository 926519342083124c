/*
 * Orders integer indices by the float stored at each index in the held distance array, for
 * non-generic sorts.
 */
using System.Collections;

[System.Serializable]
public class DistanceSorter : IComparer {
    float[] m_distances;

    public DistanceSorter(float[] p_distances) => m_distances = p_distances;

    public virtual int Compare(object a, object b) {
        int p1 = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(a);
        int p2 = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(b);
        // Ascending order, so a smaller distance comes first, and NaN distances sort before all
        // others.
        return m_distances[p1].CompareTo(m_distances[p2]);
    }
}
