/*
 * Avatar suggestion popup that is ICancallable, with a Unit result and an Appeared event.
 */
namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    using BB.Assets;
    using BB.Controllers;
    using Monosyne;
    using System;

    internal interface IChooseAvatarSuggestionPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action Appeared;
    }
}
