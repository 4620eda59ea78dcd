/// <summary>
/// Friend-adding tabs; None is zero, so it is the default.
/// </summary>
public enum eFriendAddTabType
{
    None,
    SeachFriend,
    SocialFriend,
}
