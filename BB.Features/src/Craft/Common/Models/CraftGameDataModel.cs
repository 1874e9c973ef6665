/*
 * Holds a craft game's id, theme name and optional expiry time, and answers whether the game has
 * expired. Equality and hashing use those same three fields.
 */
using System;

namespace BB.Features.Craft.Common.Models
{
    public class CraftGameDataModel
    {
        public readonly int GameId;
        public readonly string ThemeName;
        public readonly DateTime? ExpirationTime;

        public CraftGameDataModel(int gameId, string themeName, DateTime? expirationTime)
        {
            ThemeName = themeName;
            GameId = gameId;
            ExpirationTime = expirationTime;
        }

        /// <summary>
        /// A null ExpirationTime means the game never expires. Otherwise it counts as expired from
        /// the moment Time.Now reaches that time, inclusive.
        /// </summary>
        public bool IsExpired => ExpirationTime.HasValue && ExpirationTime.Value <= Time.Now;

        #region Related methods

        public bool Equals(CraftGameDataModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Nullable<DateTime>.Equals treats two nulls as equal, and a null against a value as
            // different.
            return GameId == other.GameId && ThemeName.Equals(other.ThemeName) && ExpirationTime.Equals(other.ExpirationTime);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same multiply-by-397 and XOR mixing as the badge model. A null
                // ExpirationTime hashes to 0.
                var hashCode = GameId.GetHashCode();
                hashCode = (hashCode * 397) ^ ThemeName.GetHashCode();
                hashCode = (hashCode * 397) ^ ExpirationTime.GetHashCode();
                return hashCode;
            }
        }

        #endregion
    }

}
