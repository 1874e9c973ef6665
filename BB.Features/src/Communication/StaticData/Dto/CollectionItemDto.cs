/*
 * Describes one collectible item and the city and level it belongs to. StaticDataRepository keeps
 * the whole array as CollectionItems and maps each item's id to its city_id. A later item with the
 * same id overwrites the earlier mapping.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CollectionItemDto
    {
        public int id;
        public int city_id;
        public string name;
        public double cost;
        public string description;
        public int city_level;
        public int level_num;
        public int on_chest;
        public int slots_reference_id;
        public bool unicornable;
        public string sub_title;
        public int collection_tag;
        public int store;
        public bool shadow;
        public int gift;
        public bool chest;
        public int collection_number;
        public int number;
    }
}
