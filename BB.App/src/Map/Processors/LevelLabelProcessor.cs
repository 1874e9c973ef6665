/*
 * Shows a level label on a city only while it is locked, which is the reverse of the achievements
 * processors. Locking attaches a label from the content factory if none exists and writes the
 * unlock level. Unlocking strips the label and returns it to the factory. UpdateValue has nothing
 * to do.
 */
using BB.App.Map.Assets;
using BB.App.Map.Processors.Models;
using BB.App.Map.Views.Labels;
using BB.Features.Models.Collections;
using BB.Utils;
using Monosyne.Dev;

namespace BB.App.Map.Processors
{
    public class LevelLabelProcessor : IMapCityLabelProcessor
    {
        private readonly IMapContentFactory _contentFactory;

        public LevelLabelProcessor(IMapContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        /// <summary>
        /// Removal happens on unlock: the level label belongs to the locked state only.
        /// </summary>
        public void ProcessUnlock(MapCityProcessorUnlockParams parameters)
        {
            var levelView = parameters.Labels?.GetFirstOrDefault<ILevelView>();
            if (levelView != null)
            {
                Log.Debug("Level view found. Stripping...");
                parameters.SectionView.StripLabel(levelView, parameters.CityId);
                _contentFactory.ReturnLabel(levelView);
            }
        }

        /// <summary>
        /// Attaching only when missing avoids duplicate level labels across repeated lock calls.
        /// </summary>
        public void ProcessLock(MapCityProcessorLockParams parameters)
        {
            var levelView = parameters.Labels?.GetFirstOrDefault<ILevelView>();
            if (levelView == null)
            {
                Log.Debug("Level view not found. Attaching...");
                levelView = _contentFactory.TakeLevelLabel();
                parameters.SectionView.AttachLabel(parameters.CityId, levelView);
            }

            // Written on every lock call, also for a label that was already attached, so a changed
            // unlock level reaches an existing label.
            levelView.UnlocksAt = parameters.UnlockLevel;
        }

        public void UpdateValue(MapCityProcessorUpdateParams parameters)
        {
        }
    }
}
