/*
 * Two mode selector skins, numbered so that Classic is the default value.
 */
namespace BB.Bingo.RoomBasis.Bff.Common
{
    public enum ModeSelectorSkinType
    {
        Classic = 0,
        Slider = 1
    }
}
