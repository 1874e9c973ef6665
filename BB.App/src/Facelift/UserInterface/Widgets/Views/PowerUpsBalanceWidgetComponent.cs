/*
 * Wraps the power-ups widget: clicks on its balance button raise Clicked, and balances are written
 * into its count text.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class PowerUpsBalanceWidgetComponent : IPowerUpsBalanceWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly ContainerNode _widget;

		private readonly AbstractTextRendererNode _balanceText;

		public PowerUpsBalanceWidgetComponent(AbstractNode root)
		{
			_widget = root.FindByIdAndVerify<ContainerNode>("powerups_widget");
			_widget.FindByIdAndVerify<ButtonNode>("powerups_balance_btn").Clicked += delegate
			{
				Clicked();
			};
			_balanceText = _widget.FindByIdAndVerify<AbstractTextRendererNode>("powerups_count_text");
		}

		public void SetBalance(long balance)
		{
			// Uses plain ToString, so unlike coins and credits the number gets no shortening or
			// group separators; for example 12345 shows as "12345".
			_balanceText.SetText(balance.ToString());
		}
	}
}
