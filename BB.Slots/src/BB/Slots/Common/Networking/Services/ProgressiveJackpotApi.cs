/*
 * Takes progressive jackpot messages from the messaging service, parses their JSON bodies and
 * raises them as events. SubscribeOnMessages gets the messenger through the factory and registers
 * one handler on each of two named channels, and UnsubscribeFromMessages releases both together.
 * Each handler checks the payload and its body, reporting codes 654 or 655 when either is missing.
 * It then deserializes the body and raises its event. Any exception in that path, including one
 * thrown by a listener, is reported as code 656. Dispose unsubscribes only after a subscribe has
 * set the messenger.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BB.Messaging;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Common.Networking.Payloads;
using BB.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Newtonsoft.Json;
using NotNull = JetBrains.Annotations.NotNullAttribute;

namespace BB.Slots.Common.Networking.Services
{
    public class ProgressiveJackpotApi : IProgressiveJackpotApi
    {
        private readonly ISlotErrorHandler _slotErrorHandler;
        [NotNull]
        private readonly Func<IMessagingService> _messagingServiceFactory;

        private IMessenger _messenger;
        private CompositeDisposable _subscriptions;

        /// <summary>
        /// Both events start with an empty handler, so raising them needs no null check even when
        /// nothing is listening.
        /// </summary>
        public event Action<ProgressiveJackpotNotifyDataModel> NotificationReceived = a => { };
        public event Action<ProgressiveJackpotUpdateDataModel> UpdateReceived = a => { };

        public ProgressiveJackpotApi([NotNull] Func<IMessagingService> messagingServiceFactory, ISlotErrorHandler slotErrorHandler)
        {
            _messagingServiceFactory = messagingServiceFactory;
            _slotErrorHandler = slotErrorHandler;
        }
        
        public void SubscribeOnMessages()
        {
            // The factory is called at subscribe time, not in the constructor, so the messenger
            // comes from whatever service the factory returns at that point.
            _messenger = _messagingServiceFactory().Messenger;

            // Both subscriptions sit in one composite so a single dispose releases them together.
            _subscriptions = new CompositeDisposable
            {
                _messenger.Subscribe<ProgressiveJackpotNotifyPayload>(HandleJackpotNotification, "JACKPOT_NOTIFICATION"),
                _messenger.Subscribe<ProgressiveJackpotUpdatePayload>(HandleJackpotUpdate, "JACKPOT_UPDATES")
            };
        }

        public void UnsubscribeFromMessages()
        {
            _subscriptions.DisposeIfNotNull();
        }

        private void HandleJackpotNotification([NotNull] Message<ProgressiveJackpotNotifyPayload> message)
        {
            try
            {
                if (message.Payload == null)
                {
                    _slotErrorHandler.HandleError(654, "Jackpot notification has no params.");
                    return;
                }

                if (string.IsNullOrEmpty(message.Payload.body))
                {
                    _slotErrorHandler.HandleError(655, "Jackpot notification has no response body.");
                    return;
                }

                // A malformed body makes Json.NET throw, which lands in the catch below as code
                // 656.
                var result = JsonConvert.DeserializeObject<ProgressiveJackpotNotifyDataModel>(message.Payload.body);

                NotificationReceived(result);
            }
            catch (Exception e)
            {
                ProcessError(e.Message, e);
            }
        }

        private void HandleJackpotUpdate([NotNull] Message<ProgressiveJackpotUpdatePayload> message)
        {
            try
            {
                if (message.Payload == null)
                {
                    _slotErrorHandler.HandleError(654, "Jackpot update has no params.");
                    return;
                }

                if (string.IsNullOrEmpty(message.Payload.body))
                {
                    _slotErrorHandler.HandleError(655, "Jackpot update has no response body.");
                    return;
                }

                var result = JsonConvert.DeserializeObject<ProgressiveJackpotUpdateDataModel>(message.Payload.body);

                UpdateReceived(result);
            }
            catch (Exception e)
            {
                ProcessError(e.Message, e);
            }
        }

        /// <summary>
        /// Every caught exception is reported under the same code, 656, with only its message text.
        /// </summary>
        private void ProcessError(string msg, Exception ex)
        {
            _slotErrorHandler.HandleError(656, msg);
        }

        public void Dispose()
        {
            // Clearing the messenger after unsubscribing makes a second Dispose do nothing.
            if (_messenger != null)
            {
                UnsubscribeFromMessages();
                _messenger = null;
            }
        }
    }
}
