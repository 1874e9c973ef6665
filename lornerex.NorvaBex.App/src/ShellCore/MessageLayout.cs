/*
 * Static display helpers for messages: turns a message's begin and end times into local-time text
 * with a duration, maps a severity to its icon, and holds localized captions and colors that are
 * built once when the class is first used.
 */
using System;
using lornerex.App;

using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using SkiaSharp;


namespace ShellCore
{
	static class MessageLayout
	{
		private const String WidthSpec = "30x";

		// VALUES

		private static readonly bbLoc locTextCaption = new bbLoc(a.nj.쮉찀(), a.nj.쮉쮹(), bbLocalizationPriority.High, a.nj.쮉쮩());
		private static readonly bbLoc locTextHint = new bbLoc(a.nj.쮉쮢(), a.nj.쮉쯣(), bbLocalizationPriority.High, a.nj.쮉쯦());
		private static readonly bbLoc locActionCaption = new bbLoc(a.nj.쮉쯬(), a.nj.쮉쮲(), bbLocalizationPriority.High, a.nj.쮉쮝());
		private static readonly bbLoc locActionDoneCaption = new bbLoc(a.nj.쮉쯶(), a.nj.쮉쮯(), bbLocalizationPriority.High, a.nj.쮉쮮());
		private static readonly bbLoc locPrimaryCaption = new bbLoc(a.nj.쮉쯸(), a.nj.쮉쮨(), bbLocalizationPriority.High, a.nj.쮉쮫());
		private static readonly bbLoc locSpecialCaption = new bbLoc(a.nj.쮉쯼(), a.nj.쮉쯻(), bbLocalizationPriority.High, a.nj.쮉쯑());
		private static readonly bbLoc locStatusText = new bbLoc(a.nj.쮉쯰(), a.nj.쮉쮺(), bbLocalizationPriority.High, a.nj.쮉쯏());
		private static readonly bbLoc locTitleFormat = new bbLoc(a.nj.쮉쮗(), a.nj.쮉쯞(), bbLocalizationPriority.High, a.nj.쮉쮄());
		private static readonly bbLoc locExtra = new bbLoc(a.nj.쮉쯫(), a.nj.쮉쮣(), bbLocalizationPriority.High, a.nj.쮉쯎());

		/// <summary>
		/// An unset begin time (DateTime.MinValue) gives a fixed text; otherwise the local begin
		/// time is shown. The end time and its duration are added only when the end is set and
		/// later than the begin, so a 10:00 to 11:30 message also gets a 1:30 span from
		/// ToSmartString.
		/// </summary>
		public static String FormatTimeRange(Message c)
		{
			if (c.TimeBegin == DateTime.MinValue) return a.nj.쮉쮉();
			var rv = c.TimeBegin.ToLocalTime().ToString(a.nj.쮉쯪());
			// An end equal to or before the begin would give a zero or negative duration, so the
			// begin time is shown alone.
			if (c.TimeEnd == DateTime.MinValue || c.TimeEnd <= c.TimeBegin) return rv;
			return rv + a.nj.쮉쮜() + c.TimeEnd.ToLocalTime().ToString(a.nj.쮉쯪()) + a.nj.쮉쯛() + (c.TimeEnd - c.TimeBegin).ToSmartString(true, 72, false) + a.nj.쯊();
		}

		/// <summary>
		/// Unknown severity values give null, so callers must allow for a missing icon.
		/// </summary>
		public static RES_BITMAP GetSeverityBitmap(MessageSeverity c) =>
				c switch
				{
					MessageSeverity.Info => ShellImages.쮺,
					MessageSeverity.Warning => ShellImages.쯏,
					MessageSeverity.Error => ShellImages.쮗,
					MessageSeverity.Critical => ShellImages.쯞,
					_ => null
				};

		/// <summary>
		/// SKColor.Parse runs during type initialization, so an unparsable color string fails the
		/// whole class the first time it is used.
		/// </summary>
		private static readonly SKColor colorText = SKColor.Parse(a.nj.쮉쮻());
		private static readonly SKColor colorMoreText = SKColor.Parse(a.nj.쮉쯀());
		private static readonly SKColor colorButtonHover = SKColor.Parse(a.nj.쮉쮅());
		private static readonly SKColor colorButtonPressed = SKColor.Parse(a.nj.쮉쯟());
	}
} // rt
