/*
 * Immutable challenge info. SkinName is the challenge id as text, so id 42 gives skin "42".
 */
using System;

namespace BB.Bingo.RoomModules.DiceMeta.Common.Models
{
    public class DiceMetaInfoModel
    {
        public readonly bool AddBffBadge;
        public readonly int MetaChallengeId;
        public readonly DateTime ExpirationDate;

        public DiceMetaInfoModel(int metaChallengeId, bool addBffBadge, DateTime expirationDate)
        {
            MetaChallengeId = metaChallengeId;
            AddBffBadge = addBffBadge;
            ExpirationDate = expirationDate;
        }

        public string SkinName => MetaChallengeId.ToString();
    }
}
