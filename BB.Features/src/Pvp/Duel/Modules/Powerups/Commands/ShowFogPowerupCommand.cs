/*
 * Shows a fog overlay on one player's card for a given duration. The abstract base asks a subclass
 * for the fog view and for the container to put it in. It then attaches the view modally, waits
 * for its show animation, and disposes both afterwards. The user and opponent variants differ only
 * in which factory method they call and which card component's placeholder they use. Both pass the
 * current event's theme name to the factory.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Commands
{
    /// <summary>
    /// Fog variant for the opponent's card: the view comes from the opponent factory method and
    /// sits in the opponent card's powerup placeholder.
    /// </summary>
    internal class ShowOpponentFogPowerupCommand : ShowFogPowerupCommandBase
    {
        private readonly IPvpDataContext _context;
        private readonly IPvpOpponentCardComponent _opponentCardComponent;
        private readonly IPvpPowerupsViewsFactory _powerupsViewsFactory;

        public ShowOpponentFogPowerupCommand(
            IPvpDataContext context,
            IPvpOpponentCardComponent opponentCardComponent,
            IPvpPowerupsViewsFactory powerupsViewsFactory
        )
        {
            _context = context;
            _opponentCardComponent = opponentCardComponent;
            _powerupsViewsFactory = powerupsViewsFactory;
        }

        /// <summary>
        /// The theme name is read on every call, so it reflects the event as it is when the command
        /// runs, not when it was constructed.
        /// </summary>
        protected override Task<IOperationResult<IPvpFogPowerupView>> CreateFogViewAsync(CancellationToken token) =>
            _powerupsViewsFactory.CreateOpponentFogPowerupViewAsync(_context.Event.ThemeName, token);

        protected override ContainerNode GetPowerupPlaceholder() => _opponentCardComponent.PowerupAnimationsPlaceholder;
    }

    /// <summary>
    /// Fog variant for the user's card, mirroring the opponent variant with the user factory method
    /// and the user card placeholder.
    /// </summary>
    internal class ShowUserFogPowerupCommand : ShowFogPowerupCommandBase
    {
        private readonly IPvpDataContext _context;
        private readonly IPvpUserCardComponent _userCardComponent;
        private readonly IPvpPowerupsViewsFactory _powerupsViewsFactory;

        public ShowUserFogPowerupCommand(
            IPvpDataContext context,
            IPvpUserCardComponent userCardComponent,
            IPvpPowerupsViewsFactory powerupsViewsFactory
        )
        {
            _context = context;
            _userCardComponent = userCardComponent;
            _powerupsViewsFactory = powerupsViewsFactory;
        }

        protected override Task<IOperationResult<IPvpFogPowerupView>> CreateFogViewAsync(CancellationToken token) =>
            _powerupsViewsFactory.CreateUserFogPowerupViewAsync(_context.Event.ThemeName, token);

        protected override ContainerNode GetPowerupPlaceholder() => _userCardComponent.PowerupAnimationsPlaceholder;
    }

    internal abstract class ShowFogPowerupCommandBase : IShowFogPowerupCommand
    {
        /// <summary>
        /// The view is loaded first and the placeholder is looked up only after the load succeeds,
        /// so nothing is attached if loading is cancelled.
        /// </summary>
        public async Task ExecuteAsync(TimeSpan duration, CancellationToken token)
        {
            var operation = await CreateFogViewAsync(token);
            // The token is checked as well because the load can finish successfully after
            // cancellation was requested; a view created that way is disposed here rather than
            // shown.
            if (operation.IsCancelled || token.IsCancellationRequested)
            {
                operation.DisposeIfCompleted();
                return;
            }

            ContainerNode parentContainer = GetPowerupPlaceholder();
            // Nested usings dispose in reverse order, so the modal attachment is removed before
            // the view itself is disposed, even if ShowAsync throws or is cancelled.
            using (IPvpFogPowerupView fogView = operation.Result)
            using (parentContainer.AddChildModal(fogView))
            {
                await fogView.ShowAsync(duration, token);
            }
        }

        protected abstract Task<IOperationResult<IPvpFogPowerupView>> CreateFogViewAsync(CancellationToken token);
        protected abstract ContainerNode GetPowerupPlaceholder();
    }
}
