using lornerex.App.UI;
using SkiaSharp;
using 쯒;

namespace Shell
{
	/// <summary>The cards and colours of the "Shell" pages, over the main shell's building blocks (<see cref="쯨"/>).</summary>
	internal static class ShellUI
	{
		public static SKColor SkColor_Red => 쯨.쯦;

		public static SKColor SkColor_Blue_Secondary => AppColors.AccentNormal;

		/// <summary>A card with a header text.</summary>
		public static uiObject Create_Card(uiObject c, out uiText text, string title) => 쯨.AddSectionHeader(c, out text, title);

		/// <summary>A card (a panel of the page).</summary>
		public static uiObject Create_Card(uiObject c) => 쯨.AddPanel(c);

		/// <summary>A button line of a card.</summary>
		public static uiButton Setup_Card(uiObject card, string text, Action<uiButton> onClick, bool primary, bool arrow, bool warning, bool danger) => 쯨.쯒(card, text, onClick, primary, warning, danger);

		/// <summary>A text line of a card, in a colour.</summary>
		public static uiText Setup_Card(uiObject card, string text, SKColor? color, bool bold) => 쯨.AddTextLine(card, text, color, bold);
	}
}
