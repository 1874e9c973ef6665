/*
 * Immutable description of one decoration: its type, its asset path and its data payload. The
 * background, timer and validity queries delegate to the payload, so they depend on the current
 * time. Equality compares all three parts by value, which is what change detection between
 * snapshots relies on.
 */
using System;
using Core.Utils;

namespace BB.Features.TopPanel.Widgets.Decorations.Common.Models
{
    public class WidgetDecorationModel : IEquatable<WidgetDecorationModel>
    {
        public readonly string Type;
        public readonly string Asset;
        public readonly WidgetDecorationDataModel DataModel;

        public WidgetDecorationModel(string type, string asset, WidgetDecorationDataModel dataModel)
        {
            Type = type;
            Asset = asset;
            DataModel = dataModel;
        }

        /// <summary>
        /// True when the payload has a non-empty background state, such as the "sale" default that
        /// storeSale decorations receive.
        /// </summary>
        public bool HasBackground => !string.IsNullOrEmpty(DataModel.BackgroundState);
        
        public bool HasTimer => DataModel.IsTimerActive;

        public bool IsValid => DataModel.IsValid;

        public bool Equals(WidgetDecorationModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The payload is compared with its own value Equals rather than by reference.
            return Type == other.Type && Asset == other.Asset && DataModel.Equals(other.DataModel);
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

            return Equals((WidgetDecorationModel) obj);
        }

        public override int GetHashCode()
        {
            // Null fields contribute 0, which keeps the hash consistent with Equals.
            return ((((Type != null ? Type.GetHashCode() : 0) * 397) ^
                    (Asset != null ? Asset.GetHashCode() : 0)) * 397) ^
                   (DataModel != null ? DataModel.GetHashCode() : 0);
        }
    }
}
