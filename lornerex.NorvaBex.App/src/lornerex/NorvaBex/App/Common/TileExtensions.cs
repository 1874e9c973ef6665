using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App.CustomUICommands;
using SkiaSharp;
using 쯒;

namespace lornerex.NorvaBex.App.Common
{
	/// <summary>The lines of a tile, over the main shell's building blocks (<see cref="쯨"/>).</summary>
	internal static class TileExtensions
	{
		public static SKColor WarningColor => 쯨.쯬;

		/// <summary>A header text.</summary>
		public static uiObject AddText(this uiObject c, out uiText text, string caption) => 쯨.AddSectionHeader(c, out text, caption);

		/// <summary>A panel of lines.</summary>
		public static uiObject AddObject(this uiObject c) => 쯨.AddPanel(c);

		public static uiButton SendCaptionButton(this uiObject c, string caption, Action<uiButton> onClick, bool selected, bool warning, bool danger, bool disabled)
			=> 쯨.쯒(c, caption, onClick, selected, warning, danger, disabled);

		/// <summary>A label and its value.</summary>
		public static uiObject SendValue(this uiObject c, string label, string? value) => 쯨.AddLabelValue(c, label, value ?? "");

		/// <summary>A text line in a colour.</summary>
		public static uiText SendValue(this uiObject c, string text, SKColor? color, bool bold) => 쯨.AddTextLine(c, text, color, bold);

		/// <summary>A separating line.</summary>
		public static void SendValueStrip(this uiObject c) => 쯨.AddSeparator(c);
	}

	/// <summary>The documents of a vehicle with their dates (<see cref="VehicleStatus.GetDocuments(VehicleDocuments?)"/>).</summary>
	internal static class VehicleDocumentHelper
	{
		public static IEnumerable<(string Name, DateTime ValidUntil)> TitlesAndDates(VehicleDocuments? c) => VehicleStatus.GetDocuments(c);
	}
}
