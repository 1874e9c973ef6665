/*
 * Mixer slot that shows either an egg or a given reward content view.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    interface IMixerItemView
    {
        void SetEgg();
        void SetReward(IContentView rewardView);
    }
}
