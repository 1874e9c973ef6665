/*
 * Declares the mini-game view, which combines the bingo mini-game view, a Unit result and
 * cancellation. It exposes its child components and a milestone rewards placeholder. Callers swap
 * its world, quest bar, progress bar and popups through the Add and Remove methods. The
 * ReadyToChangeWorld event carries no data.
 */
using System;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal interface IStoryTrailMiniGameView : IBingoMiniGameView, IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        event Action ReadyToChangeWorld;
        
        IStoryTrailWorldView World { get; }
        IStoryTrailRoadChooserComponent RoadChooser { get; }
        IStoryTrailQuestBarView QuestBar { get; }
        IStoryTrailMiniGameProgressBarView ProgressBar { get; }
        IStoryTrailProgressCounterComponent ProgressCounter { get; }
        IStoryTrailTutorialComponent Tutorial { get; }
        ContainerNode MilestoneRewardsPlaceholder { get; }
        
        void AddWorld(IStoryTrailWorldView view);
        
        void AddQuestBar(IStoryTrailQuestBarView view);

        void AddProgressBar(IStoryTrailMiniGameProgressBarView view);

        /// <summary>
        /// RemoveWorld and RemoveProgressBar take no argument, while RemovePopup takes the view to
        /// remove, so each popup is addressed individually.
        /// </summary>
        void AddPopup(IContentView view);

        void RemoveWorld();
        
        void RemovePopup(IContentView view);
        
        void RemoveProgressBar();

        void CenterByCharacterPosition();

        System.Threading.Tasks.Task ShowRecompleteAnimationAsync();

        void ResetScenarios();

        Vector2D GetScreenTopPointPosition();

        void ShowProgressBar();
        void HideProgressBar();
    }
}
