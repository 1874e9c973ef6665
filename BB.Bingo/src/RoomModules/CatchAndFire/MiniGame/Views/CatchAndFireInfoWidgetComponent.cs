/*
 * Shows and hides an info widget by switching the states of the info_widget node, and exposes a
 * rewards component wrapped around the rewards_states node. The private _isShown flag gates
 * hiding. Both hide methods act only after SetShowStateAsync has run, and only once per show, so
 * early or repeated hide calls change nothing.
 */
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views 
{
	internal class CatchAndFireInfoWidgetComponent : ICatchAndFireInfoWidgetComponent
	{
		private readonly IControlComponentHolder _infoWidgetStates;
		/// <summary>
		/// Starts false, so the widget counts as hidden until the first show.
		/// </summary>
		private bool _isShown;

		public CatchAndFireInfoWidgetComponent(AbstractNode rootNode)
		{
			_infoWidgetStates = rootNode.FindById<IControlComponentHolder>("info_widget");
			RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
		}

		public IRewardsComponent RewardsComponent { get; }

		/// <summary>
		/// The widget calls StateUtils' state changes in their static form.
		/// </summary>
		private static void ToState(IControlComponentHolder holder, string stateId) => holder.ToState(stateId);

		private static Task ToStateAsync(IControlComponentHolder holder, string stateId) => holder.ToStateAsync(stateId);

		public void SetHidingState()
		{
			if (!_isShown)
			{
				return;
			}
			_isShown = false;
			ToState(_infoWidgetStates, "hiding");
		}

		public void SetHideState()
		{
			if (!_isShown)
			{
				return;
			}
			_isShown = false;
			ToState(_infoWidgetStates, "hide");
		}

		public Task SetShowStateAsync()
		{
			_isShown = true;
			return ToStateAsync(_infoWidgetStates, "show");
		}
	}
}
