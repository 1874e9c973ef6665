/*
 * Tooltip for sticker info with two description variants, chosen by switching the state of the
 * tf_description control. It measures its bounds from the content's origin.
 */
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Set.Views
{
	public class StickerInfoTooltip : OneWayTooltip
	{
		private readonly IControlComponentHolder _descriptionTextStates;

		public StickerInfoTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
		{
			_descriptionTextStates = _rootNode.FindById<IControlComponentHolder>("tf_description");
		}

		public void ShowMoreThanOneText() => _descriptionTextStates.ToState("more_than_one");

		public void ShowNotGiftableText() => _descriptionTextStates.ToState("not_giftable");

		/// <summary>
		/// The content's origin is subtracted so the rectangle starts at the content's top-left
		/// corner in its own space, not at the pivot. It keeps the content's size.
		/// </summary>
		protected override Rectangle GetBoundingRect() =>
			new Rectangle(Vector2D.Zero - Content.TransformModel.Origin, Content.BoundingRect.Size());
	}
}
