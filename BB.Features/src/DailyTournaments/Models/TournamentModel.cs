/*
 * Plain data holder for one tournament's timing, rankings, instance ids and flags, plus a derived
 * activity check.
 */
using System;
using BB.Features.Models.Rewards;

namespace BB.Features.DailyTournaments.Models
{
    public class TournamentModel
    {
        public int RoundsPlayed;
        public int Id;
        public string Name;
        public DateTime EndDate;
        public RewardType ScoreType;
        public TournamentRankingModel Rankings;
        public bool IsClosed;
        public string PreviousInstanceId;
        public string ActiveInstanceId;
        public bool HasReward;
        public int Interval;

        /// <summary>
        /// Inclusive: the tournament is still active at the instant Time.Now equals EndDate.
        /// </summary>
        public bool IsActive => Time.Now <= EndDate;
    }
}
