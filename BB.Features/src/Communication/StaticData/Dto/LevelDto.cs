/*
 * Pairs a level id with the XP it requires, both stored as long.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class LevelDto
    {
        public long id;
        public long xp_required;
    }
}
