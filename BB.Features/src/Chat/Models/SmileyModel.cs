/*
 * Plain mutable data describing one smiley, including its code and its prices.
 */
namespace BB.Features.Chat.Models
{
    public class SmileyModel
    {
        public int Id;
        public string Code;
        public int Price;
        public int CreditPrice;
        public SmileySize Size;
        public int Level;
        public bool IsSystem;
    }
}
