/*
 * Declares the tier content view, which gathers the parts of a tier: path and final progress bars,
 * the scrollable map, the final milestone, the character, the info widget, reward placeholders and
 * its own frame pulse. The final progress bar can be activated directly or through an awaited
 * transition.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireTierContentView : IContentView, IDisposableOwner
    {
        IFramePulse FramePulse { get; }
        ContainerNode FinalMilestoneRewardsPlaceholder { get; }
        ContainerNode FinalMilestoneAdditionalRewardsPlaceholder { get; }
        ContainerNode ExtraRewardsPlaceholder { get; }
        ICatchAndFirePathProgressBarComponent PathProgressBarComponent { get; }
        ICatchAndFireFinalProgressBarComponent FinalProgressBarComponent { get; }
        ICatchAndFireScrollableMapComponent ScrollableMapComponent { get; }
        ICatchAndFireMapFinalMilestoneView FinalMilestoneView { get; }
        ICatchAndFireInfoWidgetComponent InfoWidgetComponent { get; }
        ICatchAndFireMilestoneRewardComponent MilestoneRewardComponent { get; }
        ICatchAndFireMapCharacterView CharacterView { get; }

        void ActivatePathProgressBar();
        void ActivateFinalProgressBar();
        Task ActivateFinalProgressBarWithTransitionAsync();

        /// <summary>
        /// The final milestone is placed at a float position, while SetCharacterView takes no
        /// position.
        /// </summary>
        void SetFinalMilestoneView(ICatchAndFireMapFinalMilestoneView view, float position);

        void SetCharacterView(ICatchAndFireMapCharacterView view);

        /// <summary>
        /// Showing the progress bar is awaited here, unlike the synchronous ShowProgressBar of the
        /// pre-round tier content.
        /// </summary>
        Task ShowProgressBarAsync();
    }
}
