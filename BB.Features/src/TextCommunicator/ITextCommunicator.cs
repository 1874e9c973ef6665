/*
 * Sends a message made of a title, subject and text through SendOthers.
 */
namespace BB.Features.TextCommunicator
{
    public interface ITextCommunicator
    {
        void SendOthers(string title, string subject, string text);
    }
}
