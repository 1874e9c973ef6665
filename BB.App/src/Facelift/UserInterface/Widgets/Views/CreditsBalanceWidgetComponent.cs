/*
 * Wraps the credits widget: clicks on its balance button raise Clicked, balances go into the count
 * text, and the decoration_ph container is exposed as DecorationsContainer.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class CreditsBalanceWidgetComponent : ICreditsBalanceWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly AbstractTextRendererNode _balanceText;

		/// <summary>
		/// Expects the credits widget's own container as root, since every id is looked up directly
		/// under it; the widgets view passes the credits_widget node.
		/// </summary>
		public CreditsBalanceWidgetComponent(AbstractNode root)
		{
			root.FindByIdAndVerify<AbstractButtonNode>("credits_balance_btn").Clicked += delegate
			{
				Clicked();
			};
			_balanceText = root.FindByIdAndVerify<AbstractTextRendererNode>("credits_count_text");
			DecorationsContainer = root.FindByIdAndVerify<ContainerNode>("decoration_ph");
		}

		public ContainerNode DecorationsContainer { get; }

		public void SetBalance(long balance)
		{
			_balanceText.SetText(balance.ToShortenedString(4, "#,0"));
		}
	}
}
