/*
 * Displays a lock label on a city while it is locked. Locking attaches a label from the content
 * factory, reset to its default, when none is present. Unlocking strips the label and returns it
 * to the factory. UpdateValue writes nothing, so the label's content never changes between lock
 * and unlock.
 */
using BB.App.Map.Assets;
using BB.App.Map.Processors.Models;
using BB.App.Map.Views.Labels;
using BB.Utils;
using Monosyne.Dev;

namespace BB.App.Map.Processors
{
    public class LockLabelProcessor : IMapCityLabelProcessor
    {
        private readonly IMapContentFactory _contentFactory;

        public LockLabelProcessor(IMapContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        public void ProcessUnlock(MapCityProcessorUnlockParams parameters)
        {
            var lockView = parameters.Labels?.GetFirstOrDefault<ILockView>();
            if (lockView != null)
            {
                Log.Debug("Lock view found. Stripping...");
                parameters.SectionView.StripLabel(lockView, parameters.CityId);
                _contentFactory.ReturnLabel(lockView);
            }
        }

        /// <summary>
        /// SetDefault is applied only to a newly taken label, before it is attached. A lock label
        /// that is already attached is left as it is.
        /// </summary>
        public void ProcessLock(MapCityProcessorLockParams parameters)
        {
            var lockView = parameters.Labels?.GetFirstOrDefault<ILockView>();
            if (lockView == null)
            {
                Log.Debug("Lock view not found. Attaching...");
                lockView = _contentFactory.TakeLockLabel();
                lockView.SetDefault();
                parameters.SectionView.AttachLabel(parameters.CityId, lockView);
            }
        }

        public void UpdateValue(MapCityProcessorUpdateParams parameters)
        {
        }
    }
}
