/*
 * Shared contract for new-ingredient popups. It completes with a Unit result and raises continue
 * (with a bool), shown and tip-request events. It also builds ingredient templates, adds or
 * removes tip views, and offers normal, fast and hide transitions.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.Common {
	internal interface IChefNewIngredientsPopupBase : IContentViewWithResult<Unit> {
		event Action<bool> ContinueButtonClicked;
		event Action Shown;
		event Action TipShowRequested;
		
		bool ShareCheckBoxHidden { set; }

		void CreateIngredientTemplates(string templatePath, int count);
		void AddTip(IChefTipView tip);
		void RemoveTip(IChefTipView tip);
		
		Task ShowAsync();
		Task ShowFastAsync();
		Task HideAsync();
	}
}
