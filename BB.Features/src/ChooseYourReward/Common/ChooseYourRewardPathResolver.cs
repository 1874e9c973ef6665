/*
 * Builds content paths under a skin folder: skin path "a/b" and skin id 3 give "a/b/scene.object"
 * and "a/b/reward_skin_3.object".
 */
namespace BB.Features.ChooseYourReward.Common
{
    internal class ChooseYourRewardPathResolver : IChooseYourRewardPathResolver
    {
        public string GetPopupPath(string skinPath)
        {
            return $"{skinPath}/scene.object";
        }

        public string GetRewardWrapperPath(string skinPath, int skinId)
        {
            return $"{skinPath}/reward_skin_{skinId}.object";
        }
    }
}
