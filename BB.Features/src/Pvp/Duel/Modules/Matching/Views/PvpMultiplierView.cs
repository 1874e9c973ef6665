/*
 * Shows the duel multiplier. Setup writes one start and one final reel value into each numbered
 * text node and records the jackpot flag, and ShowRewardsAsync later uses that flag to choose its
 * animation path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Matching.Views
{
    internal class PvpMultiplierView : UiControl, IPvpMultiplierView
    {
        private readonly ControlNode _rewardsNode;
        
        private readonly AbstractTextRendererNode[] _defaultTextNodes;
        private readonly AbstractTextRendererNode[] _finalTextNodes;
        
        private bool _isJackpot;

        public PvpMultiplierView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // The same reward_cont node is used directly for animation states and, wrapped, as the
            // RewardsComponent that the views factory fills with rewards.
            _rewardsNode = _rootNode.FindByIdAndVerify<ControlNode>("reward_cont");
            
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("reward_cont");
            _defaultTextNodes = rootNode.FindByIndexFormat<AbstractTextRendererNode>("default_tf_{0}").ToArray();
            _finalTextNodes = rootNode.FindByIndexFormat<AbstractTextRendererNode>("final_tf_{0}").ToArray();
        }
        
        public IRewardsComponent RewardsComponent { get; }
        
        public void Setup(IReadOnlyList<int> startReels, IReadOnlyList<int> finalReels, bool isJackpot)
        {
            _isJackpot = isJackpot;
            // The reel lists are indexed by text node position, so each list needs at least as
            // many entries as there are matching nodes; adding string.Empty turns each int into
            // its text.
            _defaultTextNodes.ForEach((n, i) => n.SetText(startReels[i] + string.Empty));
            _finalTextNodes.ForEach((n, i) => n.SetText(finalReels[i] + string.Empty));
        }

        public async Task ShowRewardsAsync(bool hasNonCreditsRewards, CancellationToken token)
        {
            // A jackpot plays only spin_jackpot and skips the final reward step.
            if (_isJackpot)
            {
                await _rewardsNode.ToStateAsync("spin_jackpot", token);
                return;
            }
            
            _rewardsNode.ToState("spin");
            await _rewardsNode.WaitUntilEventTriggeredAsync("animation_completed", token);
            
            // After the normal spin, final_reward plays only when non-credit rewards exist and the
            // token has not been cancelled.
            if (!hasNonCreditsRewards || token.IsCancellationRequested)
                return;
            
            await _rewardsNode.ToStateAsync("final_reward", token);
        }
    }
}
