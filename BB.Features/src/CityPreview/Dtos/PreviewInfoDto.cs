/*
 * Raw flags for whether the user is a bingo preview user and a slot preview user.
 */
namespace BB.Features.CityPreview.Dtos
{
    public class PreviewInfoDto
    {
        public bool isBingoPreviewUser;
        public bool isSlotPreviewUser;
    }
}
