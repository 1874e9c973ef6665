// Replaces the XLog logging library's remote log-room target interface (written from the game's
// callers): the game sets the session parameters such a target sends along with its entries.
namespace XLog
{
    public interface ILogRoomTarget
    {
        void SetParameter(string name, object value);
    }
}
