/*
 * Declares a disposable mission indicator with an awaitable ShowProgressBarAsync and an Update
 * taking mission state, two bingo counts and a DateTime.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal interface IChefWidgetMissionIndicatorComponent : IDisposable
    {
        Task ShowProgressBarAsync();
        void Update(ChefMissionState state, int currentBingoCount, int totalBingoCount, DateTime nextMissionStartTime);
    }
}
