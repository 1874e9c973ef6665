/*
 * Internal acceptance popup with a Unit result: it raises accept and refuse click events and takes
 * its privacy policy content view from the caller.
 */
using System;

using Monosyne;

using BB.Assets;

namespace BB.Features.VideoAds.Ccpa.Views
{
    internal interface ICcpaPrivacyPolicyAcceptancePopup : IContentViewWithResult<Unit>
    {
        event Action AcceptButtonClicked;
        event Action RefuseButtonClicked;
        
        void SetPrivacyPolicyContentView(ICcpaPrivacyPolicyAcceptancePopupContentView view);
    }
}
