/*
 * Internal request payload that pairs an id with an integer impression value.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpSendImpressionRequest
    {
        public int id;
        public int impression;
    }
}
