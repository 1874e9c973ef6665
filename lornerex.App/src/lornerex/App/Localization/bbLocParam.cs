/*
 * Wraps one value for insertion into localized text, storing it as an invariant-culture string
 * together with a type and a format key, and renders it for a given language only when ToString is
 * called. The static factories write numbers with the invariant culture and dates with the
 * round-trip "O" pattern. The constructor rejects non-empty values that would not parse back under
 * those same rules. ToString builds a CultureInfo from the language code, FormatValue picks a
 * formatter by Type, and each formatter matches the upper-cased Format against fixed keys before
 * treating it as a .NET format string. Unit words and bool words come from the static bbLoc
 * fields, resolved per language through GetText.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace lornerex.App.Localization
{
	/// <summary>
	/// Represent an data parameter included for localization
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class bbLocParam
	{
		/// <summary>
		/// Chooses the formatter in FormatValue; a value outside the four handled kinds is returned
		/// unformatted.
		/// </summary>
		public bbLocParamType Type { get; set; }
		/// <summary>
		/// Invariant-culture text rather than display text: numbers such as "1.5", dates in
		/// round-trip form, bools as "True" or "False". The setter does no validation, so a
		/// formatter that cannot parse the value returns it as it is.
		/// </summary>
		public string Value { get; set; }
		/// <summary>
		/// Matched case-insensitively against the keys in the formatters, because they upper-case
		/// it first. Anything unmatched is used as a .NET format string, or as a composite pattern
		/// for strings.
		/// </summary>
		public string Format { get; set; }


		/// <summary>
		/// Constructor
		/// </summary>
		public bbLocParam()
		{
			// Empty text with the TEXT format renders as an empty string whatever the language.
			Type = bbLocParamType.String;
			Value = "";
			Format = "TEXT";
		}

		public bbLocParam(bbLocParamType type, string value, string format = null)
		{
			Type = type;
			// A null format takes the per-type default, so Number(3.7) without a format gets COUNT
			// and later renders as "3", because COUNT casts to int.
			Format = format ?? GetDefaultFormat(type);
			// Throws ArgumentException if a non-empty value does not parse for its type; null and
			// empty values are stored unchecked.
			Value = ValidateInvariantValue(type, value);
		}

		/// <summary>
		/// Get localized string representation
		/// </summary>
		/// <param name="language">Language culture code</param>
		/// <returns>Formatted localized text</returns>
		public string ToString(string language)
		{
			// An unknown culture name makes the CultureInfo constructor throw before any
			// formatting. The raw language code is passed on as well, because the bbLoc lookups
			// take the code rather than the culture.
			var culture = new CultureInfo(language);
			return FormatValue(language, culture);
		}

		/// <summary>
		/// Return string representation in current language
		/// </summary>
		public override string ToString()
		{
			// Uses the language currently selected in bbApp.Loc, so the same parameter renders
			// differently after that language changes.
			return ToString(bbApp.Loc.CurrentLanguage);
		}
		#region Static Methods for Time

		/// <summary>
		/// Create parameter for minutes in HH:MM format
		/// </summary>
		public static bbLocParam MinToHHMM(double minutes)
				=> new bbLocParam(bbLocParamType.Number, minutes.ToString(CultureInfo.InvariantCulture), "HHMM");

		/// <summary>
		/// Create parameter for minutes in hours and minutes format
		/// </summary>
		public static bbLocParam MinToHM(double minutes)
				=> new bbLocParam(bbLocParamType.Number, minutes.ToString(CultureInfo.InvariantCulture), "HM");

		/// <summary>
		/// Create parameter for minutes in short format (1h 30m)
		/// </summary>
		public static bbLocParam MinToHMShort(double minutes)
				=> new bbLocParam(bbLocParamType.Number, minutes.ToString(CultureInfo.InvariantCulture), "HM_SHORT");

		/// <summary>
		/// Create parameter for minutes in long format (1 hour 30 minutes)
		/// </summary>
		public static bbLocParam MinToHMLong(double minutes)
				=> new bbLocParam(bbLocParamType.Number, minutes.ToString(CultureInfo.InvariantCulture), "HM_LONG");

		/// <summary>
		/// Create parameter for minutes in days, hours and minutes format
		/// </summary>
		public static bbLocParam MinToDHM(double minutes)
				=> new bbLocParam(bbLocParamType.Number, minutes.ToString(CultureInfo.InvariantCulture), "DHM");

		/// <summary>
		/// Create parameter for minutes in days and HH:MM format
		/// </summary>
		public static bbLocParam MinToDHMM(double minutes)
				=> new bbLocParam(bbLocParamType.Number, minutes.ToString(CultureInfo.InvariantCulture), "DDHHMM");

		/// <summary>
		/// Create parameter for seconds in HH:MM:SS format
		/// </summary>
		public static bbLocParam SecToHHMMSS(double seconds)
				=> new bbLocParam(bbLocParamType.Number, seconds.ToString(CultureInfo.InvariantCulture), "HHMMSS");

		/// <summary>
		/// Create parameter for seconds in hours, minutes and seconds format
		/// </summary>
		public static bbLocParam SecToHMS(double seconds)
				=> new bbLocParam(bbLocParamType.Number, seconds.ToString(CultureInfo.InvariantCulture), "HMS");

		/// <summary>
		/// Create parameter for seconds in long format
		/// </summary>
		public static bbLocParam SecToHMSLong(double seconds)
				=> new bbLocParam(bbLocParamType.Number, seconds.ToString(CultureInfo.InvariantCulture), "HMS_LONG");
		#endregion

		#region Static Methods for Number formats

		/// <summary>
		/// Create parameter for number with count format
		/// </summary>
		public static bbLocParam Count(int count)
				=> new bbLocParam(bbLocParamType.Number, count.ToString(CultureInfo.InvariantCulture), "COUNT");

		/// <summary>
		/// Create parameter for number with currency format
		/// </summary>
		public static bbLocParam Currency(decimal amount)
				=> new bbLocParam(bbLocParamType.Number, amount.ToString(CultureInfo.InvariantCulture), "CURRENCY");

		/// <summary>
		/// Create parameter for number with percentage format
		/// </summary>
		public static bbLocParam Percentage(double percent)
				=> new bbLocParam(bbLocParamType.Number, percent.ToString(CultureInfo.InvariantCulture), "PERCENTAGE");

		/// <summary>
		/// Create parameter for number with decimal places
		/// </summary>
		public static bbLocParam Decimal(double number, int decimalPlaces = 2)
				=> new bbLocParam(bbLocParamType.Number, number.ToString(CultureInfo.InvariantCulture), $"DECIMAL:{decimalPlaces}");

		#endregion



		#region Static Methods for DateTime formats

		/// <summary>
		/// Create parameter for DateTime with date-only format
		/// </summary>
		public static bbLocParam Date(DateTime date)
				=> new bbLocParam(bbLocParamType.DateTime, date.ToString("O"), "DATE");

		/// <summary>
		/// Create parameter for DateTime with time-only format
		/// </summary>
		public static bbLocParam Time(DateTime time)
				=> new bbLocParam(bbLocParamType.DateTime, time.ToString("O"), "TIME");

		/// <summary>
		/// Create parameter for DateTime with date and time format
		/// </summary>
		public static bbLocParam DateTime(DateTime dateTime)
				=> new bbLocParam(bbLocParamType.DateTime, dateTime.ToString("O"), "DATETIME");


		/// <summary>
		/// Create parameter for DateTime with date and time format and seconds
		/// </summary>
		public static bbLocParam DateTimeWithSeconds(DateTime dateTime)
				=> new bbLocParam(bbLocParamType.DateTime, dateTime.ToString("O"), "DATETIMESEC");
		#endregion


		#region Static Methods for String formats

		/// <summary>
		/// Create parameter for string with normal text format
		/// </summary>
		public static bbLocParam Text(string text)
				=> new bbLocParam(bbLocParamType.String, text, "TEXT");

		/// <summary>
		/// Create parameter for string with uppercase format
		/// </summary>
		public static bbLocParam Upper(string text)
				=> new bbLocParam(bbLocParamType.String, text, "UPPER");

		/// <summary>
		/// Create parameter for string with lowercase format
		/// </summary>
		public static bbLocParam Lower(string text)
				=> new bbLocParam(bbLocParamType.String, text, "LOWER");

		/// <summary>
		/// Create parameter for string with title case format
		/// </summary>
		public static bbLocParam Title(string text)
				=> new bbLocParam(bbLocParamType.String, text, "TITLE");

		#endregion


		#region Static Methods for Bool format
		/// <summary>
		/// Create parameter for bool with Yes/No format
		/// </summary>
		public static bbLocParam YesNo(bool value)
				=> new bbLocParam(bbLocParamType.Bool, value.ToString(), "YESNO");

		/// <summary>
		/// Create parameter for bool with True/False format
		/// </summary>
		public static bbLocParam TrueFalse(bool value)
				=> new bbLocParam(bbLocParamType.Bool, value.ToString(), "TRUEFALSE");

		/// <summary>
		/// Create parameter for bool with On/Off format
		/// </summary>
		public static bbLocParam OnOff(bool value)
				=> new bbLocParam(bbLocParamType.Bool, value.ToString(), "ONOFF");


		#endregion

		#region Static Methods for Custom format

		/// <summary>
		/// Create parameter for number with custom format
		/// </summary>
		public static bbLocParam Number(double number, string format = null)
				=> new bbLocParam(bbLocParamType.Number, number.ToString(CultureInfo.InvariantCulture), format);

		/// <summary>
		/// Create parameter for DateTime with custom format
		/// </summary>
		public static bbLocParam DateTimeFormat(DateTime dateTime, string format = null)
				=> new bbLocParam(bbLocParamType.DateTime, dateTime.ToString("O"), format);

		/// <summary>
		/// Create parameter for string with custom format
		/// </summary>
		public static bbLocParam StringFormat(string value, string format = null)
				=> new bbLocParam(bbLocParamType.String, value, format);

		#endregion

		/// <summary>
		/// Splits the work by what each formatter needs: the language code goes to those that look
		/// up bbLoc texts, and the CultureInfo goes to those that use .NET culture formatting.
		/// </summary>
		private string FormatValue(string language, CultureInfo culture)
		{
			// SYSTÉM: Formátuje invariant hodnotu podle jazyka a formátu
			switch (Type)
			{
				case bbLocParamType.Number:
					return FormatNumber(Value, Format, language, culture);

				case bbLocParamType.String:
					return FormatString(Value, Format, culture);

				case bbLocParamType.DateTime:
					return FormatDateTime(Value, Format, culture);

				case bbLocParamType.Bool:
					return FormatBool(Value, Format, language);

				default:
					return Value;
			}
		}

		private string FormatNumber(string value, string format, string language, CultureInfo culture)
		{
			// Parses with NumberStyles.Any and the invariant culture, the same way the factories
			// wrote the value; an unparsable value such as an empty string is returned as it is.
			if (!double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
				return value;

			// PERCENTAGE divides by 100 because "P1" multiplies by 100, so 12.5 becomes 0.125 and
			// prints as 12.5 with the culture's percent sign. DECIMAL:3 takes the text after the
			// 8-character prefix and gives "N3"; an unparsable suffix falls back to N2. A null
			// format matches no key and reaches TryCustomNumberFormat, which gives the general
			// number form.
			return format?.ToUpper() switch
			{
				"HHMM" => FormatMinutesToHHMM(number),
				"HM" => FormatMinutesToHM(number, language),
				"HM_SHORT" => FormatMinutesToHMShort(number, language),
				"HM_LONG" => FormatMinutesToHMLong(number, language),
				"DHM" => FormatMinutesToDHM(number, language),
				"DDHHMM" => FormatMinutesToDDHHMM(number, language),
				"HHMMSS" => FormatSecondsToHHMMSS(number),
				"HMS" => FormatSecondsToHMS(number, language),
				"HMS_LONG" => FormatSecondsToHMSLong(number, language),
				"COUNT" => ((int)number).ToString(culture),
				"CURRENCY" => number.ToString("C", culture),
				"PERCENTAGE" => (number / 100).ToString("P1", culture),
				var f when f?.StartsWith("DECIMAL:") == true =>
					int.TryParse(f.Substring(8), out var dec) ? number.ToString($"N{dec}", culture) : number.ToString("N2", culture),
				_ => TryCustomNumberFormat(number, format, culture)
			};
		}

		private string FormatDateTime(string value, string format, CultureInfo culture)
		{
			// RoundtripKind keeps the DateTimeKind written by the "O" pattern, so a UTC or local
			// value is not shifted while parsing; unparsable text is returned unchanged.
			if (!System.DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dateTime))
				return value;

			// d, t, g and G are the culture's short date, short time, short date with short time,
			// and short date with long time patterns; ISO8601 ignores the culture and returns the
			// round-trip form.
			return format?.ToUpper() switch
			{
				"DATE" => dateTime.ToString("d", culture),
				"TIME" => dateTime.ToString("t", culture),
				"DATETIME" => dateTime.ToString("g", culture),
				"DATETIMESEC" => dateTime.ToString("G", culture),
				"ISO8601" => dateTime.ToString("O"),
				_ => TryCustomDateTimeFormat(dateTime, format, culture)
			};
		}


		private string FormatString(string value, string format, CultureInfo culture)
		{
			// Upper-cased only for matching; the custom branch receives the original format
			// string.
			var f = format?.ToUpper();
			switch (f)
			{
				// A null format lands here too, so the text is returned unchanged.
				case "TEXT" or null:
					return value;
				case "UPPER":
					return value.ToUpper();
				case "LOWER":
					return value.ToLower();
				case "TITLE":
					// Lower-casing first lets ToTitleCase change all-caps words, which it
					// otherwise leaves as they are: "HELLO world" becomes "Hello World".
					return culture.TextInfo.ToTitleCase(value.ToLower());
				case "TRIM":
					return value.Trim();
				default:
					// Uses the format as a composite pattern with the value as {0}, so "[{0}]"
					// gives "[abc]"; a malformed pattern falls back to the plain value.
					return TryCustomStringFormat(value, format, culture);
			}
		}


		private string FormatBool(string value, string format, string language)
		{
			// bool.TryParse accepts "True" and "False" in any letter case, which is what
			// bool.ToString produced in the factories; any other text is returned unchanged.
			if (!bool.TryParse(value, out var boolValue))
				return value;

			// The word pairs come from the bbLoc fields for the given language. "10" gives the
			// digit form, and any other format gives the text "True" or "False".
			return format?.ToUpper() switch
			{
				"YESNO" => boolValue ? LOC_BoolYes.GetText(language) : LOC_BoolNo.GetText(language),
				"TRUEFALSE" => boolValue ? LOC_BoolTrue.GetText(language) : LOC_BoolFalse.GetText(language),
				"ONOFF" => boolValue ? LOC_BoolOn.GetText(language) : LOC_BoolOff.GetText(language),
				"10" => boolValue ? "1" : "0",
				_ => boolValue.ToString()
			};
		}




		private string FormatMinutesToHHMM(double totalMinutes)
		{
			// Hours are not wrapped at 24 and fractions are cut off: 125 minutes gives 02:05, 1500
			// gives 25:00 and 90.9 gives 01:30.
			var hours = (int)(totalMinutes / 60);
			var minutes = (int)(totalMinutes % 60);
			return $"{hours:D2}:{minutes:D2}";
		}

		private string FormatMinutesToHM(double totalMinutes, string language)
		{
			var hours = (int)(totalMinutes / 60);
			var minutes = (int)(totalMinutes % 60);
			// Zero parts are dropped, so 60 gives only the hours part and 0 gives a single
			// zero-minutes part. Parts are joined with a space, and each unit follows its number
			// with no space.
			var parts = new List<string>();

			if (hours > 0) parts.Add($"{hours}{LOC_HoursShort.GetText(language)}");
			if (minutes > 0) parts.Add($"{minutes}{LOC_MinutesShort.GetText(language)}");
			if (parts.Count == 0) parts.Add("0" + $"{LOC_MinutesShort.GetText(language)}");

			return string.Join(" ", parts);
		}

		/// <summary>
		/// Same layout as FormatMinutesToHM, but with the very short unit texts.
		/// </summary>
		private string FormatMinutesToHMShort(double totalMinutes, string language)
		{
			var hours = (int)(totalMinutes / 60);
			var minutes = (int)(totalMinutes % 60);
			var parts = new List<string>();

			if (hours > 0) parts.Add($"{hours}{LOC_HoursVeryShort.GetText(language)}");
			if (minutes > 0) parts.Add($"{minutes}{LOC_MinutesVeryShort.GetText(language)}");
			if (parts.Count == 0) parts.Add("0" + LOC_MinutesVeryShort.GetText(language));

			return string.Join(" ", parts);
		}

		/// <summary>
		/// Full-word variant with a space between each number and its unit, so 90 gives 1 and the
		/// hours word, then 30 and the minutes word.
		/// </summary>
		private string FormatMinutesToHMLong(double totalMinutes, string language)
		{
			var hours = (int)(totalMinutes / 60);
			var minutes = (int)(totalMinutes % 60);
			var parts = new List<string>();

			if (hours > 0) parts.Add($"{hours} {LOC_Hours.GetText(language)}");
			if (minutes > 0) parts.Add($"{minutes} {LOC_Minutes.GetText(language)}");
			if (parts.Count == 0) parts.Add("0 " + LOC_Minutes.GetText(language));

			return string.Join(" ", parts);
		}

		private string FormatMinutesToDHM(double totalMinutes, string language)
		{
			// Minutes come from totalMinutes % 60, which equals the remainder within the hour
			// because 1440 is a multiple of 60. For example, 1530 gives 1 day, (1530 % 1440) / 60
			// = 1 hour and 30 minutes.
			var days = (int)(totalMinutes / 1440);
			var hours = (int)((totalMinutes % 1440) / 60);
			var minutes = (int)(totalMinutes % 60);
			var parts = new List<string>();

			if (days > 0) parts.Add($"{days}{LOC_DaysShort.GetText(language)}");
			if (hours > 0) parts.Add($"{hours}{LOC_HoursShort.GetText(language)}");
			if (minutes > 0) parts.Add($"{minutes}{LOC_MinutesShort.GetText(language)}");
			if (parts.Count == 0) parts.Add("0" + LOC_MinutesShort.GetText(language));

			return string.Join(" ", parts);
		}

		private string FormatMinutesToDDHHMM(double totalMinutes, string language)
		{
			var days = (int)(totalMinutes / 1440);
			var hours = (int)((totalMinutes % 1440) / 60);
			var minutes = (int)(totalMinutes % 60);

			// Without whole days the result matches FormatMinutesToHHMM. With days, the hours stay
			// below 24 because they are taken from the remainder after whole days: 1530 gives 1
			// with the short day text, then 01:30.
			return days > 0
				? $"{days}{LOC_DaysShort.GetText(language)} {hours:D2}:{minutes:D2}"
				: $"{hours:D2}:{minutes:D2}";
		}

		private string FormatSecondsToHHMMSS(double totalSeconds)
		{
			// 3725 seconds gives 1 hour, 125 / 60 = 2 minutes and 5 seconds, so 01:02:05; hours
			// are not wrapped at 24.
			var hours = (int)(totalSeconds / 3600);
			var minutes = (int)((totalSeconds % 3600) / 60);
			var seconds = (int)(totalSeconds % 60);
			return $"{hours:D2}:{minutes:D2}:{seconds:D2}";
		}

		private string FormatSecondsToHMS(double totalSeconds, string language)
		{
			var hours = (int)(totalSeconds / 3600);
			var minutes = (int)((totalSeconds % 3600) / 60);
			var seconds = (int)(totalSeconds % 60);
			// As in the minute formatters, zero parts are left out and an all-zero value becomes a
			// single zero-seconds part, so 3605 gives an hours part and a seconds part with no
			// minutes part.
			var parts = new List<string>();

			if (hours > 0) parts.Add($"{hours}{LOC_HoursShort.GetText(language)}");
			if (minutes > 0) parts.Add($"{minutes}{LOC_MinutesShort.GetText(language)}");
			if (seconds > 0) parts.Add($"{seconds}{LOC_SecondsShort.GetText(language)}");
			if (parts.Count == 0) parts.Add("0" + LOC_SecondsShort.GetText(language));

			return string.Join(" ", parts);
		}

		/// <summary>
		/// Full-word variant of FormatSecondsToHMS, with a space between each number and its unit.
		/// </summary>
		private string FormatSecondsToHMSLong(double totalSeconds, string language)
		{
			var hours = (int)(totalSeconds / 3600);
			var minutes = (int)((totalSeconds % 3600) / 60);
			var seconds = (int)(totalSeconds % 60);
			var parts = new List<string>();

			if (hours > 0) parts.Add($"{hours} {LOC_Hours.GetText(language)}");
			if (minutes > 0) parts.Add($"{minutes} {LOC_Minutes.GetText(language)}");
			if (seconds > 0) parts.Add($"{seconds} {LOC_Seconds.GetText(language)}");
			if (parts.Count == 0) parts.Add("0 " + LOC_Seconds.GetText(language));

			return string.Join(" ", parts);
		}

		private string TryCustomNumberFormat(double value, string format, CultureInfo culture)
		{
			// If ToString rejects the format with an exception, the culture's default number text
			// is returned instead.
			try { return value.ToString(format, culture); } catch { return value.ToString(culture); }
		}

		private string TryCustomDateTimeFormat(DateTime value, string format, CultureInfo culture)
		{
			// A single-character format that is not a standard DateTime specifier, such as "x",
			// throws; the culture's default date and time text is used then.
			try { return value.ToString(format, culture); } catch { return value.ToString(culture); }
		}

		private string TryCustomStringFormat(string value, string format, CultureInfo culture)
		{
			try { return string.Format(culture, format, value); } catch { return value; }
		}

		/// <summary>
		/// Unit words for the minute and second formatters, looked up per language through GetText.
		/// The short and very short forms are appended with no space, and the full forms after a
		/// space.
		/// </summary>
		public static bbLoc LOC_Hours = new bbLoc("sys.format.hours", "hodin", bbLocalizationPriority.Ever, "jednotka času za číslem, plný tvar (např. „5 hodin\")");
		public static bbLoc LOC_HoursShort = new bbLoc("sys.format.hours.short", "hod", bbLocalizationPriority.Ever, "jednotka času za číslem, zkratka (např. „5 hod\")");
		public static bbLoc LOC_HoursVeryShort = new bbLoc("sys.format.hours.very_short", "h", bbLocalizationPriority.Ever, "jednotka času za číslem, nejkratší symbol bez mezery (např. „5h\")");

		public static bbLoc LOC_Minutes = new bbLoc("sys.format.minutes", "minut", bbLocalizationPriority.Ever, "jednotka času za číslem, plný tvar (např. „30 minut\")");
		public static bbLoc LOC_MinutesShort = new bbLoc("sys.format.minutes.short", "min", bbLocalizationPriority.Ever, "jednotka času za číslem, zkratka (např. „30 min\")");
		public static bbLoc LOC_MinutesVeryShort = new bbLoc("sys.format.minutes.very_short", "m", bbLocalizationPriority.Ever, "jednotka času za číslem, nejkratší symbol bez mezery (např. „30m\")");

		public static bbLoc LOC_Seconds = new bbLoc("sys.format.seconds", "sekund", bbLocalizationPriority.Ever, "jednotka času za číslem, plný tvar (např. „45 sekund\")");
		public static bbLoc LOC_SecondsShort = new bbLoc("sys.format.seconds.short", "sek", bbLocalizationPriority.Ever, "jednotka času za číslem, zkratka (např. „45 sek\")");
		public static bbLoc LOC_SecondsVeryShort = new bbLoc("sys.format.seconds.very_short", "s", bbLocalizationPriority.Ever, "jednotka času za číslem, nejkratší symbol bez mezery (např. „45s\")");

		public static bbLoc LOC_Days = new bbLoc("sys.format.days", "dní", bbLocalizationPriority.Ever, "jednotka času za číslem, plný tvar (např. „30 dní\")");
		public static bbLoc LOC_DaysShort = new bbLoc("sys.format.days.short", "d", bbLocalizationPriority.Ever, "jednotka času za číslem, nejkratší symbol bez mezery (např. „30d\")");

		/// <summary>
		/// Word pairs for the YESNO, TRUEFALSE and ONOFF bool formats.
		/// </summary>
		public static bbLoc LOC_BoolYes = new bbLoc("sys.format.bool.yes", "Ano", bbLocalizationPriority.Ever, "boolean hodnota - kladná odpověď ano/ne");
		public static bbLoc LOC_BoolNo = new bbLoc("sys.format.bool.no", "Ne", bbLocalizationPriority.Ever, "boolean hodnota - záporná odpověď ano/ne");
		public static bbLoc LOC_BoolTrue = new bbLoc("sys.format.bool.true", "Pravda", bbLocalizationPriority.Ever, "boolean hodnota - logická pravda (pravda/nepravda)");
		public static bbLoc LOC_BoolFalse = new bbLoc("sys.format.bool.false", "Nepravda", bbLocalizationPriority.Ever, "boolean hodnota - logická nepravda (pravda/nepravda)");
		public static bbLoc LOC_BoolOn = new bbLoc("sys.format.bool.on", "Zapnuto", bbLocalizationPriority.Ever, "boolean stav přepínače - zapnuto");
		public static bbLoc LOC_BoolOff = new bbLoc("sys.format.bool.off", "Vypnuto", bbLocalizationPriority.Ever, "boolean stav přepínače - vypnuto");



		/// <summary>
		/// Used only when the constructor gets a null format. The Number default is COUNT, which
		/// casts the value to an integer.
		/// </summary>
		private string GetDefaultFormat(bbLocParamType type)
		{
			return type switch
			{
				bbLocParamType.Number => "COUNT",
				bbLocParamType.String => "TEXT",
				bbLocParamType.DateTime => "DATETIME",
				bbLocParamType.Bool => "TRUEFALSE",
				_ => "TEXT"
			};
		}

		private string ValidateInvariantValue(bbLocParamType type, string value)
		{
			// Null and empty values pass unchecked, and String-typed values are never checked. The
			// Number, DateTime and Bool formatters then return such values unchanged because
			// parsing fails.
			if (string.IsNullOrEmpty(value))
				return value;

			switch (type)
			{
				case bbLocParamType.Number:
					// Uses the same parse rules as FormatNumber, so a value accepted here can be
					// read there.
					if (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out _))
						return value;
					throw new ArgumentException($"Invalid invariant number format: {value}");

				case bbLocParamType.DateTime:
					// Uses the same parse call as FormatDateTime, so an accepted value keeps its
					// DateTimeKind when it is formatted.
					if (System.DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out _))
						return value;
					throw new ArgumentException($"Invalid invariant datetime format: {value}");

				case bbLocParamType.Bool:
					if (bool.TryParse(value, out _))
						return value;
					throw new ArgumentException($"Invalid bool format: {value}");

				default:
					return value;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is not bbLocParam other)
				return false;

			// Compares the stored strings, not the parsed values: "1.0" and "1" with the same
			// format are different parameters, even though COUNT renders both as 1.
			return Type == other.Type &&
						 Value == other.Value &&
						 Format == other.Format;
		}

		public override int GetHashCode()
		{
			// Built from the same three properties as Equals. All three have public setters, so
			// changing one after the object is stored in a hash-based collection changes its hash.
			return HashCode.Combine(Type, Value, Format);
		}
	}
}
