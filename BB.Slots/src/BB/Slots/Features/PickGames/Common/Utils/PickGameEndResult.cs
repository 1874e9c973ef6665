/*
 * Names the two ways a pick game can end, plus two aliases: Default has the same value as Collect
 * and Share the same value as CollectAndShare, so each alias compares equal to its target.
 */
using BB.Features.Payments;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Models.Converters;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Etc;
using XLog;

namespace BB.Slots.Features.PickGames.Common.Utils
{
    /// <summary>
    /// Which collect button ended the game.
    /// </summary>
    public enum PickGameEndResult
    {
        Collect,
        CollectAndShare,
        Default = Collect,
        Share = CollectAndShare,
    }
}
