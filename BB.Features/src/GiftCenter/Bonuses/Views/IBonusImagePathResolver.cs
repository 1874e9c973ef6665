/*
 * Maps a bonus type plus an image name to an image path.
 */
using BB.Features.Bonuses.Dto;

namespace BB.Features.GiftCenter.Bonuses.Views {
    public interface IBonusImagePathResolver {
        string ResolveBonusImagePath(BonusType bonusType, string image);
    }
}
