/*
 * Wraps the teams widget: clicks on its teams button raise Clicked, and Visible reads and writes
 * the container's Hidden flag, inverted.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class TeamsWidgetComponent : ITeamsWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly ContainerNode _widget;

		public bool Visible
		{
			get
			{
				return !_widget.Hidden;
			}
			set
			{
				_widget.Hidden = !value;
			}
		}

		public TeamsWidgetComponent(AbstractNode root)
		{
			_widget = root.FindByIdAndVerify<ContainerNode>("teams_widget");
			// The button is searched inside teams_widget, not under the whole root.
			_widget.FindByIdAndVerify<ButtonNode>("teams_btn").Clicked += delegate
			{
				Clicked();
			};
		}
	}
}
