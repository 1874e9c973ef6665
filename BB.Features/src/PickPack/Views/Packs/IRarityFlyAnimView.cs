/*
 * Rarity fly view that gives its fly duration in milliseconds, plus fly and land actions.
 */
using BB.Features.Utils;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.PickPack.Views.Packs
{
    internal interface IRarityFlyAnimView : IContentView
    {
        float FlyDurationMs { get; }
        AbstractIntervalAction GetFlyAction();
        Monosyne.Actions.AbstractAction GetLandAction();
    }
}
