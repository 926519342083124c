/// <summary>
/// Keeps IPriorityQueueElement items in a binary heap stored in a List, ordered by each element's
/// int priority. enqueue sifts a new element up toward the root, dequeue moves the last element to
/// the root and calls heapify to sift it down, and front peeks at the root. m_size and the list's
/// Count are kept equal through adjustSize after every change.
/// </summary>
[System.Serializable]
public class PriorityQueue {
    /// <summary>
    /// Has no initializer, so it is 0; ASCENDING is 1.
    /// </summary>
    [System.NonSerialized]
    public static int PRIORITY_QUEUE_ORDER_DESCENDING;
    private System.Collections.Generic.List<IPriorityQueueElement> m_array;
    private int m_size;
    private int m_priorityCompareFunction;
    public PriorityQueue(int p_order) {
        m_size = 0;
        m_array = new System.Collections.Generic.List<IPriorityQueueElement>();
        // Any order value other than 0 selects ascending.
        if (p_order == PRIORITY_QUEUE_ORDER_DESCENDING) m_priorityCompareFunction = PRIORITY_QUEUE_ORDER_DESCENDING; else m_priorityCompareFunction = PRIORITY_QUEUE_ORDER_ASCENDING;
    }
    public PriorityQueue() {
        m_size = 0;
        m_array = new System.Collections.Generic.List<IPriorityQueueElement>();
        m_priorityCompareFunction = PRIORITY_QUEUE_ORDER_DESCENDING;
    }
    [System.NonSerialized]
    public static int PRIORITY_QUEUE_ORDER_ASCENDING = 1;
    public virtual int size() => m_size;
    public virtual void enqueue(IPriorityQueueElement p_elem) {
        int index = m_size;
        int parentIndex = 0;
        m_size++;
        adjustSize(m_array, m_size);
        if (index > 0) parentIndex = parent(index);
        // Walks up while the parent ranks below the new element, shifting parents down into the
        // gap. Example, descending: enqueue 3, then 5; 5 starts at index 1, compare(3, 5) is -1,
        // so 3 moves to index 1 and 5 lands at the root.
        while (index > 0 && compare(m_array[parentIndex].priority, p_elem.priority) < 0) {
            m_array[index] = m_array[parentIndex];
            index = parentIndex;
            if (index > 0) parentIndex = parent(index);
        }
        m_array[index] = p_elem;
    }
    public virtual IPriorityQueueElement front() => m_size >= 1 ? m_array[0] : null;
    public virtual object dequeue() {
        // An empty queue returns null without touching the list.
        if (m_size < 1) return null;
        IPriorityQueueElement first = m_array[0];
        m_array[0] = m_array[m_size - 1];
        m_size--;
        adjustSize(m_array, m_size);
        heapify(0);
        return first;
    }
    public virtual void clear() {
        m_size = 0;
        adjustSize(m_array, 0);
    }
    /// <summary>
    /// Picks whichever of the node and its two children ranks highest under compare, swaps it up,
    /// and recurses into that child until no child ranks higher.
    /// </summary>
    private void heapify(int p_index) {
        int leftIndex = left(p_index);
        int rightIndex = right(p_index);
        int topIndex;
        if (leftIndex < size() && compare(m_array[leftIndex].priority, m_array[p_index].priority) > 0) topIndex = leftIndex; else topIndex = p_index;
        if (rightIndex < size() && compare(m_array[rightIndex].priority, m_array[topIndex].priority) > 0) topIndex = rightIndex;
        if (topIndex != p_index) {
            IPriorityQueueElement swap = m_array[p_index];
            m_array[p_index] = m_array[topIndex];
            m_array[topIndex] = swap;
            heapify(topIndex);
        }
    }
    private int compare(int p_key1, int p_key2) {
        return m_priorityCompareFunction != PRIORITY_QUEUE_ORDER_DESCENDING ? compareAscending(p_key1, p_key2) : compareDescending(p_key1, p_key2);
    }
    /// <summary>
    /// Both return 1 when the first key should rank higher: ascending ranks the smaller key higher,
    /// descending the larger; equal keys give 0.
    /// </summary>
    private int compareAscending(int p_key1, int p_key2) => p_key1 <= p_key2 ? p_key1 >= p_key2 ? 0 : 1 : -1;
    private int compareDescending(int p_key1, int p_key2) => p_key1 >= p_key2 ? p_key1 <= p_key2 ? 0 : 1 : -1;
    /// <summary>
    /// Pads the list with nulls or cuts from its tail so that Count equals p_desiredSize.
    /// </summary>
    public virtual void adjustSize(System.Collections.Generic.List<IPriorityQueueElement> p_list, int p_desiredSize) {
        int count = p_list.Count;
        int difference = count - p_desiredSize;
        if (difference < 0) {
            difference *= -1;
            for (int i = 0; i < difference; i++) p_list.Add(null);
        } else if (difference > 0) p_list.RemoveRange(count - difference, difference);
    }
    /// <summary>
    /// Index arithmetic uses shifts: parent is index / 2, children are index * 2 and index * 2 + 1.
    /// </summary>
    private int parent(int p_index) => p_index >> 1;
    private int left(int p_index) => p_index << 1;
    private int right(int p_index) => (p_index << 1) + 1;
}
