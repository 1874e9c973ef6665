/*
 * One tile: a string id, a type and its content payload.
 */
namespace BB.Features.Store.Communication.Dtos
{
    public class TileDto
    {
        public string id;
        
        public string type;

        public TileContentDto content;
    }
}
