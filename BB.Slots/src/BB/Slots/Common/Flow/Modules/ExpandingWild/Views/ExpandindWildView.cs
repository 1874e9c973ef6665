/*
 * Drives an expand animation by switching a named control node to a state. When the node is
 * missing or lacks that state, an already completed task is returned, so callers can await the
 * result without checking.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.ExpandingWild.Views
{
	internal class ExpandindWildView : SlotViewBase, IExpandindWildView, ISlotCityView, IContentView, IDisposableOwner, System.IDisposable
	{
		public ExpandindWildView(ContainerNode root, IHierarchicContentManager contentManager)
			: base(root, contentManager)
		{
		}

		public Task ExpandAsync(string nodeId, string stateName, CancellationToken stopToken)
		{
			ControlNode controlNode = base.Content.FindById<ControlNode>(nodeId);
			if (controlNode != null && controlNode.HasState(stateName))
			{
				return controlNode.ToStateAsync(stateName);
			}
			return TaskUtils.CompletedTask;
		}
	}
}
