/*
 * Defines a pre-round modes widget that extends the boost timer and content view contracts and
 * raises BuyButtonClicked. It sets a mode by index with a locked flag, or animates from an old
 * index to a new one, and shows or hides a teaser with an optional tooltip.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using ContentSystem.Scenes;
using System;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget.Views
{
    internal interface IThanksgivingPreRoundModesWidgetView : IBoostTimerView, IContentView
    {
        event Action BuyButtonClicked;

        void SetMode(int modeIndex, bool locked);

        void SetModeWithTransitionAnimation(int oldModeIndex, int newModeIndex);

        void ShowTeaser(bool withTooltip);

        void HideTeaser();

        /// <summary>
        /// Returns the teaser animation length as a float for the same withTooltip flag that
        /// ShowTeaser takes, so a caller can time work around it.
        /// </summary>
        float GetTeaserAnimationDuration(bool withTooltip);
    }
}
