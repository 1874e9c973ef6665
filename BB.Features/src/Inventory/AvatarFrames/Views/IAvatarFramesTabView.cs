/*
 * Declares the avatar frames tab: a paged table view that also reports the size of one frame.
 */
using BB.Assets;
using BB.Features.Infra;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.Inventory.AvatarFrames.Views
{
	public interface IAvatarFramesTabView : IPaginalView, ITableView, IContentView, IDisposableOwner, IDisposable
	{
		public Size FrameSize { get; }
	}
}
