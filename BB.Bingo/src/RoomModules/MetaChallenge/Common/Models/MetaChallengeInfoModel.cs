/*
 * Holds the challenge-level data from the server: id, total points, badge flag, widget type and an
 * optional expiration time. It derives whether the challenge has expired by comparing that time
 * against the current time.
 */
using System;
using BB.Features.Communication.Authentication.Dto;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.MetaChallenge.Common.Models
{
    internal class MetaChallengeInfoModel
    {
        public readonly PreRoundWidgetType WidgetType;
        public readonly int MetaChallengeId;
        public readonly int MetaChallengeTotalPoints;
        public readonly bool AddBffBadge;
        public readonly bool HasExpiration;
        public readonly DateTime ExpirationDate;

        public MetaChallengeInfoModel(int metaChallengeId, int metaChallengeTotalPoints, bool addBffBadge,
            long expirationTimestamp, PreRoundWidgetType widgetType)
        {
            MetaChallengeId = metaChallengeId;
            MetaChallengeTotalPoints = metaChallengeTotalPoints;
            AddBffBadge = addBffBadge;
            WidgetType = widgetType;
            // A timestamp of zero or less means no expiration. ExpirationDate is still converted
            // from it, but it does not matter then, since IsExpired also requires HasExpiration.
            HasExpiration = expirationTimestamp > 0;
            ExpirationDate = expirationTimestamp.ToDateTime();
        }

        /// <summary>
        /// For example, a timestamp of 0 makes IsExpired false forever. A positive timestamp makes
        /// it true once Time.Now reaches the converted date.
        /// </summary>
        public bool IsExpired => HasExpiration && ExpirationDate <= Time.Now;
    }
}
