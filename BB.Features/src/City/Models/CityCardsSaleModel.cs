/*
 * Card sale data for a city; IsActive is true only while DateEnd exceeds the current
 * Time.UnixTimestamp.
 */
namespace BB.Features.City.Models
{
    public class CityCardsSaleModel
    {
        public bool IsActive => DateEnd > Time.UnixTimestamp;
        public long DateEnd;
        public long DateStart;
        public int SecondChanceDiscount;
        public string Description;
        public string Header;
        public int[] CardDiscount;
    }
}
