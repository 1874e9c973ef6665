/*
 * Saga screen popup that can be cancelled and completes with Unit. It raises symbols, rules and
 * easter-egg clicks and holds the cards and hints components, the complete rewards and background
 * music. It sets or animates the symbols balance and sets a title. It also sets a postcard view
 * and returns a handle, animates level entering, shows a fade, and blocks or unblocks controls.
 */
namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.HiddenObjects.Minigame.Saga.Components;
    using BB.Features.Infra.Coordinators;
    using BB.Features.Views.Components;
    using BB.Utils;
    using IAsyncDisposable = BB.Utils.IAsyncDisposable;
    using ContentSystem.Scenes;
    using Monosyne;

    internal interface IHiddenObjectsSagaPopupView : IContentViewWithResult<Unit>, ICancallable, IPopupViewBase
    {
        event Action SymbolsClicked;

        event Action RulesClicked;

        event Action EasterEggClicked;
        
        IHiddenObjectsSagaCardsComponent CardsComponent { get; }

        IHiddenObjectsHintsComponent HintsComponent { get; }

        IVisibleRewardsComponent CompleteRewardsComponent { get; }

        IMusicPlayback BackgroundMusicPlayback { get; }

        void SetSymbolsBalance(int value);

        void SetTitle(string title);

        IDisposable SetPostcardView(IContentView view);

        Task AnimateLevelAsync(bool isEntering);

        Task UpdateSymbolsBalanceAsync(int oldValue, int newValue, CancellationToken token);

        /// <summary>
        /// Returns the BB.Utils IAsyncDisposable; the alias picks it over System's type of the same
        /// name, since both namespaces are imported.
        /// </summary>
        Task<IAsyncDisposable> ShowFadeAsync();

        void BlockControls();

        void UnblockControls();
    }
}
