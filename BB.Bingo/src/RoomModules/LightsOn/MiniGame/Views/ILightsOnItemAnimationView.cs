/*
 * Declares the Lights On item animation view, which switches between default, pick and promo pick
 * states. The promo pick is also available as an interval action.
 */
using System;
using BB.Assets;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame.Views
{
    internal interface ILightsOnItemAnimationView : IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
    {
        void Pick();

        void PickPromo();

        AbstractIntervalAction PickPromoAction();

        void Default();
    }
}
