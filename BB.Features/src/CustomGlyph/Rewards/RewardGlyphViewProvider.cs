/*
 * Turns reward keywords into reward icon views for custom glyphs. A keyword is supported when it
 * parses, ignoring case, to a RewardType that the reward view factory supports.
 */
using System;
using BB.Features.OneReward;
using BB.Features.Rewards;
using Monosyne;

namespace BB.Features.CustomGlyph.Rewards
{
    public class RewardGlyphViewProvider : ICustomGlyphViewProvider
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IOneRewardTierViewFactory _oneRewardTierViewFactory;

        public RewardGlyphViewProvider(
            IRewardViewFactory rewardViewFactory,
            IOneRewardTierViewFactory oneRewardTierViewFactory)
        {
            _rewardViewFactory = rewardViewFactory;
            _oneRewardTierViewFactory = oneRewardTierViewFactory;
        }

        public bool IsKeywordSupported(string keyword) =>
            Enum.TryParse(keyword, true, out Models.Rewards.RewardType rewardType) &&
            _rewardViewFactory.IsSupported(rewardType);

        /// <summary>
        /// Enum.Parse throws for an unknown keyword, so the model's keyword should already have
        /// passed IsKeywordSupported. StatusPoints gets the tier icon view, and other types come
        /// from the reward view factory. The origin is moved to the bounding rectangle's position,
        /// which is the point PrepareNode later places at the glyph's quad corner.
        /// </summary>
        public BB.Assets.IContentView Create(CustomGlyphModel model)
        {
            var rewardType = (Models.Rewards.RewardType) Enum.Parse(typeof(Models.Rewards.RewardType), model.Keyword, true);
            BB.Assets.IContentView view;
            if (rewardType == Models.Rewards.RewardType.StatusPoints)
            {
                view = _oneRewardTierViewFactory.CreateIconView();
            }
            else
            {
                view = _rewardViewFactory.Create(rewardType);
            }

            view.Content.TransformModel.Origin = view.Content.BoundingRect.Position();

            return view;
        }
    }
}
