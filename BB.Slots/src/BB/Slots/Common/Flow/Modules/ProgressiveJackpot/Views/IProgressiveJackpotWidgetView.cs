using System;
using System.Threading.Tasks;
using BB.Features.User.Avatar.Views;
using BB.Slots.Common.Networking.Dto.Machine;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views
{
    /// <summary>
    /// Progressive jackpot widget view
    /// </summary>
    public interface IProgressiveJackpotWidgetView : IDisposable
    {
        /// <summary>
        /// Content root node
        /// </summary>
        ContainerNode Content { get; }

        /// <summary>
        /// User avatar size
        /// </summary>
        Size AvatarSize { get; }

        /// <summary>
        /// Eligibility control
        /// </summary>
        IControlComponentHolder Control { get; }

        /// <summary>
        /// Sets the jackpot eligibility.
        /// </summary>
        /// <param name="eligibility">Jackpot eligibility</param>
        /// <param name="isGiftedSpin">True if gifted spin</param>
        /// <param name="isBonusSpin">True if bonus spin</param>
        void SetEligibility(JackpotEligibility eligibility, bool isGiftedSpin, bool isBonusSpin);

        /// <summary>
        /// Sets the jackpot amount.
        /// </summary>
        /// <param name="amount">Jackpot amount</param>
        void SetJackpotAmount(int amount);

        /// <summary>
        /// Shows the jackpot winner animation.
        /// </summary>
        /// <param name="name">Username</param>
        /// <param name="duration">Animation duration</param>
        /// <param name="avatar">User avatar view</param>
        Task ShowWinnerAsync(string name, int duration, IUserAvatarView avatar);
    }
}
