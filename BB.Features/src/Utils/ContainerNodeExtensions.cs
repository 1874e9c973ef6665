/*
 * Adds a content view to a container, grows the container's bounds with a horizontal or vertical
 * size rule, and scales the view uniformly into it. When the view has no bounds yet, the resize
 * waits for a callback that runs once the content arrives. That happens for a styled view awaiting
 * its style or for remote content still loading; otherwise the resize happens at once. The view
 * itself is added with scaling right away in every case.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using BB.Features.StyleUi.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Utils
{
	public static class ContainerNodeExtensions
	{
		/// <summary>
		/// The new container size is computed by the SizeUtils rule from the container's current
		/// size and the view's size.
		/// </summary>
		public static void AddWithScalingAndExpandContainerHorizontally(this ContainerNode containerNode, IContentView view)
		{
			AddWithScalingAndExpandContainerSize(containerNode, view, SizeUtils.CalculateHorizontalExpandedContainerSize);
		}

		public static void AddWithScalingAndExpandContainerVertically(this ContainerNode containerNode, IContentView view)
		{
			AddWithScalingAndExpandContainerSize(containerNode, view, SizeUtils.CalculateVerticalExpandedContainerSize);
		}
		
		private static void AddWithScalingAndExpandContainerSize(ContainerNode containerNode, IContentView view, Func<Size, Size, Size> sizeCalculatorFunc)
		{
			// Empty bounds mean there is nothing to measure yet, so the resize must wait. A view
			// with empty bounds that matches none of these kinds gets no resize at all.
			if (view.Content.BoundingRect.IsEmpty())
			{
				if (view is IStyleUiRemoteView styleUiRemoteView)
				{
					UpdateForStyleUiRemoteView(containerNode, styleUiRemoteView, sizeCalculatorFunc);
				}
				else if (view.Content is RemoteResourceNode<RemoteResourceContentView> remoteResourceNode)
				{
					UpdateForRemoteResourceView(containerNode, remoteResourceNode, sizeCalculatorFunc);
				}
				else if (view is IRewardItemContentView rewardItemContentView)
				{
					UpdateForRemoteRewardView(containerNode, rewardItemContentView.Content, sizeCalculatorFunc);
				}
			}
			else
			{
				UpdateContainerSizeAndScaleView(containerNode, view, sizeCalculatorFunc);
			}
            // Runs in every branch, so a deferred resize lands after the view is already in the
            // container.
            containerNode.AddWithScaling(view, StretchMode.Uniform);
		}
        
        /// <summary>
        /// async void, so the caller does not wait. The container is resized and the view rescaled
        /// only if the style is reported as applied; a false result leaves the sizes as they are.
        /// </summary>
        private static async void UpdateForStyleUiRemoteView(ContainerNode containerNode, IStyleUiRemoteView childView, Func<Size, Size, Size> sizeCalculatorFunc)
        {
            var result = await childView.AwaitStyleAppliedAsync();
            if (result)
            {
                UpdateContainerSizeAndScaleView(containerNode, childView, sizeCalculatorFunc);
            }
        }

        private static void UpdateForRemoteResourceView(ContainerNode containerNode, RemoteResourceNode<RemoteResourceContentView> childNode, Func<Size, Size, Size> sizeCalculatorFunc)
        {
            // The handler removes itself so the container is resized only on the first load. This
            // path sets bounds but does not rescale the view.
            void OnChildNodeOnViewLoaded(RemoteResourceContentView contentView)
            {
                childNode.ViewLoaded -= OnChildNodeOnViewLoaded;
                SetContainerBounds(containerNode, sizeCalculatorFunc, contentView);
            }
            childNode.ViewLoaded += OnChildNodeOnViewLoaded;
        }
        
        private static void UpdateForRemoteRewardView(ContainerNode containerNode, ContainerNode childNode, Func<Size, Size, Size> sizeCalculatorFunc)
        {
            // Only reward content that is a remote collection-item node is handled; any other
            // content is left without a resize.
            if (childNode is RemoteResourceNode<ICollectionItemView> remoteNode)
            {
                void OnChildNodeOnViewLoaded(ICollectionItemView collectionItemView)
                {
                    remoteNode.ViewLoaded -= OnChildNodeOnViewLoaded;
                    SetContainerBounds(containerNode, sizeCalculatorFunc, collectionItemView);
                }

                remoteNode.ViewLoaded += OnChildNodeOnViewLoaded;
            }
        }
        
        private static void UpdateContainerSizeAndScaleView(ContainerNode containerNode, IContentView childView, Func<Size, Size, Size> sizeCalculatorFunc)
        {
            SetContainerBounds(containerNode, sizeCalculatorFunc, childView);

            // Scaling uses the container's updated bounds, so it must follow SetContainerBounds.
            childView.Content.Scale(containerNode.BoundingRect.Size(), StretchMode.Uniform);
        }
        
        private static void SetContainerBounds(ContainerNode containerNode, Func<Size, Size, Size> sizeCalculatorFunc, IContentView contentView)
        {
            var updatedSize = sizeCalculatorFunc.Invoke(containerNode.BoundingRect.Size(), contentView.Content.BoundingRect.Size());
            // The position is kept and only the size changes.
            containerNode.BoundingRect = new Rectangle(containerNode.BoundingRect.Position(), updatedSize);
        }
    }
}
