/*
 * Declares a chef lobby widget view that raises click, countdown-stopped and icon-unlocked events,
 * updates asynchronously from a ChefFeaturedModel, shows a chest, and awaits showing mission
 * progress for a ChefMissionModel.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Facelift.UserInterface.Featured.Models;
using BB.Features.FeaturedDocks.Models;
using ContentSystem.Scenes;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal interface IChefLobbyWidgetView : IContentView
    {
        event Action Clicked;
        event Action CountdownStopped;
        event Action IconUnlocked;

        Task UpdateAsync(ChefFeaturedModel featuredModel);

        void ShowChest();
        Task ShowMissionProgressAsync(ChefMissionModel missionStatus);
    }
}
