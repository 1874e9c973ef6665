/*
 * Tracks whether a level change has happened that nothing has handled yet. A LevelChanged event
 * from the experience producer sets a flag; callers read it with IsUnhandledLevelChangeOccured and
 * clear it with OnLevelChangeHandled. Dispose removes the event subscription.
 */
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using System;

namespace BB.Features.LevelUp
{
    public class LevelUpService : ILevelUpService, IDisposable
    {
        private readonly IExperienceEventProducer _experienceEventProducer;

        /// <summary>
        /// Several level changes before OnLevelChangeHandled collapse into a single true value; the
        /// event's LevelInfoModel argument is not stored.
        /// </summary>
        private bool _unhandledLevelChangeOccured;

        public LevelUpService(
            IExperienceEventProducer experienceEventProducer
        )
        {
            _experienceEventProducer = experienceEventProducer;
            _experienceEventProducer.LevelChanged += OnLevelInfoModelChanged;
        }

        public bool IsUnhandledLevelChangeOccured()
        {
            return _unhandledLevelChangeOccured;
        }

        public void OnLevelChangeHandled()
        {
            _unhandledLevelChangeOccured = false;
        }

        private void OnLevelInfoModelChanged(LevelInfoModel obj)
        {
            _unhandledLevelChangeOccured = true;
        }

        public void Dispose()
        {
            _experienceEventProducer.LevelChanged -= OnLevelInfoModelChanged;
        }
    }
}
