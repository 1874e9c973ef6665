/*
 * Internal content view raising an event when its privacy policy link is clicked.
 */
using System;

using BB.Assets;

namespace BB.Features.VideoAds.Ccpa.Views
{
    internal interface ICcpaPrivacyPolicyAcceptancePopupContentView : IContentView
    {
        event Action PrivacyPolicyLinkClicked;
    }
}
