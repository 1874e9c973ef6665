/*
 * Mutable holder of the user's currencies, experience and cosmetic choices, with level progress
 * derived from experience and LevelInfo.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;

namespace BB.Features.User.Models
{
    public class UserInventoryModel
    {
        public long Coins;
        public long Credits;
        public long Experience;
        public DateTime DateCreated;
        public LevelInfoModel LevelInfo;

        public UserType UserType;

        public OAuthType OAuthType;

        public long LevelExperience => Experience - LevelInfo.MinExperience;
        public bool IsEnoughExperienceToLevelUp => LevelExperience - LevelInfo.RequiredExperience >= 0;
        /// <summary>
        /// For example, MinExperience 100, RequiredExperience 50 and Experience 125 give
        /// LevelExperience 25 and progress 0.5. These derived members read LevelInfo, so it must be
        /// set first.
        /// </summary>
        public float LevelProgress => (float)LevelExperience / LevelInfo.RequiredExperience;
        public TierMultipliersModel TierMultipliers;

        public int FrameId;
        public int DauberId;
        public int DauberColor;
    }
}
