/*
 * Builds the Hearts-or-Spades round summary: a reward ladder and a big-win rack made from the
 * level models, plus the point rewards fly from. SetLevelsAsync has to finish before the level and
 * reward-point methods are used, because they read Ladder and RewardHolder. A "fly_out" string
 * event in the summary content raises ReadyToShowRewards. The other methods switch the
 * "item_summary" holder between play, big-win and hide states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HeartsOrSpades.Common;
using BB.Bingo.RoomModules.HeartsOrSpades.Common.Models;
using BB.Bingo.RoomModules.HeartsOrSpades.Views;
using BB.Features.Models.Rewards;
using Core;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.RoundSummary.Views
{
    internal class HosRewardSummaryView : RoundSummaryPartialViewBase, IHosRewardSummaryView
    {
        private readonly IHosViewsFactory _hosViewsFactory;
        private readonly IControlComponentHolder _animationNode;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no null check.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        public IHosLadder Ladder { get; private set; }
        public IBigWinRack BigWinRack { get; private set; }
        public IHosRewardHolder RewardHolder { get; private set; }

        public HosRewardSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager,
            IHosViewsFactory hosViewsFactory) : base(rootNode, contentManager)
        {
            _hosViewsFactory = hosViewsFactory;
            _animationNode = Content.FindById<IControlComponentHolder>("item_summary");
            // Only string parameter events carrying "fly_out" match this filter, and its
            // EventPosted is routed to OnFlyOutEventPosted.
            var itemSummaryFilter = new NodeEventCallbackFilter(e => e is ParamEvent<string> evt && evt.Param.Equals("fly_out"));
            Content.EventFilters.Add(itemSummaryFilter);
            itemSummaryFilter.EventPosted += OnFlyOutEventPosted;
        }

        public async Task SetLevelsAsync(IReadOnlyList<HosLevelModel> levels, CancellationToken token)
        {
            var ladderResult = await InitLadderAsync(levels, token);
            // Ladder creation is checked through the token, while the rack step below checks the
            // result's cancel flag.
            if (token.IsCancellationRequested) return;
            Ladder = ladderResult.Result;
            // The rack shows the reward of the last level, the top of the ladder.
            var bigWinRackResult = await InitBigWinRackAsync(levels.Last().CurrentReward, token);
            if (bigWinRackResult.IsCancelled) return;
            BigWinRack = bigWinRackResult.Result;
            RewardHolder = GetRewardHolder(levels);
        }

        public IHosLadderLevel GetLevelView(int index)
        {
            return Ladder.LevelsViews[index];
        }

        public Task ShowWonLevelAsync(int index)
        {
            // The ladder supplies one win action per level, run on the content's frame pulse.
            return Ladder.GetWinLevelAction(index).StartActionAsync(Content.GetFramePulse());
        }

        public void ShowBigWin(bool isBannerActive)
        {
            if (isBannerActive)
            {
                _animationNode.ToState("big_win_show_banner");
            }
            else
            {
                _animationNode.ToState("big_win_show");
            }
        }

        public Task HideBigWinAsync()
        {
            return _animationNode.ToStateAsync("big_win_hide");
        }

        public void Play()
        {
            _animationNode.ToState("play");
        }

        public Task HideAsync()
        {
            return _animationNode.ToStateAsync("win_hide");
        }

        public bool TryGetFlyRewardStartPoint(RewardType type, out Vector2D point)
        {
            // Both points ignore the reward type, use the current reward holder's icon placeholder
            // and always succeed.
            point = RewardHolder.RewardIconPlaceHolder.TransformModel.WorldTransform.Position;
            return true;
        }

        public bool TryGetFlyRewardAnouncePoint(RewardType type, out Vector2D point)
        {
            point = RewardHolder.RewardIconPlaceHolder.TransformModel.WorldTransform.Position;
            return true;
        }

        private void OnFlyOutEventPosted(Event e)
        {
            ReadyToShowRewards();
        }

        private IHosRewardHolder GetRewardHolder(IReadOnlyList<HosLevelModel> levels)
        {
            var lastWonIndex = levels.LastIndexOf(l => l.IsWon);
            // A won top level puts the reward on the big-win rack; otherwise it goes to the
            // highest won ladder level. For example, with four levels and levels 0 to 2 won, that
            // is ladder level 2.
            if (lastWonIndex == levels.Count - 1) return BigWinRack;
            return Ladder.LevelsViews[lastWonIndex];
        }

        private Task<OperationResult<IBigWinRack>> InitBigWinRackAsync(RewardModel reward, CancellationToken token)
        {
            var parameters = new BigWinRackParameters(reward)
            {
                RewardsTextAlignment = Monosyne.Renderers.HAlignment.Center
            };
            var bigWinNode = _rootNode.FindById<ContainerNode>("item_big_win");
            return _hosViewsFactory.CreateBigWinRewardRackAsync(bigWinNode, parameters, token);
        }

        private Task<OperationResult<IHosLadder>> InitLadderAsync(IReadOnlyList<HosLevelModel> levels, CancellationToken token)
        {
            // The ladder is built without a jackpot and with centered reward text, like the rack.
            var parameters = new LadderParameters(levels, hasJackPot: false)
            {
                RewardsTextAlignment = Monosyne.Renderers.HAlignment.Center
            };
            return _hosViewsFactory.CreateLadderAsync(Content, parameters, token);
        }
    }
}
