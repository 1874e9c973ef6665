/*
 * Builds ButtonComponent models from DTOs. A button must carry an action, its label depends on
 * whether it sits inside a purchase component, and an unrecognized font falls back to MemphisBold.
 */
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.CashPurchases.Components;
using BB.Features.FeaturedSystem.Modules.ProductPurchases.IacPurchases.Components;

namespace BB.Features.FeaturedSystem.Modules.Button.Components
{
	public class ButtonComponentFactory : ComponentFactoryBase
	{
		public ButtonComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.Button;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			ComponentDataDto data = component.data;

			// An action value of 0 means the button has no action, which aborts creation with
			// InvalidComponentException.
			if (data.action == 0)
			{
				throw new InvalidComponentException(ComponentType.Button, "Button component should have an action!");
			}

			string label;
			// With a parent, the DTO's cta text is ignored and the label comes from the parent;
			// for example a cash purchase parent with CurrencySymbol "$" and Cost 5 yields "$5".
			if (parent != null)
			{
				if (parent is CashProductPurchaseComponent cashProductPurchaseComponent)
				{
					label = $"{cashProductPurchaseComponent.CurrencySymbol}{cashProductPurchaseComponent.Cost}";
				}
				else if (parent is IacProductPurchaseComponent iacPurchaseComponent)
				{
					// A null IAC cost becomes an empty label rather than null.
					label = iacPurchaseComponent.Cost ?? "";
				}
				else
				{
					// Any other parent type gives an empty label.
					label = string.Empty;
				}
			}
			else
			{
				label = data.cta;
			}

			FontName fontName = CommonFontsHelper.GetFontName(data.font);
			// Undefined covers fonts the helper doesn't recognize, including a missing font name.
			if (fontName == FontName.Undefined)
			{
				fontName = FontName.MemphisBold;
			}

			return new ButtonComponent(label, fontName, new ControlComponentProperties(data.state));
		}
	}
}
