/*
 * Declares async creation of all card-related views. These cover whole-card bingo animations, user
 * and opponent card views built from a card model, per-square animations for bad daubs and powerup
 * disappearances, the bingo button, and a blocked-input view chosen by UserBlockingType. Each
 * method returns an operation result and takes a cancellation token, so callers must check for
 * success before using the view.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Communication.Models;
    using BB.Features.Pvp.Duel.Modules.Cards.Views;

    using global::Core;

    internal interface IPvpCardViewsFactory
    {
        /// <summary>
        /// The opponent, good and late bingo animations all return IPvpOnCardAnimation, so one show
        /// path can play any of them.
        /// </summary>
        Task<IOperationResult<IPvpOnCardAnimation>> CreateOpponentBingoViewAsync(CancellationToken token);

        Task<IOperationResult<IPvpOnCardAnimation>> CreateGoodBingoViewAsync(CancellationToken token);

        Task<IOperationResult<IPvpOnCardAnimation>> CreateLateBingoViewAsync(CancellationToken token);

        Task<IOperationResult<IPvpUserCardView>> CreateUserCardViewAsync(PvpCardModel card, CancellationToken token);

        Task<IOperationResult<IPvpOpponentCardView>> CreateOpponentCardViewAsync(
            PvpCardModel card,
            CancellationToken token);

        Task<IOperationResult<IPvpOnSquareAnimation>> CreateUserBadDaubViewAsync(CancellationToken token);

        Task<IOperationResult<IPvpBingoButtonView>> CreateBingoButtonViewAsync(CancellationToken token);

        /// <summary>
        /// The blocking type selects which view to create. The blocking time itself is passed later
        /// to IPvpUserBlockedView.ShowAsync.
        /// </summary>
        Task<IOperationResult<IPvpUserBlockedView>> CreateUserBlockedViewAsync(
            UserBlockingType blockingType,
            CancellationToken token);

        /// <summary>
        /// Hammer and mole each have a user and an opponent variant, giving four square animations
        /// in all.
        /// </summary>
        Task<IOperationResult<IPvpOnSquareAnimation>> CreateUserHammerDisappearAnimationViewAsync(CancellationToken token);
        
        Task<IOperationResult<IPvpOnSquareAnimation>> CreateOpponentHammerDisappearAnimationViewAsync(CancellationToken token);
        
        Task<IOperationResult<IPvpOnSquareAnimation>> CreateUserMoleDisappearAnimationViewAsync(CancellationToken token);
        
        Task<IOperationResult<IPvpOnSquareAnimation>> CreateOpponentMoleDisappearAnimationViewAsync(CancellationToken token);
    }
}
