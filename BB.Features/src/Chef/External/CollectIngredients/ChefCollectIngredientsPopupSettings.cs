/*
 * Auto-close timing for collect-ingredients popups, available only through the two presets because
 * the constructor is private.
 */
using System;

namespace BB.Features.Chef.External.CollectIngredients
{
    public class ChefCollectIngredientsPopupSettings
    {
        public const int MaxIngredientsPerPopup = 23;
        public readonly TimeSpan AutoCloseInterval;
        public readonly bool NeedAutoClose;

        private ChefCollectIngredientsPopupSettings(TimeSpan autoCloseInterval)
        {
            AutoCloseInterval = autoCloseInterval;
            // Any positive interval turns auto-close on, so Default (zero) leaves it off and
            // RoundSummary (3 seconds) turns it on.
            NeedAutoClose = autoCloseInterval > TimeSpan.Zero;
        }

        public static readonly ChefCollectIngredientsPopupSettings Default =
            new ChefCollectIngredientsPopupSettings(TimeSpan.Zero);

        public static readonly ChefCollectIngredientsPopupSettings RoundSummary =
            new ChefCollectIngredientsPopupSettings(TimeSpan.FromSeconds(3.0));
    }
}
