using System;
using System.Globalization;

namespace lornerex.App
{
	/// <summary>
	/// Dated release-note text. Sorting puts newest first because CompareTo negates the date
	/// comparison.
	/// </summary>
	public class bbVersionText : lornerex.App.Localization.bbLoc, IComparable<bbVersionText>
	{
		public DateTime Date
		{
			get => date;
			set => date = value;
		}

		private DateTime date;

		public string Text => GetText();


		public bbVersionText(string locID, string dateYYYY_MM_DD, string text) : base(locID, text, lornerex.App.Localization.bbLocalizationPriority.Optional)
		{
			// The date comes from the hidden-string class: an accessor not yet resolved to text
			// (it returns its own name) leaves the date unset instead of failing the type's start.
			DateTime.TryParse(dateYYYY_MM_DD, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		}

		public bbVersionText(string locID, DateTime date, string text) : base(locID, text, lornerex.App.Localization.bbLocalizationPriority.Optional)
		{
			this.date = date;
		}

			public bbVersionText(string locID, string dateYYYY_MM_DD, string text, lornerex.App.Localization.bbLocalizationPriority priority, string description) : base(locID, text, priority, description)
		{
			DateTime.TryParse(dateYYYY_MM_DD, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
		}

		public int CompareTo(bbVersionText other)
		{
			if (other == null)
			{
				return 1;
			}

			// Negated so that List.Sort yields descending dates; a null other sorts before this
			// one.
			return -date.CompareTo(other.date);
		}
	}
}
