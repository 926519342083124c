/// <summary>
/// Holds a list of 2D way points and a cursor to the current one, for following a route point by
/// point. copy and createRandomPath fill the list and set the cursor to the first point.
/// setNextWayPoint advances the cursor, wrapping to the start when loop is set, and isComplete
/// reports when a non-looping path is on its last point.
/// </summary>
[System.Serializable]
public class Path {
    private bool m_loop;
    private UnityScript.Lang.Array m_wayPoints;
    private int m_curIndex;
    private Vector2D m_curWayPoint;
    public Path() {
        m_loop = false;
        m_curIndex = 0;
        m_wayPoints = new UnityScript.Lang.Array();
    }
    /// <summary>
    /// Null input leaves the path unchanged; each point goes through copy into a new Vector2D, and
    /// the loop flag is not copied.
    /// </summary>
    public virtual void copy(Path p_path) {
        if (p_path == null) return;
        m_wayPoints.length = 0;
        m_curIndex = 0;
        m_curWayPoint = null;
        foreach (object wayPoint in p_path.m_wayPoints) {
            Vector2D copiedWayPoint = new Vector2D();
            copiedWayPoint.copy(wayPoint as Vector2D);
            m_wayPoints.push(copiedWayPoint);
        }
        if (m_wayPoints.length > 0) m_curWayPoint = m_wayPoints[0] as Vector2D;
    }
    public virtual bool loop {
        get => m_loop;
        set => m_loop = value;
    }
    public virtual bool isComplete() {
        // True on the last index or beyond; an empty path counts as complete because length - 1 is
        // -1.
        return !m_loop && !(m_curIndex < m_wayPoints.length - 1);
    }
    public virtual Vector2D currentWayPoint {
        get => m_curWayPoint;
    }
    /// <summary>
    /// Stores the reference and leaves the cursor and current way point unchanged.
    /// </summary>
    public virtual void addWayPoint(Vector2D p_wayPoint) => m_wayPoints.push(p_wayPoint);
    /// <summary>
    /// Empties the list only; m_curIndex and the current way point keep their values.
    /// </summary>
    public virtual void clear() => m_wayPoints.length = 0;
    public virtual void setNextWayPoint() {
        m_curIndex++;
        // Past the end without loop, the index keeps growing and the current way point stays on
        // the last one.
        if (m_curIndex < m_wayPoints.length) m_curWayPoint = m_wayPoints[m_curIndex] as Vector2D; else if (m_loop) {
            m_curIndex = 0;
            m_curWayPoint = m_wayPoints[m_curIndex] as Vector2D;
        }
    }
    public virtual UnityScript.Lang.Array createRandomPath(int p_numWayPoints, double p_minX, double p_minY, double p_maxX, double p_maxY) {
        m_wayPoints = new UnityScript.Lang.Array();
        double centerX = (p_maxX + p_minX) * 0.5f;
        double centerY = (p_maxY + p_minY) * 0.5f;
        double radius;
        // The radius is the smaller of the two center coordinates. Each point sits 20 to 100
        // percent of it from the center, at angle i times 2π / p_numWayPoints, e.g. a step of
        // about 1.571 for 4 points.
        if (!(centerX >= centerY)) radius = centerX; else radius = centerY;
        double angleStep = 6.2831855f / p_numWayPoints;
        for (int i = 0; i < p_numWayPoints; i++) {
            double distance = radius * 0.2f + UnityEngine.Random.value * (radius * 0.8f);
            Vector2D wayPoint = new Vector2D((float)distance, 0f);
            wayPoint.rotate((float)(i * angleStep));
            wayPoint.x = (float)(wayPoint.x + centerX);
            wayPoint.y = (float)(wayPoint.y + centerY);
            m_wayPoints.push(wayPoint);
        }
        m_curIndex = 0;
        m_curWayPoint = m_wayPoints[0] as Vector2D;
        return m_wayPoints;
    }
}
