/// <summary>
/// Uses BasePlatform unchanged: the saved account or a device guest sign-in.
/// </summary>
[System.Serializable]
public class LocalMockPlatform : BasePlatform
{
}
