/*
 * Slot game info that adds NeedHandleRewards, which SlotsGameController sets per completion path
 * through GetGameInfo.
 */
namespace BB.App.Games
{
    public class SlotsGameInfo : GameInfo
    {
        public readonly bool NeedHandleRewards;

        public SlotsGameInfo(int cityId, bool needHandleRewards) : base(cityId)
        {
            NeedHandleRewards = needHandleRewards;
        }
    }
}
