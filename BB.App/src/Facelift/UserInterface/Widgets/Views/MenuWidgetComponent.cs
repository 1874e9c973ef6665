/*
 * Wraps the menu widget: clicks on its menu button raise Clicked, and Visible maps onto the
 * container's Hidden flag, inverted.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class MenuWidgetComponent : IMenuWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly ContainerNode _widget;

		public bool Visible
		{
			get
			{
				// Getter and setter both use Hidden, so a value written here reads back the same.
				return !_widget.Hidden;
			}
			set
			{
				_widget.Hidden = !value;
			}
		}

		public MenuWidgetComponent(AbstractNode root)
		{
			_widget = root.FindByIdAndVerify<ContainerNode>("menu_widget");
			_widget.FindByIdAndVerify<ButtonNode>("menu_btn").Clicked += delegate
			{
				Clicked();
			};
		}
	}
}
