/*
 * Dashboard view that holds the mission rows in a linear layout. SetMissions removes the earlier
 * rows, then moves each new row's layout element into the layout. The view keeps the array so it
 * can dispose the rows when it is disposed.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Dice.Adventure.Views.Dashboard
{
	internal class AdventureDashboardView : UiControl, IAdventureDashboardView
	{
		private readonly LinearLayoutGroupNode _dashboardLayout;

		public AdventureDashboardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			_dashboardLayout = rootNode.FindById<LinearLayoutGroupNode>("missions_cont");
		}

		public IAdventureDashboardMissionView[] Missions { get; private set; }

		public void SetMissions(IAdventureDashboardMissionView[] missionViews)
		{
			// Missions is null before the first call, so only later calls remove earlier rows.
			Missions?.ForEach(v => _dashboardLayout.RemoveChild(v.LayoutItem, ComponentRemoveMode.RemoveFromParent));
			missionViews.ForEach(v =>
			{
				// Detaches the element from any current parent before inserting it.
				v.LayoutItem.RemoveFromParent();
				// Each row is inserted first, so the order ends up reversed: [a, b, c] is shown as
				// c, b, a.
				_dashboardLayout.AddLayoutElementAsFirst(v.LayoutItem);
			});
			Missions = missionViews;
		}

		protected override void OnDispose()
		{
			// Disposes the row views it last received.
			Missions?.ForEach(m => m.Dispose());
			base.OnDispose();
		}
	}
}
