/// <summary>
/// Friend actions numbered 0 to 6, from SendRequest to UnFriend.
/// </summary>
public enum EnumFriendAction
{
    SendRequest,
    AcceptRequest,
    DenyRequest,
    SendGift,
    ReceiveGift,
    Chat,
    UnFriend
}
