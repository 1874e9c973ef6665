/*
 * Immutable bonus as the client uses it: id, type, display data and expiry time. BonusService
 * filters on BonusType when contests hidden mode is on.
 */
using BB.Features.Bonuses.Dto;
using System;

namespace BB.Features.Bonuses.Models
{
    public class BonusModel
    {
        public readonly string Id;
        public readonly BonusType BonusType;
        public readonly BonusDisplayModel BonusDisplay;
        public readonly DateTime ExpirationDate;

        public BonusModel(string id, BonusType bonusType, BonusDisplayModel bonusDisplay, DateTime expirationDate)
        {
            Id = id;
            BonusType = bonusType;
            BonusDisplay = bonusDisplay;
            ExpirationDate = expirationDate;
        }
    }
}
