/*
 * Disposable component that redraws from the requests view model and raises TimerExpired.
 */
using System;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal interface IChefHelpsCountAreaComponent : IDisposable
    {
        event Action TimerExpired;

        void Update(ChefIngredientRequestsViewModel viewModel);
    }
}
