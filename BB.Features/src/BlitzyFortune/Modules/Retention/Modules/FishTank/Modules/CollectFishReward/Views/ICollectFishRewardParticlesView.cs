/*
 * A particles view whose one extra member plays its particle animation at once instead of
 * returning an action.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views
{
    internal interface ICollectFishRewardParticlesView : IContentView
    {
        void PlayParticlesAnimation();
    }
}
