/*
 * Shows the gift center tutorial popup through the shared popup command and returns that command's
 * task. A local configure callback chooses the social or non-social variant, based on whether the
 * gift center settings support social features. Creating the popup, showing it and producing the
 * result are all left to the popup command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.GiftCenter.Tutorial.Configs;
using BB.Features.GiftCenter.Tutorial.Views;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.GiftCenter.Tutorial.Commands
{
    public class ShowGiftCenterTutorialCommand : IShowGiftCenterTutorialCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;

        private readonly IGiftCenterSettings _giftCenterSettings;

        public ShowGiftCenterTutorialCommand(IShowPopupCommand showPopupCommand, IGiftCenterSettings giftCenterSettings)
        {
            _showPopupCommand = showPopupCommand;
            _giftCenterSettings = giftCenterSettings;
        }
        
        public Task<OperationResult<Unit>> ExecuteAsync(IViewContext viewContext, CancellationToken token)
        {
            // Passed as the configure callback, so the settings are read when the popup is
            // configured. Exactly one of the two variants is applied.
            void ConfigurePopup(IGiftCenterTutorialPopup popup)
            {
                if (_giftCenterSettings.SupportsShowingSocialFeatures)
                {
                    popup.WithSocialFeatures();
                    return;
                }

                popup.WithNonSocialFeatures();
            }
            
            // Passes ShowingBehaviors.DefaultNoTapOutside as the showing behavior. The result type
            // is Unit because the tutorial returns no data.
            return _showPopupCommand.CreateAndShowPopupAsync<IGiftCenterTutorialPopup, Unit>(viewContext, token, ConfigurePopup, ShowingBehaviors.DefaultNoTapOutside);
        }
    }
}
