/*
 * Forwards the meta events of a check-updates response to every injected save-up processor, in
 * array order. It does nothing when the response carries no meta events.
 */
using BB.Features.Communication.User.Dto;
using BB.Features.Communication.User.Model;
using BB.Utils;

namespace BB.Features.SaveUpGame.Common
{
    public class SaveUpCheckUpdateProcessor : BB.Features.Communication.ICheckUpdatesResponseProcessor
    {
        private readonly ISaveUpCheckUpdateProcessor[] _saveUpCheckUpdateProcessors;

        public SaveUpCheckUpdateProcessor(ISaveUpCheckUpdateProcessor[] saveUpCheckUpdateProcessors)
        {
            _saveUpCheckUpdateProcessors = saveUpCheckUpdateProcessors;
        }

        public void Process(CheckUpdatesResponse response)
        {
            var events = response.metaEvents;

            // A null metaEvents list skips all processors, so they are never handed null.
            if (events != null)
            {
                _saveUpCheckUpdateProcessors.ForEach(p => p.Process(events));
            }
        }
    }
}
