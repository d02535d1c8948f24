using Sfs2X.Entities.Data;

/// <summary>
/// A queued extension response: the command and its payload as received.
/// </summary>
public class ResponseData
{
    public string Cmd;
    public SFSObject Data;

    public ResponseData(string cmd, SFSObject data)
    {
        Cmd = cmd;
        Data = data;
    }
}
