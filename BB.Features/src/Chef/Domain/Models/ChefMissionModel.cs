/*
 * Describes the current bingo mission: progress counts, mission number, cool-off benefit flag and
 * tooltips, with the next mission start time converted against server time. State is worked out on
 * every read from the current time and the counts, so it can change without building a new object.
 * Equality and hashing cover the counts, mission number and both flags, and leave out
 * NextMissionStartTime and Tooltips.
 */
using System;
using BB.MonosyneExt;

namespace BB.Features.Chef.Domain.Models
{
    public class ChefMissionModel : IEquatable<ChefMissionModel>
    {
        public readonly int TotalBingoCount;
        public readonly int CurrentBingoCount;
        public readonly DateTime NextMissionStartTime;
        public readonly int MissionNumber;
        public readonly bool IsCoolOffBenefitActive;
        public readonly bool IsAlmostCompleted;
        public readonly ChefMissionTooltipsModel Tooltips;

        public ChefMissionModel(int currentBingoCount, int totalBingoCount, long nextMissionStartTime, int missionNumber, 
            bool isCoolOffBenefitActive, ChefMissionTooltipsModel tooltips, DateTime serverTimeNow)
        {
            TotalBingoCount = totalBingoCount;
            CurrentBingoCount = currentBingoCount;
            NextMissionStartTime = nextMissionStartTime.ToServerAdjustedDateTime(serverTimeNow);
            MissionNumber = missionNumber;
            IsCoolOffBenefitActive = isCoolOffBenefitActive;
            Tooltips = tooltips;
            // True only when exactly one bingo is left: 4 of 5 gives true, while 3 of 5 or 5 of 5
            // gives false.
            IsAlmostCompleted = CurrentBingoCount == TotalBingoCount - 1;
        }

        public ChefMissionState State => GetMissionState();

        public bool Equals(ChefMissionModel other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            
            return TotalBingoCount == other.TotalBingoCount &&
                CurrentBingoCount == other.CurrentBingoCount &&
                MissionNumber == other.MissionNumber &&
                IsCoolOffBenefitActive == other.IsCoolOffBenefitActive &&
                IsAlmostCompleted == other.IsAlmostCompleted;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }
            
            return Equals((ChefMissionModel)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares, so equal missions get equal hashes.
            return (((((TotalBingoCount * 397) ^ CurrentBingoCount) * 397) ^ MissionNumber) * 397 ^ IsCoolOffBenefitActive.GetHashCode()) * 397 ^
                    IsAlmostCompleted.GetHashCode();
        }

        /// <summary>
        /// Cool-off takes precedence: while the next start time is still ahead, the state is
        /// CoolOff even if every bingo is done. Otherwise, reaching or passing the total gives
        /// Completed. With a total of 5, a count of 5 gives Completed and a count of 3 gives
        /// InProgress.
        /// </summary>
        private ChefMissionState GetMissionState()
        {
            if (NextMissionStartTime > Time.Now)
            {
                return ChefMissionState.CoolOff;
            }

            if (CurrentBingoCount >= TotalBingoCount)
            {
                return ChefMissionState.Completed;
            }
            
            return ChefMissionState.InProgress;
        }
    }
}
