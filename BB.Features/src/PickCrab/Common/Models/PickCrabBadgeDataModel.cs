/*
 * Holds the data behind the featured-dock badge and compares it by value. Two instances are equal
 * when game id, theme name, expiration time and symbol balance all match. The hash code mixes the
 * same four fields, so equal objects hash alike.
 */
using System;

namespace BB.Features.PickCrab.Common.Models
{
    public class PickCrabBadgeDataModel
    {
        public readonly int GameId;
        public readonly string ThemeName;
        public readonly DateTime ExpirationTime;
        public readonly int EventSymbolsBalance;

        public PickCrabBadgeDataModel(int gameId, string themeName, DateTime expirationTime, int eventSymbolsBalance)
        {
            GameId = gameId;
            ThemeName = themeName;
            ExpirationTime = expirationTime;
            EventSymbolsBalance = eventSymbolsBalance;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            
            // Requires the exact same runtime type, so an instance of a subclass never equals a
            // base instance even when the fields match.
            return obj.GetType() == GetType() && Equals((PickCrabBadgeDataModel) obj);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies the running hash by 397 and XORs in the next field. The
                // unchecked block lets the multiplication wrap instead of throwing, and a null
                // theme contributes 0.
                var hashCode = GameId;
                hashCode = (hashCode * 397) ^ (ThemeName != null ? ThemeName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ ExpirationTime.GetHashCode();
                hashCode = (hashCode * 397) ^ EventSymbolsBalance;
                return hashCode;
            }
        }
        
        protected bool Equals(PickCrabBadgeDataModel other)
        {
            return GameId == other.GameId
                   && ThemeName == other.ThemeName
                   && ExpirationTime == other.ExpirationTime
                   && EventSymbolsBalance == other.EventSymbolsBalance;
        }
    }
}
