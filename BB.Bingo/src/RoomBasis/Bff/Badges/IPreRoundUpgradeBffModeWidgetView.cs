/*
 * Raises UpgradeClicked, sets a mode index with a locked flag, and takes an enabled flag for the
 * upgrade button.
 */
using System;
using BB.Assets;

namespace BB.Bingo.RoomBasis.Bff.Badges
{
    public interface IPreRoundUpgradeBffModeWidgetView : IContentView
    {
        event Action UpgradeClicked;

        void SetMode(int modeIndex, bool locked);
        void SetUpgradeButtonEnabled(bool enabled);
    }
}
