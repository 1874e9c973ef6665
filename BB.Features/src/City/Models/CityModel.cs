/*
 * Holds one city's configuration as public fields and derives status from them. Availability
 * combines ActiveInNewBingoClient, which only this class can read, with expiry. Expiry compares
 * the start and end Unix timestamps against Time.UnixTimestamp, and a zero timestamp means that
 * bound is unset. Other properties read parent and child ids, map order, milestone and category,
 * and TypeAsString maps the type enum to lowercase names.
 */
using System;
using BB.Utils;

namespace BB.Features.City.Models
{
    public class CityModel
    {
        public const string BingoType = "bingo";
        public const string SlotsType = "slots";
        public const string LoteriaType = "loteria";
        public int Id;
        public CityConfigModel Config;
        public int MapSectionId;
        public int UnlockLevel;
        public string Name;
        public string Prefix;
        public string Description;
        public CityType Type;
        public CityCategory Category;
        public int[] NextCitiesIds;
        public int[] PreviousCitiesIds;
        public int CardCost;
        public int ChildCityId;
        public int ParentCityId;
        public int MapCityOrder;
        public int MapMilestoneId;
        public int CityOrder;
        public int Rank;
        public double CollectionItemValue;

        public CityLevelInfo[] CityLevels;

        public long StartUnixTimestamp;
        public long EndUnixTimestamp;
        public long StartEliteUnixTimestamp;
        public long EndEliteUnixTimestamp;
        /// <summary>
        /// The getter is private, so only IsAvailable reads this flag.
        /// </summary>
        public bool ActiveInNewBingoClient { private get; set; }
        public bool Tournament;
        public bool IsMultipleTurnIn;
        public bool IsSegmented;
        public int MaxBallsToStart;
        public int CardToJackpotRatio;
        public bool PowerupsEnabled;
        public bool IsSeries;
        public string[] WinningPatterns;
        public CollectionType CollectionType;
        public StarsProgressModel StarsProgress;
        public TierModel[] Tiers;
        public CollectionModel[] Collections;
        public MergedCityInfo MergedCityInfo;

        public bool IsAvailable
        {
            get
            {
                return ActiveInNewBingoClient && !IsExpired;
            }
        }

        public bool IsExpired
        {
            get
            {
                // With both timestamps at 0 the city never expires. Start 0, end 100, now 150 is
                // expired. Start 200, end 0, now 150 is expired because it has not started yet.
                // Start 100, end 200 is expired whenever now is outside 100 to 200. Start 100, end
                // 0, now 150 is not expired.
                return (StartUnixTimestamp != 0 || EndUnixTimestamp != 0) && (StartUnixTimestamp == 0 && Time.UnixTimestamp > EndUnixTimestamp 
                                                   || StartUnixTimestamp > 0 && EndUnixTimestamp == 0 && StartUnixTimestamp > Time.UnixTimestamp
                                                   || EndUnixTimestamp != 0 && (StartUnixTimestamp > Time.UnixTimestamp || Time.UnixTimestamp > EndUnixTimestamp));
            }
        }
        
        public bool BonusAvailable
        {
            get { return ChildCityId > 0; }
        }

        public bool Bonus
        {
            get { return ParentCityId > 0; }
        }

        public bool IsElite
        {
            get 
            { 
              // Both bounds are strict, so with both timestamps at 0 the city is never elite.
              return Time.UnixTimestamp > StartEliteUnixTimestamp && Time.UnixTimestamp < EndEliteUnixTimestamp;
            }
        }

        public bool HasCollections
        {
            // This reads Config, so Config must be set before the property is used.
            get { return Config.HasCollections; }
        }

        public bool HasMapOrder
        {
            // -1 means the city has no map order; 0 counts as having one.
            get { return MapCityOrder > -1; }
        }

        public bool HasMapMilestone
        {
            get { return MapMilestoneId > 0; }
        }

        public bool IsBingoMapCity
        {
            get
            {
                return Category == CityCategory.Bingo;
            }
        }

        public override string ToString()
        {
            return new ClassDescriptionBuilder()
                .WithKeyValue("Id", Id)
                .WithKeyValue("UnlockLevel", UnlockLevel)
                .WithKeyValue("Name", Name)
                .WithKeyValue("Type", Type)
                .WithKeyValue("Prefix", Prefix)
                .Build();
        }

        public string TypeAsString()
        {
            switch (Type)
            {
                case CityType.Bingo:
                    return BingoType;
                case CityType.Slots:
                    return SlotsType;
                case CityType.Loteria:
                    return LoteriaType;
                default:
                    // Any other CityType value throws instead of returning a name.
                    throw new ArgumentOutOfRangeException($"Invalid city type[{Type}]");
            }
        }
    }
}
