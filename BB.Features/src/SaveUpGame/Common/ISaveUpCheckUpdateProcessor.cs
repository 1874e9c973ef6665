/*
 * Declares processing of a MetaEventsDto for save-up games.
 */
using BB.Features.Communication.User.Dto;

namespace BB.Features.SaveUpGame.Common
{
    public interface ISaveUpCheckUpdateProcessor
    {
        void Process(MetaEventsDto metaEvents);
    }
}
