/*
 * Tooltip that raises a parameterless Hidden event.
 */
using BB.Assets;
using BB.UI.Controls;
using System;

namespace BB.Features.Store.Extensions.VideoAds.Tutorial.Views
{
    internal interface IVideoAdsTutorialTooltipView : ITooltip
    {
        event Action Hidden;
    }
}
