/// <summary>
/// Pairs a 2D position with a time; the location setter calls copy on the record's own vector
/// instead of replacing it, and release nulls that vector.
/// </summary>
[System.Serializable]
public class LocationRecord {
    private Vector2D m_location;
    private double m_time;
    public LocationRecord() {
        m_location = new Vector2D();
        m_time = 0;
    }
    public virtual void release() => m_location = null;
    public virtual Vector2D location {
        get => m_location;
        set => m_location.copy(value);
    }
    public virtual double time {
        get => m_time;
        set => m_time = value;
    }
}
