/*
 * Chest view contract for the chested ingredients popup. It raises a chest click event and takes a
 * number, number visibility, shuffle amount and benefit. It returns a disposable from BlockEvents
 * and exposes async show, open, skip and hide steps, some of which involve a benefit.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.NewIngredients.FromChest {
	internal interface IChefChestedNewIngredientsChestView : IContentView {
		event Action ChestButtonClicked;

		int Number { set; }
		bool NumberIsVisible { set; }

		void SetShufflesAmountSafe(int amount);
		void SetupBenefit(ChefStoreBenefitModel benefit);
		
		IDisposable BlockEvents();
		
		Task ShowAsync();
		Task ShowBenefitAsync();
		Task OpenAsync();
		Task ShowFastAsync();
		Task OpenFirstAsync();
		Task OpenNextAsync();
		Task OpenExtraAsync();
		Task HideAsync();
		Task SkipAsync();

		Task ShowWithBenefitAsync(ChefStoreBenefitModel benefit);
		Task ShowFastWithBenefitAsync(ChefStoreBenefitModel benefit);
		Task OpenBenefitAsync();
		Task HideBenefitAsync();
	}
}
