/*
 * Holds one featured-dock entry as mutable public fields, plus a lock and a badge list that are
 * fixed at construction, with derived flags for size, expiry, availability and event kind.
 * Equality is by value over almost every field, and the badge and chef pantry pass collections are
 * compared element by element in order, so items can be compared or used in hashed collections.
 * SubTypeId and ThemeId take no part in equality or hashing, so items that differ only there count
 * as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BB.Features.City.Models;
using BB.Features.Chef.Domain.Models;
using BB.Features.Stars.Models;
using BB.Utils;

namespace BB.Features.FeaturedDocks.Models
{
    public class Item : IEquatable<Item>
    {
        /// <summary>
        /// Fixed at construction; the one-argument constructor supplies ItemLock.NoLockItem.
        /// </summary>
        public readonly ItemLock Lock;
        public int Id;
        public string StringId;
        public ItemType Type;
        public int SubTypeId;
        public int ThemeId;
        public string ResourcePath;
        public string IconWrapperResourcePath;
        public bool DisplayCard;
        public bool DisplayIcon;
        public CardInfo.Size Size;
        public int SortIndex;
        public int CollapsedSortIndex;
        public bool IsFreeRound;
        public bool IsVisible;
        public CityCategory CityCategory;
        public CityType CityType;
        public StarsProgressInfo StarsProgress;
        public DateTime EndTime;
        public FeaturedDocksBonusModel Bonus;
        public FeaturedDocksPantryPassTooltipsModel TooltipsPantryPass;
        public ChefGardenStatusModel GardenStatus;
        public ChefMissionInfoModel ChefMissionStatus;
        public IReadOnlyCollection<ChefPantryPassModel> ChefPantryPasses;
        public ChefPantryPassBenefitModel ChefPantryPassBenefit;

        /// <summary>
        /// Both constructors set this to Unlocked whatever Lock is passed, so callers must change
        /// it separately.
        /// </summary>
        public ItemLockState LockState;

        /// <summary>
        /// Creates an item with no lock; badges may be null, and Equals and GetHashCode both handle
        /// that.
        /// </summary>
        public Item(IReadOnlyCollection<Badge> badges) : this(badges, ItemLock.NoLockItem)
        {
        }

        public Item(IReadOnlyCollection<Badge> badges, ItemLock itemLock)
        {
            Badges = badges;
            // The undefined sentinel keeps IsExpired false until a real end time is assigned.
            EndTime = Time.UndefinedTime;
            Lock = itemLock;
            LockState = ItemLockState.Unlocked;
        }

        public IReadOnlyCollection<Badge> Badges { get; }

        public bool IsLargeOrFullPage => Size == CardInfo.Size.Large || Size == CardInfo.Size.FullPage;

        public bool StarsVisible => StarsProgress != null;

        /// <summary>
        /// An item expires only after a real end time has passed: an EndTime one minute before
        /// Time.Now gives true, while the UndefinedTime default always gives false.
        /// </summary>
        public bool IsExpired => EndTime != Time.UndefinedTime && EndTime < Time.Now;

        public bool ShowEventsPanel => Lock.Type != ItemLockType.City;

        /// <summary>
        /// An Id of -1 marks an unavailable item; the default 0 counts as available, so unavailable
        /// items must have -1 set explicitly.
        /// </summary>
        public bool IsAvailable => Id != -1;

        public bool IsSpecialEventType => Type.In(
            ItemType.Coloring,
            ItemType.HiddenObjects,
            ItemType.Craft,
            ItemType.PickCrab,
            ItemType.MetaChallenge,
            ItemType.PlayerTournament,
            ItemType.ScratchCards,
            ItemType.Blast,
            ItemType.Dice,
            ItemType.PickPack,
			ItemType.Pvp);

        /// <summary>
        /// Called by Equals(object) after its exact type check, and called directly by collections
        /// that use IEquatable.
        /// </summary>
        public bool Equals(Item other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Collections are compared by content and order, so badges A,B and B,A are unequal,
            // and a null list never equals an empty one. Reference-typed members go through the
            // static object.Equals, which treats two nulls as equal.
            return Equals(Lock, other.Lock) && Id == other.Id && StringId == other.StringId && Type == other.Type
                && string.Equals(ResourcePath, other.ResourcePath)
                && string.Equals(IconWrapperResourcePath, other.IconWrapperResourcePath)
                && DisplayCard == other.DisplayCard && DisplayIcon == other.DisplayIcon && Size == other.Size
                && SortIndex == other.SortIndex && CollapsedSortIndex == other.CollapsedSortIndex
                && IsFreeRound == other.IsFreeRound && IsVisible == other.IsVisible
                && CityCategory == other.CityCategory && CityType == other.CityType
                && Equals(StarsProgress, other.StarsProgress) && EndTime.Equals(other.EndTime)
                && ((Badges == null && other.Badges == null) || Badges != null && other.Badges != null && Badges.SequenceEqual(other.Badges)) && Equals(Bonus, other.Bonus)
                && Equals(TooltipsPantryPass, other.TooltipsPantryPass) && Equals(GardenStatus, other.GardenStatus)
                && Equals(ChefMissionStatus, other.ChefMissionStatus)
                && ((ChefPantryPasses == null && other.ChefPantryPasses == null) ||
                    ChefPantryPasses != null && other.ChefPantryPasses != null && ChefPantryPasses.SequenceEqual(other.ChefPantryPasses))
                && Equals(ChefPantryPassBenefit, other.ChefPantryPassBenefit) && LockState == other.LockState;
        }

        /// <summary>
        /// Hashes fewer fields than Equals compares, leaving out ChefPantryPasses, and equal items
        /// still get equal hashes. Each step multiplies by 397 and XORs in the next field;
        /// unchecked lets the product wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = Lock != null ? Lock.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ Id;
                hashCode = (hashCode * 397) ^ (int) Type;
                hashCode = (hashCode * 397) ^ (StringId != null ? StringId.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ResourcePath != null ? ResourcePath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (IconWrapperResourcePath != null ? IconWrapperResourcePath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DisplayCard.GetHashCode();
                hashCode = (hashCode * 397) ^ DisplayIcon.GetHashCode();
                hashCode = (hashCode * 397) ^ (int) Size;
                hashCode = (hashCode * 397) ^ SortIndex;
                hashCode = (hashCode * 397) ^ CollapsedSortIndex;
                hashCode = (hashCode * 397) ^ IsFreeRound.GetHashCode();
                hashCode = (hashCode * 397) ^ IsVisible.GetHashCode();
                hashCode = (hashCode * 397) ^ (int) CityCategory;
                hashCode = (hashCode * 397) ^ (int) CityType;
                hashCode = (hashCode * 397) ^ (StarsProgress != null ? StarsProgress.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ EndTime.GetHashCode();
                // Hashes the badges element by element, in order, matching the comparison in Equals.
                hashCode = (hashCode * 397) ^ (Badges != null ? Badges.Aggregate(0, (h, b) => unchecked((h * 397) ^ (b != null ? b.GetHashCode() : 0))) : 0);
                hashCode = (hashCode * 397) ^ (Bonus != null ? Bonus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TooltipsPantryPass != null ? TooltipsPantryPass.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (GardenStatus != null ? GardenStatus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ChefMissionStatus != null ? ChefMissionStatus.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (ChefPantryPassBenefit != null ? ChefPantryPassBenefit.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int) LockState;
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

            // The runtime types must match exactly, so an instance of a subclass of Item never
            // equals a plain Item through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Item) obj);
        }
    }
}
