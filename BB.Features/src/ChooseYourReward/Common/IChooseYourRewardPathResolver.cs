/*
 * Builds the popup path and the per-skin reward wrapper path from a skin path.
 */
namespace BB.Features.ChooseYourReward.Common
{
    internal interface IChooseYourRewardPathResolver
    {
        string GetPopupPath(string skinPath);

        string GetRewardWrapperPath(string skinPath, int skinId);
    }
}
