/*
 * Shows the big-win popup in one of two layouts chosen by the session's city id. Cities in a fixed
 * id list get the V1 popup, which the popup command both builds and shows. Every other city gets
 * the V2 popup: this class creates it from an overridable scene asset, sets the active bet's
 * big-win eligibility, shows it and disposes it afterwards. Both paths pass the coins won, the win
 * type and the sharing-support flag from the authenticated session.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Feed.Model;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Views;
using BB.Slots.Common.Views;
using BB.UI.ShowingBehavior;
using Core;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Utils;
    
namespace BB.Slots.Common.Commands
{
    public class ShowBigWinPopupCommand : IShowBigWinPopupCommand
    {
        private readonly ISlotUserSession _session;
        private readonly IBettingManager _bettingManager;
        private readonly ISlotViewsFactory _slotViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly AuthenticatedSession _authenticatedSession;

        /// <summary>
        /// City ids that get the V1 popup; they are matched against CityId, not MappedCityId.
        /// </summary>
        private readonly int[] _bigWinV1SlotIds = {896, 898, 900, 902, 904, 906};
        
        public ShowBigWinPopupCommand(ISlotUserSession session, IBettingManager bettingManager, ISlotViewsFactory slotViewsFactory,
            IShowPopupCommand showPopupCommand, AuthenticatedSession authenticatedSession) {
            _session = session;
            _authenticatedSession = authenticatedSession;
            _bettingManager = bettingManager;
            _slotViewsFactory = slotViewsFactory;
            _showPopupCommand = showPopupCommand;
        }

        public Task<OperationResult<bool>> ExecuteAsync(long coinsWon, BigWinType winType, IViewContext viewContext, CancellationToken token)
        {
            return _session.CityId.In(_bigWinV1SlotIds)
                ? CreateAndShowPopupV1Async(coinsWon, winType, viewContext, token)
                : CreateAndShowPopupV2Async(coinsWon, winType, viewContext, token);
        }

        private Task<OperationResult<bool>> CreateAndShowPopupV1Async(long coinsWon, BigWinType winType, IViewContext viewContext, CancellationToken token)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<BigWinPopupV1View, bool>(
                viewContext,
                token,
                p => p.WithParams(coinsWon, winType, _authenticatedSession.SupportsSharing)
            );
        }
        
        private async Task<OperationResult<bool>> CreateAndShowPopupV2Async(long coinsWon, BigWinType winType, IViewContext viewContext, CancellationToken token)
        {
            // The using block keeps the popup alive for the awaited show and disposes it when the
            // block exits, whether the show returns or throws.
            using (BigWinPopupV2View popup = _slotViewsFactory.CreateAndInitializeOverridable<BigWinPopupV2View>("external/features/slots/big_win/version_2",
                        "scene.object", SlotPackages.Popups, "big_win.object"))
            {
                // Only V2 receives the active bet's big-win eligibility; V1 gets just the win
                // parameters and the sharing flag.
                popup.WithBigWinEligibility(_bettingManager.ActiveBet.IsBigWinEligible)
                     .WithParams(coinsWon, winType, _authenticatedSession.SupportsSharing);
                    
                return await _showPopupCommand.ShowPopupAsync<bool>(popup, viewContext, token);
            }
        }
    }
}
