/*
 * Declares an about popup that yields a Monosyne.Unit result, can be shown, hidden and cancelled,
 * raises a parameterless event for each of five links, and adds ShowPaymentButtons.
 */
using System;
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using BB.Features.Utils.Showing.Views;
using Monosyne.UI.Views;

namespace BB.App.Facelift.UserInterface.Options
{
    public interface IFaceliftAboutPopup : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable, IShowablePopup, IHidablePopup
    {
        event Action TermsOfServiceClicked;
        event Action PrivacyClicked;
        event Action RewardsRulesClicked;

        event Action PaymentSettingsClicked;
        event Action PaymentTermsClicked;

        void ShowPaymentButtons();
    }
}
