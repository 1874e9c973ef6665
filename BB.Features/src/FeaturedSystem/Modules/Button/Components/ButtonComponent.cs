using BB.Features.Assets.Common;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Modules.Button.Components
{
	/// <summary>
	/// Button component model whose label, font and control properties are fixed at construction.
	/// </summary>
	public class ButtonComponent : ComponentModel
	{
		public readonly string Label;
		public readonly FontName Font;
		public readonly ControlComponentProperties ControlComponentProperties;

		/// <summary>
		/// Disabled is the only mutable field; it starts false and is changed after construction.
		/// </summary>
		public bool Disabled;

		public ButtonComponent(string label, FontName font, ControlComponentProperties controlComponentProperties) : base(ComponentType.Button)
		{
			Label = label;
			Font = font;
			ControlComponentProperties = controlComponentProperties;
		}
	}
}
