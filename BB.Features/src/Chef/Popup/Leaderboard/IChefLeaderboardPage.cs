/*
 * Leaderboard chef page that raises close and info clicks and exposes placeholders for tabs,
 * banner and class change. It shows and hides asynchronously and accepts a background view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.CookingFlow;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal interface IChefLeaderboardPage : IChefPage
    {
        event Action CloseClicked;
        event Action InfoClicked;
        
        ContainerNode TabsPlaceholder { get; }
        ContainerNode BannerPlaceholder { get; }
        ContainerNode ChangeClassPlaceholder { get; }

        Task ShowAsync();
        Task HideAsync();
        void AddBackground(IContentView background);
    }
}
