/*
 * Forwards bonus.created messages to every feature bonus processor that declares itself suitable,
 * but only while the bonus service flag is enabled. The subscription is made in the constructor
 * and lasts until Dispose.
 */
using BB.Features.Bonuses.Dto;
using BB.Features.Bonuses.Processing;
using BB.Features.Composition.Infra;
using BB.Utils;
using System;
using System.Linq;

namespace BB.Features.Bonuses.Messaging
{
    public sealed class BonusProcessor : IDisposable, IAuthScopeInitializer
    {
        private const string MessageType = "bonus.created";
        private readonly IDisposable _bonusSubscription;

        private readonly IFeatureBonusProcessor[] _featureBonusProcessors;
        private readonly IBonusServiceSettings _bonusServiceSettings;

        public BonusProcessor(
            IFeatureBonusProcessor[] featureBonusProcessors,
            BB.IxtalorMessaging.IIxtalorMessagingListener ixtalorMessagingListener,
            IBonusServiceSettings bonusServiceSettings)
        {
            _featureBonusProcessors = featureBonusProcessors;
            _bonusServiceSettings = bonusServiceSettings;
            _bonusSubscription = ixtalorMessagingListener.Subscribe<BonusMessagingDto>(MessageType, ProcessBonuses);
        }

        public void Dispose()
        {
            _bonusSubscription.Dispose();
        }

        private void ProcessBonuses(BonusMessagingDto bonus)
        {
            // The flag is checked per message, so switching it off drops later messages without
            // unsubscribing.
            if (!_bonusServiceSettings.IsEnabled)
            {
                return;
            }

            // Several processors may handle one message; if none is suitable, the message is
            // ignored.
            _featureBonusProcessors.Where(p => p.IsSuitable(bonus)).ForEach(p => p.Process(bonus));
        }
    }
}
