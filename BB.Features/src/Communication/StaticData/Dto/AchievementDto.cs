/*
 * Holds one achievement definition from the static data; StaticDataRepository indexes these by id
 * for its Achievement lookup.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class AchievementDto
    {
        public int id;
        public string name;
        public string description;
        public int type;
        public int credits;
        public int coins;
        public int rank;
        public int repeat;
        public bool visible;
    }
}
