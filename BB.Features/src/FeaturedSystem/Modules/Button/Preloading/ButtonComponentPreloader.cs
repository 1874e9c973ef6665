/*
 * Preloads the store product behind a button whose action is a cash product purchase and stores it
 * on the PreloadButtonComponentModel. OnPreloadAsync asks TryGetProductSku for a SKU and only then
 * queries the product provider. Product ends up null when no SKU applies.
 */
using System;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Modules.Button.Preloading;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Actions;
using BB.Features.FeaturedSystem.Preloading;
using BB.Features.FeaturedSystem.Preloading.Components;
using BB.Features.FeaturedSystem.Components.Model;
using Core;
using InAppPurchases;

namespace BB.Features.FeaturedSystem.Modules.Button.Preloading
{
	internal class ButtonComponentPreloader : FeatureComponentPreloaderBase<PreloadButtonComponentModel>, IButtonComponentPreloader
	{
		protected override ComponentType SupportedType => ComponentType.Button;

		private readonly IProductProvider _productProvider;
		
		public ButtonComponentPreloader(IErrorHandler errorHandler, IProductProvider productProvider) : base(errorHandler)
		{
			_productProvider = productProvider;
		}
    	
		protected override async Task OnPreloadAsync(PreloadButtonComponentModel preloadComponentModel, System.Threading.CancellationToken token)
		{
			OperationResult<Product> product = await GetProductAsync(preloadComponentModel.ButtonComponent.Action);
			// An incomplete result means the action needs no product lookup, so Product is cleared
			// to null rather than left at an earlier value.
			preloadComponentModel.Product = product.IsCompleted 
				? product.Result 
				: null;
		}
		
		private async Task<OperationResult<Product>> GetProductAsync(ActionModel action)
		{
			if (TryGetProductSku(action, out string productSku))
			{
				return new OperationResult<Product>(await _productProvider.GetProduct(productSku));
			}
			
			return new OperationResult<Product>();
		}
		
		private static bool TryGetProductSku(ActionModel action, out string productSku)
		{
			productSku = string.Empty;
			
			// A SKU is taken only for a ProductPurchase action that is a CashProductPurchaseAction
			// with EnforceEmbeddedPrice false; any other action returns false with an empty SKU.
			if (action.Type == ActionType.ProductPurchase && action is CashProductPurchaseAction productPurchaseAction &&
				!productPurchaseAction.EnforceEmbeddedPrice)
			{
				productSku = productPurchaseAction.ProductSku;
				return true;
			}
			
			return false;
		}
	}
}
