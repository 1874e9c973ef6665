/*
 * Mission view for the last mission on the dashboard. It adds an event-rewards component on top of
 * the base mission view.
 */
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
	internal class AdventureDashboardLastMissionView : AdventureDashboardMissionView, IAdventureDashboardLastMissionView
	{
		public AdventureDashboardLastMissionView( ContainerNode rootNode, IHierarchicContentManager contentManager )
			: base( rootNode, contentManager )
		{
			// Reads the separate "event_rewards_ph" placeholder.
			EventRewardsComponent = rootNode.FindAndWrapWithRewardsComponent( "event_rewards_ph" );
		}

		public IRewardsComponent EventRewardsComponent { get; }
	}
}
