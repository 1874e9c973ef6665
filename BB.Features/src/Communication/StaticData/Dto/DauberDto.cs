/*
 * Describes a dauber with its prices, unlock level, visibility and city, keyed by id.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class DauberDto
    {
        public int id;
        public string name;
        public int price;
        public int credit_price;
        public int level_num;
        public bool is_hidden;
        public int city_id;
    }
}
