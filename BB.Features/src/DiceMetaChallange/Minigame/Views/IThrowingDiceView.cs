/*
 * Internal thrown die view. SetMod takes an integer level and SetDiceValue the value to show. The
 * appear, disappear, start-moving, fast start-moving and land animations come back as interval
 * actions for the caller to sequence.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    using System;
    using ContentSystem.Scenes;
    using Monosyne.Actions.Interval;
    using Monosyne.Scene.V3;
    using BB.Assets;

    internal interface IThrowingDiceView : IContentView, IDisposableOwner, IDisposable
    {
        void SetMod(int level);

        AbstractIntervalAction GetDissappearAction();

        AbstractIntervalAction GetAppearAction();

        AbstractIntervalAction GetStartMovingAction();
        
        AbstractIntervalAction GetFastStartMovingAction();

        AbstractIntervalAction GetLandAction();

        void SetDiceValue(int value);
    }
}
