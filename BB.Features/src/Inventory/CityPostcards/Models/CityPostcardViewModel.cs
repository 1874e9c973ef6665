/*
 * Holds the display state of one city postcard in the inventory: the level, rank and order used
 * for sorting, the elite and early-access flags, and the collection and tier data. The
 * Availability and StarsProgress setters raise change events so a bound view can refresh itself.
 * CompareTo defines the order of postcards in a list.
 */
using System;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using BB.Features.Stars.Models;

namespace BB.Features.Inventory.CityPostcards.Models
{
    public sealed class CityPostcardViewModel : InventoryViewModelBase, IComparable<CityPostcardViewModel>
    {
        private CityAvailabilityType _availability;
        private StarsProgressInfo _starsProgress;

        public int LevelRequired;
        public int Rank;
        public int CityOrder;

        public bool IsTierIconAvailable;
        
        public bool IsElite;
        public bool IsEarlyAccess;

        public CollectionType CollectionType;
        public CityType CityType;

        public Collection Collection;
        public ITier Tier;

        /// <summary>
        /// Every assignment raises AvailabilityChanged, even when the new value equals the old one;
        /// StarsProgress below behaves the same way.
        /// </summary>
        public CityAvailabilityType Availability
        {
            get { return _availability; }
            set
            {
                _availability = value;
                AvailabilityChanged();
            }
        }

        public StarsProgressInfo StarsProgress
        {
            get { return _starsProgress; }
            set
            {
                _starsProgress = value;
                StarsProgressChanged();
            }
        }

        /// <summary>
        /// A null StarsProgress means the stars are hidden.
        /// </summary>
        public bool StarsVisible => StarsProgress != null;

        /// <summary>
        /// Orders by LevelRequired, then Rank, then CityOrder. For example, two cards at level 10
        /// with ranks 2 and 1 put the rank-1 card first. other must be non-null, because it is read
        /// without a check.
        /// </summary>
        public int CompareTo(CityPostcardViewModel other)
        {
            var compareLevelResult = LevelRequired.CompareTo(other.LevelRequired);
            if (compareLevelResult != 0)
            {
                return compareLevelResult;
            }

            var compareRankResult = Rank.CompareTo(other.Rank);
            if (compareRankResult != 0)
            {
                return compareRankResult;
            }

            return CityOrder.CompareTo(other.CityOrder);
        }

        /// <summary>
        /// Each event starts with a no-op handler, so the setters can raise it without a null
        /// check.
        /// </summary>
        public event Action AvailabilityChanged = () => { };
        public event Action StarsProgressChanged = () => { };
    }
}
