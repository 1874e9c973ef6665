/*
 * Lifts a node onto a shared top-layer container and returns a handle that restores it. Initialize
 * must be called before BringOnTop.
 */
using System;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Views.Common
{
	internal class BlitzyFortuneTopLayerManager : IBlitzyFortuneTopLayerManager
	{
		private ContainerNode _topLayerNode;

		public void Initialize(ContainerNode topLayerNode)
		{
			_topLayerNode = topLayerNode ?? throw new ArgumentNullException(nameof(topLayerNode));
		}

		public IDisposable BringOnTop(AbstractNode node)
		{
			if (_topLayerNode == null)
			{
				throw new InvalidOperationException("TopLayerManager must be initialized first.");
			}

			var removeFromParentDisposable = node.RemoveFromParentSavingPosition();
			// The draw order is recorded before the node is re-parented, so it can be restored
			// later.
			var originalDrawOrder = node.DrawOrder;
			// Added as the last child of the top layer, which places it after the container's
			// other children.
			_topLayerNode.AddChildAsLast(node);

			// Undoes the steps in reverse: the node is detached from the top layer, its draw order
			// is restored, and then the saved-position handle is disposed.
			return new Disposable(() =>
			{
				node.RemoveFromParentSafe(Monosyne.Components.ComponentRemoveMode.Unfreeze);
				node.DrawOrder = originalDrawOrder;
				removeFromParentDisposable.Dispose();
			});
		}
	}
}
