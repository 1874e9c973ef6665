using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.UI;
using BB.UI.Controls;
using BB.MonosyneExt;

namespace BB.Features.Views.Generic
{
	public class GenericTooltip : OneWayTooltip, IGenericTooltip
	{
		public GenericTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
		{
		}

		protected override Monosyne.Rectangle GetBoundingRect()
		{
			return Monosyne.Rectangle.Empty;
		}
	}
}
