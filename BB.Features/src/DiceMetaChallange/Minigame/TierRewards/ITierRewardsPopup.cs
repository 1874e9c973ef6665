/*
 * Tier rewards popup that yields a Unit result. It exposes tooltip views and item plate nodes as
 * read-only lists and updates a plate from a tier and the current tier.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.TierRewards
{
    internal interface ITierRewardsPopup : IContentViewWithResult<Unit>
    {
        IReadOnlyList<TierTooltipView> Tooltips { get; }

        IReadOnlyList<ControlNode> ItemPlates { get; }

        void UpdateTierPlateState(int tier, int currentTier);
    }
}
