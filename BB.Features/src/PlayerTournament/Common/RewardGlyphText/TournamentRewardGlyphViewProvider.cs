/*
 * Builds icon views for custom glyphs that carry one of the two reward keywords.
 * IsKeywordSupported reports which keywords this provider handles, and Create picks a view by
 * keyword. The tournament-reward keyword yields the current tournament's reward view from the
 * facade's theme and inflow type. The reward keyword parses the glyph value back into a
 * RewardModel and asks the reward view factory for that reward.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Features.CustomGlyph;
using BB.Features.PlayerTournament.Common.Factories;
using BB.Features.Rewards;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Common.RewardGlyphText
{
    internal class TournamentRewardGlyphViewProvider : ITournamentRewardGlyphViewProvider
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly ITournamentRewardViewFactory _tournamentRewardViewFactory;
        private readonly ITournamentFacade _tournamentFacade;

        public TournamentRewardGlyphViewProvider(
            IRewardViewFactory rewardViewFactory,
            ITournamentRewardViewFactory tournamentRewardViewFactory,
            ITournamentFacade tournamentFacade)
        {
            _rewardViewFactory = rewardViewFactory;
            _tournamentRewardViewFactory = tournamentRewardViewFactory;
            _tournamentFacade = tournamentFacade;
        }
        
        public bool IsKeywordSupported(string keyword)
        {
            return RewardGlyphUtils.GlyphKeywords.Contains(keyword);
        }

        public IContentView Create(CustomGlyphModel model)
        {
            switch (model.Keyword)
            {
                case RewardGlyphUtils.TournamentRewardKeyword:
                    return CreateByTournamentRewardKeyword();
                case RewardGlyphUtils.RewardKeyword:
                    return CreateByRewardKeyword(model.Value);
            }

            // Any keyword other than the two cases ends here; checking IsKeywordSupported first
            // avoids this exception.
            throw new ArgumentOutOfRangeException(nameof(model), model.Keyword, $"Key[{model.Keyword}] is not supported");
        }

        private IContentView CreateByTournamentRewardKeyword()
        {
            // The glyph value is ignored; the view depends only on the facade's current theme id
            // and inflow type.
            return _tournamentRewardViewFactory.Create(_tournamentFacade.ThemeId, _tournamentFacade.InflowType, null, true);
        }
        
        private IContentView CreateByRewardKeyword(string value)
        {
            var rewardModel = RewardGlyphUtils.ConvertToRewardModel(value);
            var rewardView = _rewardViewFactory.Create(rewardModel);
            // Moves the content's transform origin to the position of its bounding rectangle.
            rewardView.Content.TransformModel.Origin = rewardView.Content.BoundingRect.Position();
            return rewardView;
        }
    }
}
