/*
 * Wraps the "recomplete_btn" button. Its clicks are forwarded as Clicked, Show switches it to an
 * appear state chosen by the effect, and Hide returns it to "default".
 */
using System;
using BB.Features.Views;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal class RecompleteView : IRecompleteView
	{
		public event Action Clicked = () => { };

		private readonly ButtonNode _recompleteButton;

		public RecompleteView(ContainerNode rootNode)
		{
			_recompleteButton = rootNode.FindById<ButtonNode>("recomplete_btn");
			// A lambda is used so handlers added to Clicked later still receive clicks.
			_recompleteButton.Clicked += () => Clicked();
		}

		public void Show(AppearanceEffect effect)
		{
			// Static gives "appear_static", and any other effect gives "appear_first_time".
			_recompleteButton.ToState(effect == AppearanceEffect.Static ? "appear_static" : "appear_first_time");
		}

		public void Hide()
		{
			_recompleteButton.ToState("default");
		}
	}
}
