/*
 * Hides and shows the Snakes and Ladders dashboard by moving one scene state holder between
 * "transition_start" and "transition_end". Both methods return the transition's task, so callers
 * can await the end of the animation.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Views.Components;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.SnakesAndLadders.Views.Components
{
	internal class SnakesAndLaddersDashboardComponent : DashboardComponentBase, ISnakesAndLaddersDashboardComponent
	{
		private readonly IControlComponentHolder _dashboardStates;

		public SnakesAndLaddersDashboardComponent(
			[NotNull] AbstractNode rootNode)
			: base(rootNode)
		{
			// Resolved once at construction; both methods drive this same holder.
			_dashboardStates = rootNode.FindById<IControlComponentHolder>("dashboard_cont");
		}
		
		#region ISnakesAndLaddersDashboardComponent

		public Task HideAsync()
		{
			return _dashboardStates.ToStateAsync("transition_start");
		}

		public Task ShowAsync()
		{
			return _dashboardStates.ToStateAsync("transition_end");
		}
    
    #endregion //ISnakesAndLaddersDashboardComponent
	}
}
