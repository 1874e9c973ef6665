/*
 * Wraps the albums visibility settings as its only field.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AlbumsDto
    {
        public AlbumsVisibilityDto visibility;
    }
}
