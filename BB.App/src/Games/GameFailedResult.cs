/*
 * Failure result with a numeric code and message. SlotsGameController uses -1 and an empty message
 * when no code exists, and only codes above zero lead to an error popup. ToString renders as
 * "Type: #code - message".
 */
using BB.App.Map;
using BB.Controllers;

namespace BB.App.Games
{
    public class GameFailedResult : GameResultBase
    {
        public readonly int Code;
        public readonly string Message;

        public GameFailedResult(int cityId, MapType targetMap, int code, string message, ControllerBase controller) : base(cityId, targetMap, controller)
        {
            Code = code;
            Message = message;
        }

        public override string ToString()
        {
            return $"{GetType()}: #{Code} - {Message}";
        }
    }
}
