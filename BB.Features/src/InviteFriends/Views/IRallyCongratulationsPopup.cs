/*
 * A popup yielding a RallyCongratulationsResult. Its long Amount and its text are write-only, and
 * a reward view can be set and dismissed.
 */
using System;
using BB.Assets;
using BB.Controllers;

namespace BB.Features.InviteFriends.Views
{
    public interface IRallyCongratulationsPopup : IContentViewWithResult<RallyCongratulationsResult>, ICancallable
    {
        long Amount { set; }
        String CongratulationsText { set; }

        void SetRewardView(IContentView contentView);
        void DismissRewardView();
    }
}
