/// <summary>
/// A queued extension request: the command and its flat key/value list [k1, v1, k2, v2...].
/// </summary>
public class RequestData
{
    public string Cmd;
    public object[] RequestParam;

    public RequestData(string cmd, object[] requestParam)
    {
        Cmd = cmd;
        RequestParam = requestParam;
    }
}
