/*
 * Dynamic text component model holding the text, the resolved font, the cross-out settings and
 * optional input-field settings.
 */
using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Components
{
	public class DynamicTextComponent : ComponentModel
	{
		/// <summary>
		/// True exactly when an InputTextModel was supplied, which the factory does only for DTOs
		/// marked as input.
		/// </summary>
		public bool IsInput => InputText != null;

		public readonly string Text;
		public readonly FontName Font;
		public readonly InputTextModel InputText;
		public readonly CrossOutModel CrossOutModel;

		public DynamicTextComponent(string text, FontName font, CrossOutModel crossOutModel, InputTextModel inputText) : base(ComponentType.DynamicText)
		{
			Text = text;
			Font = font;
			CrossOutModel = crossOutModel;
			InputText = inputText;
		}
	}
}
