/*
 * Decorates a big win popup through its root container node.
 */
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Services
{
	internal interface IBigWinPopupDecorator
	{
		void Decorate(ContainerNode root);
	}
}
