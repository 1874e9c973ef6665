/*
 * Declares the kitchen menu as a menu view and content view that owns disposables. It raises
 * ExpandBtnClicked and reports IsExpanded. Its collapsed show, expand, collapse and category swipe
 * light are all awaitable and cancellable, and Configure receives three view paths.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.Menu;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Chef.Popup.Main.Menu.Kitchen
{
    internal interface IChefKitchenMenuView : IChefMenuView, IContentView, IDisposableOwner
    {
        event Action ExpandBtnClicked;

        bool IsExpanded { get; }

        Task PlayCategorySwipeLightAsync(CancellationToken token);
        
        /// <summary>
        /// forceAnimation is optional and false unless passed.
        /// </summary>
        Task ShowCollapsedAsync(CancellationToken token, bool forceAnimation = false);
        Task ExpandAsync(CancellationToken token);
        Task CollapseAsync(CancellationToken token);
        /// <summary>
        /// Takes the regular, featured and secret dish paths in that order, the same signature as
        /// the main menu view's Configure.
        /// </summary>
        void Configure(string dishPath, string featuredDishPath, string secretDishPath);
    }
}
