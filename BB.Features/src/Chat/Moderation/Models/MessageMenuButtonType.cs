namespace BB.Features.Chat.Moderation.Models
{
    /// <summary>
    /// Buttons that the message menu can show.
    /// </summary>
    public enum MessageMenuButtonType
    {
        AddFriend,
        AcceptFriendship,
        Inventory,
        Block,
        Report,
        ViewMuteList,
        Mute,
        Admin,
        UserId
    }
}
