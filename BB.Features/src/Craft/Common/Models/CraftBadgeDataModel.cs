/*
 * Immutable snapshot of a craft game's id, theme name, expiry time and both symbol balances,
 * compared by value. Equals(object) and GetHashCode use the same five fields, so two snapshots
 * with equal fields match each other in hashed collections.
 */
using System;

namespace BB.Features.Craft.Common.Models
{
    public class CraftBadgeDataModel
    {
        #region Fields
        
        public readonly int GameId;
        public readonly string ThemeName;
        public readonly DateTime ExpirationTime;
        public readonly int EventSymbolsBalance;
        public readonly int MarketSymbolsBalance;
        
        #endregion
        
        public CraftBadgeDataModel
            (
                int gameId,
                string themeName,
                DateTime expirationTime,
                int eventSymbolsBalance,
                int marketSymbolsBalance
            )
        {
            GameId = gameId;
            ThemeName = themeName;
            ExpirationTime = expirationTime;
            EventSymbolsBalance = eventSymbolsBalance;
            MarketSymbolsBalance = marketSymbolsBalance;
        }

        #region Overridables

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
            
            // Comparing GetType() rather than using 'is' means an instance of a derived type never
            // equals a base instance, which keeps Equals symmetric. After this check the cast
            // cannot fail.
            return obj.GetType() == GetType() && Equals((CraftBadgeDataModel) obj);
        }

        public override int GetHashCode()
        {
            // Starts from GameId and folds in each field by multiplying by 397 and XOR-ing. A null
            // ThemeName contributes 0, so hashing never dereferences it.
            var hashCode = GameId;
            hashCode = (hashCode * 397) ^ (ThemeName != null ? ThemeName.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ ExpirationTime.GetHashCode();
            hashCode = (hashCode * 397) ^ EventSymbolsBalance;
            hashCode = (hashCode * 397) ^ MarketSymbolsBalance;
            
            return hashCode;
        }

        #endregion

        protected bool Equals(CraftBadgeDataModel other)
        {
            // String == gives a null ThemeName a match only with another null. DateTime ==
            // compares ticks, not Kind.
            return GameId == other.GameId
                   && ThemeName == other.ThemeName
                   && ExpirationTime == other.ExpirationTime
                   && EventSymbolsBalance == other.EventSymbolsBalance
                   && MarketSymbolsBalance == other.MarketSymbolsBalance;
        }
    }
}
