/*
 * Declares the collect milestones popup, a content view yielding a Unit result that also
 * implements ICancallable. It raises events when collect is clicked, when it is appearing and when
 * it is shown. It exposes its config, caves, fly trajectory components, two rows of reward views,
 * a frame pulse and its canvas node. Setup takes the caves and both reward rows together, and it
 * offers dynamite and ready-to-collect animations, hiding of the collect button, an awaitable hide
 * and a previous-cycle mode.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.CollectMilestones.Models;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CollectMilestones.Views
{
    internal interface ITeamsCollectMilestonesPopup : IContentViewWithResult<Unit>, ICancallable
    {
        event Action CollectClicked;
        
        event Action Shown;
        
        event Action Appearing;
        
        TeamsCollectMilestonesPopupConfig Config { get; }
        
        IReadOnlyList<ITeamsCollectMilestonesCaveView> Caves { get; }

        IReadOnlyList<ITeamsCollectMilestonesFlyTrajectoryComponent> FlyRewardPlaceholders { get; }

        IReadOnlyList<ITeamsCollectMilestonePopupRewardView> FirstRow { get; }

        IReadOnlyList<ITeamsCollectMilestonePopupRewardView> SecondRow { get; }
        
        IFramePulse FramePulse { get; }
        
        ContainerNode Canvas { get; }

        void Setup(IReadOnlyList<ITeamsCollectMilestonesCaveView> caves,
            IReadOnlyList<ITeamsCollectMilestonePopupRewardView> firstRowRewards,
            IReadOnlyList<ITeamsCollectMilestonePopupRewardView> secondRowRewards);
            
        void AnimateDynamite();
        
        void AnimateReadyToCollect();

        void HideCollectButton();

        /// <summary>
        /// Unlike the other animation and hide members, which return void, this returns a task that
        /// callers can await.
        /// </summary>
        Task HideAsync();

        void SetPreviousCycle();
    }
}
