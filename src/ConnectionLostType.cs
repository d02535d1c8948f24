/// <summary>
/// The stages at which a connection can be lost, from connecting to a dropped server.
/// </summary>
public enum ConnectionLostType
{
    ConnectFail,
    LoginError,
    JoinRoomError,
    DisconnectServer
}
