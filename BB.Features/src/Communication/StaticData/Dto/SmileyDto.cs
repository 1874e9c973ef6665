/*
 * Serializable static smiley entry with code, prices and level.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class SmileyDto
    {
        public int id;
        public string code;
        public int price;
        public int credit_price;
        public int wide;
        public int level;
        public bool system;
    }
}
