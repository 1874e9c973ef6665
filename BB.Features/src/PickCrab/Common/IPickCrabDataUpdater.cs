/*
 * Write-only counterpart of the provider's shuffle flag and balance, plus setup from badge and
 * game data models.
 */
using BB.Features.PickCrab.Common.Models;

namespace BB.Features.PickCrab.Common
{
    public interface IPickCrabDataUpdater
    {
        bool IsFullShuffleAnimationShown { set; }

        void UpdateSymbolsBalance(int balance);

        void SetupContext(PickCrabBadgeDataModel badgeDataModel);

        void UpdateData(PickCrabGameDataModel gameDataModel);
    }
}
