/*
 * Round view for the memory scatter game. It builds memory pick buttons, forwards round rewards to
 * the prize widget, and plays the outro. For the outro it creates one layout node per reward,
 * inserts each into the "matches_layout_outrowin" layout, and then sends the win or lose outro
 * event. That event is chosen by whether any rewards exist and whether sharing is allowed. Sound
 * cues are played by switching states on a control node.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Info;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Models;
using BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Widgets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views
{
    internal class MemoryScatterRoundView : PickGameRoundView, IMemoryScatterRoundView
    {
        private readonly MemoryRewardsNodeProvider _rewardsNodeProvider;
        private readonly IMemoryScatterWidgetProvider _widgetProvider;
        private readonly LinearLayoutGroupNode _outroLayout;
        private readonly ControlNode _sound;
        
        public MemoryScatterRoundView(ControlNode container, IEventSender rootEventSender,
            IPickGameNodesProvider nodesProvider, IPickGameWidgetsProvider widgetsProvider,
            MemoryRewardsNodeProvider rewardsNodeProvider)
            : base(container, rootEventSender, nodesProvider, widgetsProvider)
        {
            _rewardsNodeProvider = rewardsNodeProvider;
            // This cast assumes the widgets provider is a memory scatter provider; any other type
            // throws InvalidCastException here.
            _widgetProvider = (IMemoryScatterWidgetProvider) widgetsProvider;
            _outroLayout = container.FindById<LinearLayoutGroupNode>("matches_layout_outrowin");
            _sound = container.FindById<ControlNode>("item_sound_ctrl");
        }

        protected override IPickButtonView CreateButtonView(int index)
            => new MemoryPickButtonView(NodesProvider.GetButtonForRound(Model.Index, index));

        /// <summary>
        /// The widget's task is not awaited, so this returns as soon as the call does.
        /// </summary>
        public void SetReward(PickRewardModel model)
            => _widgetProvider.GetPrizeWidget().UpdateValueAsync(model);

        public Task ShowOutroWithRewardsAsync(IReadOnlyList<PickRewardModel> rewards, bool canShare)
        {
            foreach (var reward in rewards)
            {
                var layoutElement = _rewardsNodeProvider.CreateOutroRewardNode(reward);

                layoutElement.ChangeText(reward.DisplayAmount.ToCommaSeparatedString());
                
                // Once the layout holds two or more elements, each new reward goes just before the
                // last one, keeping that element at the end. For example, with 3 elements the node
                // is inserted at index 2. With 0 or 1 elements the node is appended instead.
                var ind = _outroLayout.LinearLayoutGroup.LayoutElements.Count;
                if (ind > 1)
                {
                    _outroLayout.InsertLayoutElementAsChild(ind - 1, layoutElement);
                }
                else
                {
                    _outroLayout.AddLayoutElementAsChild(layoutElement);
                }
            }
            
            // An empty reward list selects the lose outro, and any reward selects the win outro.
            var eventName =
                CommonEventNames.GetSharingDefinedOutroEventName(rewards.Count > 0
                    ? RoundResult.Win
                    : RoundResult.Lose, canShare);
            
            // Both event forms are sent at once, and the returned task completes when both have
            // finished.
            return Task.WhenAll(SendCommonEventAsync(eventName), SendSpecificDualEventAsync(eventName));
        }

        public void PlaySound(MemoryFlowState state)
        {
            // Switching to "default" first means the target state is always entered from
            // "default", even if it matches the current state. The target name is the enum
            // member's name in lower case.
            _sound.ToState("default");
            _sound.ToState(state.ToString().ToLowerInvariant());
        }
    }
}
