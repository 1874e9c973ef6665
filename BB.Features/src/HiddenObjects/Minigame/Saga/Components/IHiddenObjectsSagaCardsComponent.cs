/*
 * Table of saga cards bound to a SagaCardsDataModel. Setup takes the side and center item scales
 * and a maximum deviation. Cards can be centered, checked as selected and scrolled to
 * asynchronously, and Centered reports an index. BlockScroll returns a disposable handle.
 */
using BB.Features.Infra;
using BB.Features.HiddenObjects.Minigame.Saga.Common;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System.Threading;
using System.Threading.Tasks;
using System;

namespace BB.Features.HiddenObjects.Minigame.Saga.Components
{
    internal interface IHiddenObjectsSagaCardsComponent : ITableComponent<SagaCardsDataModel>
    {
        event Action<Index> Centered;
        
        void Setup(float sideItemScale, float centerItemScale, float maxDeviation);

        void Center(Index index);

        bool ValidateSelected(Index index);

        Task ScrollToAsync(Index index, CancellationToken token);

        IDisposable BlockScroll();
    }
}
