/*
 * Wires the dashboard's round counter, map button and two reward containers from a scene tree. The
 * constructor must find every node before the public members run, because no member checks for
 * missing nodes. Round numbers go into the text fields and also pick a map-button state. The map
 * button has two ways to be re-enabled: the disposable from BlockMapButton and a direct call to
 * UnblockMapButton.
 */
using BB.Features.Views.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using BB.Features.Common.Extension;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;

namespace BB.Features.Dice.Common.Views.Components
{
	internal abstract class DashboardComponentBase : IDashboardComponent
	{
		private readonly IControlComponentHolder _mapButtonStates;
		private readonly IControlComponentHolder _eventRewardsContainerStates;
		private readonly AbstractTextRendererNode _currentRoundValueText;
		private readonly AbstractTextRendererNode _totalRoundsValueText;
		private readonly AbstractButtonNode _mapButton;

		protected DashboardComponentBase(AbstractNode rootNode)
		{
			_mapButtonStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("map_states");
			_eventRewardsContainerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("event_reward_states");
			_currentRoundValueText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("current_round_tf");
			_totalRoundsValueText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("rounds_tf");
			_mapButton = rootNode.FindById<AbstractButtonNode>("btn_map");
            // The lambda reads the MapButtonClicked field on each click, so handlers added after
            // construction still fire.
            _mapButton.Clicked += () => { MapButtonClicked(); };

            RoundRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("round_reward_cont");
            EventRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_reward_cont");
        }

        public IRewardsComponent RoundRewardsComponent { get; }

        public IRewardsComponent EventRewardsComponent { get; }

        public void SetRoundProgress(int currentRound, int totalRounds)
		{
			_currentRoundValueText.SetText(currentRound.ToCommaSeparatedString());
			_totalRoundsValueText.SetText(totalRounds.ToCommaSeparatedString());
			// The state name is built from the round, so round 3 selects "round_3". The returned
			// task is not awaited.
			_mapButtonStates.ToStateAsync($"round_{currentRound}");
		}

		public void SetEventRewardsContainerState(bool isLastMission)
		{
			_eventRewardsContainerStates.ToState(isLastMission ? "last_round" : "rewards");
		}

		/// <summary>
		/// No count of blocks is kept, so disposing any returned handle, or calling
		/// UnblockMapButton, enables the button even while another block is still held.
		/// </summary>
		public IDisposable BlockMapButton()
		{
			_mapButton.Disabled = true;
			return new Core.Utils.Disposable(() => _mapButton.Disabled = false);
		}

		public void UnblockMapButton()
		{
			_mapButton.Disabled = false;
		}

		/// <summary>
		/// Starting with an empty delegate lets the click lambda invoke the event without a null
		/// check.
		/// </summary>
		public event Action MapButtonClicked = () => { };
	}
}
