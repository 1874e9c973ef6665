/*
 * Wraps the coins widget found under the given root: clicks on its balance button are re-raised as
 * Clicked, and balances are written into its count text.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class CoinsBalanceWidgetComponent : ICoinsBalanceWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly ContainerNode _widget;

		private readonly AbstractTextRendererNode _balanceText;

		public CoinsBalanceWidgetComponent(AbstractNode root)
		{
			_widget = root.FindByIdAndVerify<ContainerNode>("coins_widget");
			_widget.FindByIdAndVerify<ButtonNode>("coins_balance_btn").Clicked += delegate
			{
				Clicked();
			};
			_balanceText = _widget.FindByIdAndVerify<AbstractTextRendererNode>("coins_count_text");
		}

		public void SetBalance(long balance)
		{
			// Formats through ToShortenedString with 4 and the "#,0" group-separator format, the
			// same call the credits widget uses.
			_balanceText.SetText(balance.ToShortenedString(4, "#,0"));
		}
	}
}
