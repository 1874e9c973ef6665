/*
 * Category completed overlay view. Configure takes the category and a sharing flag, ShowAsync and
 * HideAsync are awaitable, and ClaimWithSharingClicked carries a boolean.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Category.Completed
{
    internal interface IChefCategoryCompletedOverlayView : IContentView, IDisposableOwner
    {
        event Action<bool> ClaimWithSharingClicked;
        void Configure(CategoryModel category, bool enableSharing);
        Task ShowAsync();
        Task HideAsync();
    }
}
