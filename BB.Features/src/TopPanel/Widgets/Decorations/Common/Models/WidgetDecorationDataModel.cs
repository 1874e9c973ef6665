/*
 * Immutable payload of one decoration: when it ends, whether it shows a countdown and which
 * background state to use. Timer activity and validity are computed against Time.Now on every
 * read. The same instance can therefore go from valid to invalid as time passes. Equality compares
 * all three fields by value, so identical payloads from separate conversions count as equal.
 */
using System;
using Core.Utils;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Models
{
    public class WidgetDecorationDataModel : IEquatable<WidgetDecorationDataModel>
    {
        /// <summary>
        /// Shared default for decorations without data; because showTimer is false, it is always
        /// valid.
        /// </summary>
        public static readonly WidgetDecorationDataModel Empty =
            new WidgetDecorationDataModel(DateTime.MinValue, false, string.Empty);

        private readonly bool _showTimer;

        public readonly DateTime DateEnd;
        public readonly string BackgroundState;

        public WidgetDecorationDataModel(DateTime dateEnd, bool showTimer, string backgroundState)
        {
            DateEnd = dateEnd;
            BackgroundState = backgroundState;
            _showTimer = showTimer;
        }

        /// <summary>
        /// Holds only while a timer is requested and the end is still ahead; for example, an end
        /// five minutes away with showTimer set gives true, and after the end it gives false.
        /// </summary>
        public bool IsTimerActive => _showTimer && DateEnd > Time.Now;

        /// <summary>
        /// Decorations without a timer never expire; those with a timer stay valid until DateEnd.
        /// </summary>
        public bool IsValid => !_showTimer || DateEnd > Time.Now;

        public bool Equals(WidgetDecorationDataModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Includes the private _showTimer flag; string == treats two null backgrounds as
            // equal.
            return DateEnd.Equals(other.DateEnd) && _showTimer == other._showTimer &&
                   BackgroundState == other.BackgroundState;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((WidgetDecorationDataModel) obj);
        }

        public override int GetHashCode()
        {
            // Combines the fields with a multiply-by-397 and XOR pattern, and a null background
            // contributes 0.
            return (((DateEnd.GetHashCode() * 397) ^ _showTimer.GetHashCode()) * 397) ^
                   (BackgroundState != null ? BackgroundState.GetHashCode() : 0);
        }
    }
}
