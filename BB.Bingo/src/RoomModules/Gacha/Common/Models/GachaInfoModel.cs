/*
 * Skin info for the gacha feature: the skin name that keys the asset bundle, the dauber and
 * progress bar asset names, and a hidden-mode flag. ToInfoModel fills the names with extensionless
 * file names.
 */
namespace BB.Bingo.RoomModules.Gacha.Common.Models
{
    public class GachaInfoModel
    {
        public readonly string FeatureName;
        public readonly string DauberName;
        public readonly string ProgressBarName;
        public readonly bool IsHiddenMode;

        public GachaInfoModel(string featureName, string dauberName, string progressBarName, bool isHiddenMode)
        {
            FeatureName = featureName;
            DauberName = dauberName;
            ProgressBarName = progressBarName;
            IsHiddenMode = isHiddenMode;
        }
    }
}
