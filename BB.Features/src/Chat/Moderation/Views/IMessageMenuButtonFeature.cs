namespace BB.Features.Chat.Moderation.Views
{
    /// <summary>
    /// A part of the message menu button, found by its type.
    /// </summary>
    public interface IMessageMenuButtonFeature
    {
    }
}
