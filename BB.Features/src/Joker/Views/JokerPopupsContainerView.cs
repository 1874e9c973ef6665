/*
 * A popup that holds three child containers for joker content. The primary container has draw
 * order 0, the secondary 1 and the error-handling container 2, so error-handling content has the
 * highest draw order.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Joker.Views
{
	internal class JokerPopupsContainerView : Popup<Unit>, IJokerPopupsContainerView
	{
		/// <summary>
		/// The base gets a new empty container node as its root and a null content manager.
		/// </summary>
		public JokerPopupsContainerView(Game game) : base(new ContainerNode(game), null)
		{
			PrimaryContainer = new ContainerNode(game) { DrawOrder = 0 };
			SecondaryContainer = new ContainerNode(game) { DrawOrder = 1 };
			ErrorHandlingContainer = new ContainerNode(game) { DrawOrder = 2 };

			Content.AddChild(PrimaryContainer);
			Content.AddChild(SecondaryContainer);
			Content.AddChild(ErrorHandlingContainer);
		}

		public ContainerNode PrimaryContainer { get; }
		public ContainerNode SecondaryContainer { get; }
		public ContainerNode ErrorHandlingContainer { get; }
	}
}
