/*
 * Confirmation tooltip that also takes a modification count; the name and birthday popups expose
 * it.
 */
namespace BB.Features.EditProfile.Views
{
    using System;
    using BB.Features.Views.Components;

    internal interface IEditProfileConfirmationTooltipComponent : IConfirmationTooltipComponent, IDisposable
    {
        void SetModificationsCount(int count);
    }
}
