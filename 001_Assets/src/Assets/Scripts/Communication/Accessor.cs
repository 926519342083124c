/// <summary>
/// Declares an empty serializable class with no members.
/// </summary>
[System.Serializable]
public class Accessor
{
}
