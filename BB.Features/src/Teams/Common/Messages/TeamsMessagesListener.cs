/*
 * Registers the Teams feature with the messaging layer. It reports the feature id and whether the
 * feature is active, reading the settings on every access. Subscribe starts recording historical
 * messages for four topics, each recorded with its own DTO type.
 */
using System;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.IxtalorMessaging;
using BB.Utils;

namespace BB.Features.Teams.Common.Messages
{
    public class TeamsMessagesListener : IFeatureMessagesListener
    {
        private readonly IIxtalorMessagingHistoricalMessagesAggregator _messagesAggregator;
        private readonly ITeamsSettings _teamsSettings;

        public string FeatureId => "Teams";
        public bool IsFeatureActive => _teamsSettings.IsFeatureActive;
        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check; nothing in this
        /// class raises it.
        /// </summary>
        public event Action<string> FeatureFlagChanged = delegate(string s) { };

        public TeamsMessagesListener(ITeamsSettings teamsSettings, IIxtalorMessagingHistoricalMessagesAggregator messagesAggregator)
        {
            _teamsSettings = teamsSettings;
            _messagesAggregator = messagesAggregator;
        }

        /// <summary>
        /// Callers must keep the returned handle and dispose it to end all four recordings.
        /// </summary>
        public IDisposable Subscribe()
        {
            // Each appended recording is combined into the handle that is then returned.
            var disposable = Core.Utils.Disposable.NullDisposable;
            disposable = disposable.Append(_messagesAggregator.StartRecordingMessages<TeamsEventDto>("clans-service.joinPrivateClan"));
            disposable = disposable.Append(_messagesAggregator.StartRecordingMessages<TeamsSharedGoalNotificationDto>("clan.chests.eligible"));
            disposable = disposable.Append(_messagesAggregator.StartRecordingMessages<TeamsNextMilestoneNotificationDto>("clan.chests.user-reached-milestone"));
            disposable = disposable.Append(_messagesAggregator.StartRecordingMessages<TeamsRewardIsReadyNotificationDto>("bonus.created"));
            return disposable;
        }
    }
}
