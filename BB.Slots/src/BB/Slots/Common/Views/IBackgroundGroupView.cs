/*
 * Disposable view for one background group, identified by an int Id. It exposes the container, the
 * bottom UI container, the apparatus scene nodes and jackpot-related views. It can be shown or
 * hidden, raising Shown and Hidden. Reels can be covered for a play mode and promotion and
 * uncovered again.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views
{
    public interface IBackgroundGroupView : IDisposable
    {
        /// <summary>
        /// Both events are plain Action, so handlers get no arguments; IMachineView offers group
        /// events that pass the IBackgroundGroupView.
        /// </summary>
        event Action Shown;
        event Action Hidden;

        /// <summary>
        /// IMachineView.GetBackgroundGroup takes an int of the same type.
        /// </summary>
        int Id { get; }
        ControlNode Container { get; }
        ContainerNode BottomUiContainer { get; }
        IApparatusNodes ApparatusNodes { get; }
        IPersonalProgressiveView PersonalProgressiveView { get; }
        /// <summary>
        /// Flag that sits alongside the ProgressiveJackpot view property.
        /// </summary>
        bool HasProgressiveJackpot { get; }
        IProgressiveJackpotView ProgressiveJackpot { get; }
        IJackpotsV2View JackpotsV2View { get; }

        void Show();
        void Hide();
        Task CoverReelsForModeAsync(string playModeTag, PromotionType promoType);
        /// <summary>
        /// Takes only the play mode tag, while covering also takes a PromotionType.
        /// </summary>
        Task UncoverReelsForModeAsync(string playModeTag);
    }
}
