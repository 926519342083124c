// GameMain's platform type 2 (PlatformType.LocalMock), and its fallback: no portal; the player signs in
// with the saved account or as the device's guest (BasePlatform).
[System.Serializable]
public class LocalMockPlatform : BasePlatform
{
}
