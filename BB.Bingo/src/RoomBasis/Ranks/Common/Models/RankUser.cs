/*
 * Holds one leaderboard entry's user data plus a coin and credit payout set through SetPayout.
 * WinnerId is recomputed on each read from Id and Rank, Flag falls back to "default" when unset,
 * and Clone builds a new instance from the values it lists.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Bingo.RoomBasis.Ranks.Common.Models
{
    public class RankUser
    {
        private string _flag;
        
        public int Id { get; set; }

        public string Name { get; set; }
        
        public string Country { get; set; }
        
        public UserAvatarModel Avatar { get; set; }
        
        public string FrameId { get; set; }
        
        public string SocialNetworkId { get; set; }
        
        public int Rank { get; set; }
        
        public bool IsCurrentUser;
        
        public int CityMode;

        public bool IsBffActive;

        public int WinnerId => GetWinnerId(Id, Rank);
        public string Flag
        {
            // A null or empty backing value reads as "default", so Clone copies "default" rather
            // than the empty value.
            get => string.IsNullOrEmpty(_flag) ? "default" : _flag;
            set => _flag = value;
        }

        /// <summary>
        /// Only SetPayout writes these from outside the class; Clone can set them directly because
        /// it runs inside it.
        /// </summary>
        public int Coins { get; private set; }
        public int Credits { get; private set; }
        
        public string AchievementBadgePath;

        public void SetPayout(int coins, int credits)
        {
            Coins = coins;
            Credits = credits;
        }
        
        public RankUser Clone()
        {
            return new RankUser
            {
                Id = this.Id,
                Rank = this.Rank,
                Name = this.Name,
                SocialNetworkId = this.SocialNetworkId,
                Country = this.Country,
                Avatar = this.Avatar,
                FrameId = this.FrameId,
                Flag = this.Flag,
                IsCurrentUser = this.IsCurrentUser,
                Coins = this.Coins,
                Credits = this.Credits,
                CityMode = this.CityMode,
                AchievementBadgePath = AchievementBadgePath
            };
        }
        
        /// <summary>
        /// Combines id and rank with the 17/23 multiply-add pattern and lets overflow wrap. For
        /// example, id 5 and rank 1 give 17*23+5 = 396, then 396*23+1 = 9109. Different pairs can
        /// map to the same value.
        /// </summary>
        private static int GetWinnerId(int id, int rank)
        {
            unchecked
            {
                var hash = (int) 17;
        
                hash = hash * 23 + id;
                hash = hash * 23 + rank;
                return hash;
            }
        }
    }
}
