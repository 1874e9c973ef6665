/*
 * Builds a button component whose label comes either from the DTO or from its parent purchase
 * component, with a font resolved from the DTO.
 */
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class ButtonComponentFactory : ComponentFactoryBase
	{
		public ButtonComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.Button;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			// An action value of 0 is rejected, so every built button carries an action.
			if (component.data.action == 0)
			{
				throw new InvalidComponentException(ComponentType.Button, "Button component should have an action!");
			}

			string text;
			// With a parent, the DTO's cta is ignored. A cash product shows symbol plus cost, so
			// "$" and 4.99 give "$4.99". An IAC product shows its cost, or empty when there is
			// none, and any other parent gives an empty label.
			if (parent != null)
			{
				if (parent is CashProductPurchaseComponent cashProduct)
				{
					text = cashProduct.CurrencySymbol + cashProduct.Cost;
				}
				else if (parent is IacProductPurchaseComponent iap)
				{
					text = iap.Cost ?? string.Empty;
				}
				else
				{
					text = string.Empty;
				}
			}
			else
			{
				text = component.data.cta;
			}

			FontName fontName = CommonFontsHelper.GetFontName(component.data.font);
			// Unrecognized font names fall back to MemphisBold.
			if (fontName == FontName.Unknown)
			{
				fontName = FontName.MemphisBold;
			}
			return new ButtonComponent(text, fontName);
		}
	}
}
