/*
 * Wraps the friends widget: clicks on its friend-center button raise Clicked, Visible shows or
 * hides the widget container, and a gift-center button supplied by the caller is exposed
 * unchanged.
 */
using System;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Facelift.UserInterface.Widgets.Views
{
	internal class FriendsWidgetComponent : IFriendsWidgetComponent
	{
		public event Action Clicked = delegate
		{
		};

		private readonly ContainerNode _widget;

		public bool Visible
		{
			get
			{
				return _widget.Visible;
			}
			set
			{
				_widget.Hidden = !value;
			}
		}

		/// <summary>
		/// Not looked up under friends_widget; the widgets view passes in the node it finds by the
		/// id gift_center_btn.
		/// </summary>
		public AbstractButtonNode GiftCenterButton { get; }

		public FriendsWidgetComponent(AbstractNode root, AbstractButtonNode giftCenterButton)
		{
			_widget = root.FindByIdAndVerify<ContainerNode>("friends_widget");
			_widget.FindByIdAndVerify<AbstractButtonNode>("friend_center_btn").Clicked += delegate
			{
				Clicked();
			};
			GiftCenterButton = giftCenterButton;
		}
	}
}
