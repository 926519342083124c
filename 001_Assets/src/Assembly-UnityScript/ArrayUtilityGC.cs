/// <summary>
/// Finds an element's first index in any IList using object.Equals, or returns -1 when absent.
/// </summary>
[System.Serializable]
public class ArrayUtilityGC {
    public static int indexOf(System.Collections.IList p_list, object p_element) {
        int count = p_list.Count;
        for (int i = 0; i < count; i++) {
            if (object.Equals(p_list[i], p_element)) return i;
        }
        return -1;
    }
}
