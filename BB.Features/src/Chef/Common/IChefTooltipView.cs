/*
 * A clickable content view whose showing and hiding run as awaitable tasks.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Chef.Common
{
    public interface IChefTooltipView : IContentView
    {
        event Action Clicked;
        Task ShowAsync();
        Task HideAsync();
    }
}
