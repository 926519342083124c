// An element of PriorityQueue: the queue orders its elements by priority (AnimationCommand, GameMessage).
[System.Serializable]
public class IPriorityQueueElement {
    public int priority;
}
