/*
 * Hooks the daily bonus button under the given root and re-raises its clicks as Clicked, which
 * starts with an empty handler so raising it never hits null.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class DailyBonusWidgetComponent : IDailyBonusWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		public DailyBonusWidgetComponent(AbstractNode rootNode)
		{
			rootNode.FindByIdAndVerify<ButtonNode>("daily_bonus_btn").Clicked += delegate
			{
				Clicked();
			};
		}
	}
}
