// ReSharper disable UnassignedField.Global
// ReSharper disable InconsistentNaming
namespace BB.Features.FeaturedDocks.Dtos
{
    /// <summary>
    /// One dock item as sent by the server. ToModel reads its data block, so data must be non-null
    /// whenever ToModel is called.
    /// </summary>
    public class ItemDto
    {
        public int id;
        public string string_id;
        public string type;
        public int sub_type;
        public string city;
        public int tab_id;
        public bool display_card;
        public bool display_icon;
        public DataDto data;
        public int sort_index;
        public int collapsed_sort_index;
    }
}
