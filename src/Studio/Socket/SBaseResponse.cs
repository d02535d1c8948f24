namespace Studio.Socket
{
    /// <summary>
    /// A socket response as BCBaseService relays it to OnExtensionResponseAction.
    /// </summary>
    public class SBaseResponse
    {
        public short Command;
    }
}
