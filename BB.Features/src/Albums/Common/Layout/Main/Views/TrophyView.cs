/*
 * Shows or hides the "button_info" button through its Hidden flag and forwards its clicks as
 * InfoClicked.
 */
using System;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal class TrophyView : ITrophyView
	{
		public event Action InfoClicked = () => { };

		private readonly ButtonNode _infoButton;

		public TrophyView(ContainerNode root)
		{
			var titleNode = root;

			_infoButton = titleNode.FindById<ButtonNode>("button_info");
			// A lambda is used so InfoClicked subscribers added later are reached.
			_infoButton.Clicked += () => InfoClicked();
		}

		public void Show()
		{
			_infoButton.Hidden = false;
		}

		public void Hide()
		{
			_infoButton.Hidden = true;
		}
	}
}
