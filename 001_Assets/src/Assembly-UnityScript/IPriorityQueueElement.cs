/// <summary>
/// Base class giving queued items the integer priority a queue orders them by.
/// </summary>
[System.Serializable]
public class IPriorityQueueElement {
    public int priority;
}
