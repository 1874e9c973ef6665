/*
 * Holds the render and layer nodes of the reel apparatus and finds the per-cell-group containers
 * inside them. The anticipator renders may be null, and the Has properties report which of them
 * were supplied.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
	public class ApparatusNodes : IApparatusNodes
	{
		public ContainerNode AnimRender { get; }
		public ControlNode AnimLayer { get; }
		public ContainerNode ShadowRender { get; }
		public ControlNode ShadowLayer { get; }
		public ControlNode StaticRender { get; }
		public ContainerNode AnticipatorBackgroundRender { get; }
		public ContainerNode AnticipatorOverlayRender { get; }

		public ApparatusNodes(ContainerNode animRender, ControlNode animLayer, ContainerNode shadowRender, ControlNode shadowLayer,
			ContainerNode anticipatorBackgroundRender, ContainerNode anticipatorOverlayRender, ControlNode staticRender)
		{
			AnimRender = animRender;
			AnimLayer = animLayer;
			ShadowRender = shadowRender;
			ShadowLayer = shadowLayer;
			AnticipatorBackgroundRender = anticipatorBackgroundRender;
			AnticipatorOverlayRender = anticipatorOverlayRender;
			StaticRender = staticRender;
		}

		#region IApparatusNodes's members

		public bool HasAnticipatorBackgroundRender { get { return AnticipatorBackgroundRender != null; } }
		public bool HasAnticipatorOverlayRender { get { return AnticipatorOverlayRender != null; } }
		/// <summary>
		/// True when at least one of the two anticipator renders was supplied.
		/// </summary>
		public bool HasAnticipatorRender { get { return HasAnticipatorBackgroundRender || HasAnticipatorOverlayRender; } }
		
		public ContainerNode GetCellGroupContainer(int cellGroupId)
		{
			return GetGroupContainer(StaticRender, cellGroupId);
		}

		public ContainerNode GetAnticipatorBackgroundGroupContainer(int cellGroupId)
		{
			return GetGroupContainer(AnticipatorBackgroundRender, cellGroupId);
		}

		public ContainerNode GetAnticipatorOverlayGroupContainer(int cellGroupId)
		{
			return GetGroupContainer(AnticipatorOverlayRender, cellGroupId);
		}

		#endregion

		/// <summary>
		/// Looks up the child whose id is "group_" followed by the group number, so group 4 maps to
		/// "group_4". The parent is dereferenced directly, so the anticipator getters need the
		/// matching Has property to be true first.
		/// </summary>
		private static ContainerNode GetGroupContainer(ContainerNode parent, int cellGroupId)
		{
			return parent
					.FindById<ContainerNode>($"group_{cellGroupId}");
		}
	}
}
