/*
 * Declares one tooltip row of the pass inventory widget: it sets a time left and a count, switches
 * to an expired state, and starts or stops a countdown.
 */
using System;
using BB.Assets;
using BB.Features.CollectionPass.Common;

namespace BB.Features.CollectionPass.InventoryWidget.Views
{
    public interface ICollectionPassInventoryTooltipItemView : IContentView
    {
        void SetTime(TimeSpan timeLeft);
        
        void SetCount(int count);

        void SetExpiredState();
        void StartCountdownTimer(TimeSpan timeLeft);
        void StopCountdown();
    }
}
