/*
 * Shows the request button and its badge for a row, hiding the button when SupportGifting is
 * false. The model stored by SetData drives the badge state for both SetData and AnimateBadge.
 * Callers can block the button through a disposable.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefRequestIngredientButtonComponent :
		IChefRequestIngredientButtonComponent, IChefIngredientGiftingButtonComponent
	{
		public event Action Clicked = () => { };

		private readonly AbstractButtonNode _button;
		private readonly IControlComponentHolder _badgeStates;
		
		private ChefIngredientInfoPopupItemViewModel _model;

		public ChefRequestIngredientButtonComponent(ContainerNode rootNode)
		{
			_button = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_request");
			_badgeStates = _button.FindByIdAndVerify<IControlComponentHolder>("f_badge");

			_button.Clicked += () => Clicked();
		}

		public void SetData(ChefIngredientInfoPopupItemViewModel model)
		{
			_model = model;

			UpdateBadgeState();

			_button.ToState(model.SupportGifting ? "up" : "hidden");
		}

		public IDisposable Block()
		{
			_button.BlockEvents = true;

			// Disposing the returned object sets BlockEvents back to false.
			return new DisposableSource(() => _button.BlockEvents = false);
		}

		public void AnimateBadge()
		{
			UpdateBadgeState(true);
		}

		private void UpdateBadgeState(bool shouldAnimate = false)
		{
			// Without SupportGifting the badge keeps its previous state.
			if (!_model.SupportGifting)
			{
				return;
			}
			// Animated states add the "_anim" suffix: a hidden badge with animation gives
			// "default_anim" and a shown one "show_anim". Without animation they are plain
			// "default" or "show".
			var prefix = shouldAnimate ? "_anim" : "";
			_badgeStates.ToState(
				_model.IsRequestButtonFacebookBadgeHidden
					? "default" + prefix
					: "show" + prefix
			);
		}
	}
}
