/*
 * Keeps the top-panel experience widget in step with the session's user inventory. It sets level
 * and progress when the view is initialized, then follows the event producer's experience and
 * level events from OnStart until OnStop. If the rotation feature flag is on at start, it hands
 * the view to the stars/experience animator and stops the animator again on stop. A click opens
 * the user inventory on its user info tab.
 */
using System;
using BB.Assets;
using BB.Features.Communication;
using BB.Features.FeatureFlags;
using BB.Features.Inventory;
using BB.Features.Stars;
using BB.Features.TopPanel.Widgets.Experience.Views;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using Core.Utils;

namespace BB.Features.TopPanel.Widgets.Experience
{
    public class ExperienceWidgetController
        : TopPanel.Widgets.Common.WidgetController<IExperienceWidgetView>
    {
        private readonly GameSession _session;
        private readonly IExperienceEventProducer _eventProducer;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IStarsExperienceWidgetAnimator _animator;
        private readonly IExperienceWidgetRotationSettings _widgetRotationSettings;
        /// <summary>
        /// Records that the animator was started, so OnStop stops it only in that case; the flag is
        /// read again at each start and may have changed by the time of stop.
        /// </summary>
        private bool _isRotationShown;

        public ExperienceWidgetController(
            IUiFactory uiFactory, 
            GameSession session,
            IExperienceEventProducer eventProducer,
            IOpenUserInventoryCommand openUserInventoryCommand,
            IStarsExperienceWidgetAnimator animator,
            IExperienceWidgetViewPathResolver pathResolver,
            IExperienceWidgetRotationSettings featuresSettings)
            : base(uiFactory, pathResolver)
        {
            _session = session;
            _eventProducer = eventProducer;
            _openUserInventoryCommand = openUserInventoryCommand;
            _animator = animator;
            _widgetRotationSettings = featuresSettings;
        }

        protected override void InitializeView(IExperienceWidgetView view)
        {
            var userInventory = _session.UserInventory;
            // Reuses the level handler, so the first draw sets level and progress the same way
            // later level events do.
            OnLevelChanged(userInventory.LevelInfo);
        }

        protected override void OnStart()
        {
            base.OnStart();
            _eventProducer.ExperienceChanged += OnExperienceChanged;
            _eventProducer.LevelChanged += OnLevelChanged;

            if (_widgetRotationSettings.IsFeatureActive)
            {
                _animator.Start(View);
                _isRotationShown = true;
            }
        }

        protected override void OnStop()
        {
            if (_isRotationShown)
            {
                _animator.Stop();
            }
            
            _eventProducer.ExperienceChanged -= OnExperienceChanged;
            _eventProducer.LevelChanged -= OnLevelChanged;
            base.OnStop();
        }

        protected override async void OnClicked()
        {
            await _openUserInventoryCommand.ExecuteAsync(this, InventoryTab.UserInfo);
        }

        private void OnLevelChanged(LevelInfoModel current)
        {
            View.Level = current.Level;
            // Progress comes from the inventory rather than from the event argument, so both
            // handlers show the same value.
            View.Progress = _session.UserInventory.LevelProgress;
        }

        private void OnExperienceChanged(long current, long previous)
        {
            View.Progress = _session.UserInventory.LevelProgress;
            // The gain is the difference of the two totals, e.g. 1500 and 1200 give 300 for the
            // add animation; a drop or no change plays no animation but still updates progress.
            var added = current - previous;
            if (added > 0)
            {
                View.Add(added);
            }
        }
    }
}
