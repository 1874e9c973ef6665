/*
 * Popup view that yields a Unit result, raises a parameterless event for each link button, and
 * reveals its payment buttons on request.
 */
using System;
using BB.Assets;

namespace BB.Features.About
{
    internal interface IAboutPopup : IContentViewWithResult<Monosyne.Unit>
    {
        event Action TermsOfServiceClicked;
        event Action PrivacyClicked;
        event Action RulesClicked;
        event Action PaymentSettingsClicked;
        event Action PaymentTermsClicked;

        void ShowPaymentButtons();
    }
}
