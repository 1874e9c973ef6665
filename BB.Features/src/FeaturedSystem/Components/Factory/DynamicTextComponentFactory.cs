/*
 * Builds a dynamic text component from the DTO's text and the font resolved from its font name.
 * Unlike the button factory, an unknown font is passed on as it is, with no fallback.
 */
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class DynamicTextComponentFactory : ComponentFactoryBase
	{
		public DynamicTextComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.DynamicText;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			var data = component.data;
			FontName fontName = CommonFontsHelper.GetFontName(data.font);
			return new DynamicTextComponent(data.text, fontName);
		}
	}
}
