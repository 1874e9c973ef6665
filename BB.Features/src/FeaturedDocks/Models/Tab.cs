/*
 * Describes a dock tab as mutable public fields: label, icon, pages, lock flag, linked feature,
 * skin and layout, with derived flags for pages, layout and custom skin. Equality is by value, and
 * pages are compared element by element in order. The linked feature counts only through its
 * UniqueId, so two tabs that hold different FeatureModel objects with the same UniqueId are equal.
 * The hash uses the same fields and hashes the pages in order, so equal tabs hash alike.
 */
using System;
using System.Linq;

using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;

namespace BB.Features.FeaturedDocks.Models
{
    public class Tab : IEquatable<Tab>
    {
        public int Id;
        public string Label;
        public Icon Icon;
        public int MaxItems;
        public bool HideLinkOnEmpty;
        public string DefaultBg;
        public Page[] Pages;
        public bool IsLocked;
        public FeatureModel Feature;
        public string SkinName;
        public string Description;
        public TabLayoutType LayoutType;

        /// <summary>
        /// Reads Pages.Length directly, so Pages must be non-null; a null array throws instead of
        /// returning false.
        /// </summary>
        public bool HasPages => Pages.Length != 0;

        /// <summary>
        /// Throws when Pages is empty, so check HasPages first.
        /// </summary>
        public Page FirstPage => Pages[0];

        public bool IsEliteLayout => LayoutType == TabLayoutType.Elite;

        public bool IsCustomSkin => !SkinName.IsNullOrEmpty();

        public bool Equals(Tab other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // A null Pages equals only another null Pages, never an empty array.
            return Id == other.Id && string.Equals(Label, other.Label) && this.Icon == other.Icon && MaxItems == other.MaxItems && HideLinkOnEmpty == other.HideLinkOnEmpty &&
                   string.Equals(DefaultBg, other.DefaultBg) && ((Pages == null && other.Pages == null) || Pages != null && other.Pages != null && Pages.SequenceEqual(other.Pages)) &&
                   IsLocked == other.IsLocked && Feature?.UniqueId == other.Feature?.UniqueId && string.Equals(SkinName, other.SkinName)
                   && string.Equals(Description, other.Description) && LayoutType == other.LayoutType;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Id;
                hashCode = (hashCode * 397) ^ (Label != null ? Label.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) this.Icon;
                hashCode = (hashCode * 397) ^ MaxItems;
                hashCode = (hashCode * 397) ^ HideLinkOnEmpty.GetHashCode();
                hashCode = (hashCode * 397) ^ (DefaultBg != null ? DefaultBg.GetHashCode() : 0);
                // Hashes the page contents in order, matching the element-wise comparison in Equals.
                hashCode = (hashCode * 397) ^ (Pages != null ? Pages.Aggregate(0, (h, p) => unchecked((h * 397) ^ (p != null ? p.GetHashCode() : 0))) : 0);
                hashCode = (hashCode * 397) ^ IsLocked.GetHashCode();
                // Only the feature's UniqueId is hashed, in line with Equals ignoring the rest of
                // FeatureModel.
                hashCode = (hashCode * 397) ^ (Feature != null ? Feature.UniqueId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SkinName != null ? SkinName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Description != null ? Description.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) LayoutType;
                return hashCode;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a subclass instance never equals a plain
            // Tab here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Tab) obj);
        }
    }
}
