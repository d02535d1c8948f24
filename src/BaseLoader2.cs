/// <summary>
/// Asset loading switches set at start-up from the inspector (GameActivator) and the service config.
/// </summary>
public static class BaseLoader2
{
    public static bool IsInternalResource;
    public static bool HasStreamingAsset;
    public static bool EncryptFileName;
    public static bool IsCheckUpdate;
}
