/*
 * Preload model for a button: keeps the typed ButtonComponent beside the base model and carries
 * the Product set by ButtonComponentPreloader, which stays null when no lookup applies.
 */
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using InAppPurchases;

namespace BB.Features.FeaturedSystem.Modules.Button.Preloading
{
	public class PreloadButtonComponentModel : PreloadComponentModel
	{
		public readonly ButtonComponent ButtonComponent;

		public PreloadButtonComponentModel(ButtonComponent component) : base(component)
		{
			ButtonComponent = component;
		}
		
		public Product Product { get; set; }
	}
}
