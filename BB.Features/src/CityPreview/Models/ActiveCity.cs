/*
 * Immutable model of one active city: its id and whether it is a preview city.
 */
namespace BB.Features.CityPreview.Models
{ 
    public class ActiveCity
    {
        public readonly int Id;
        public readonly bool IsPreview;

        public ActiveCity(int id, bool isPreview)
        {
            Id = id;
            IsPreview = isPreview;
        }
    }
}
