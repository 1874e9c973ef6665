/*
 * Contract for the collapsible pre-round progress widget. It raises Clicked and exposes rewards
 * and quest bar components. It shows progress as a float value against an integer maximum. It is
 * handed a world view, a quest bar view, and the config used to configure its transform
 * interactor.
 */
using System;
using BB.Assets;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomModules.StoryTrail.Common.Models;
using BB.Bingo.RoomModules.StoryTrail.MiniGame.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.StoryTrail.PreRound.Views
{
    internal interface IStoryTrailPreRoundProgressWidgetView : IContentView, IDisposableOwner, ICollapsibleView
    {
        event Action Clicked;

        IRewardsComponent RewardsComponent { get; }
        IStoryTrailQuestBarView QuestBar { get; }

        void SetProgress(float value, int maxValue);

        void SetWorldView(IStoryTrailWorldView view);

        void ConfigureTransformInteractor(StoryTrailConfig storyTrailConfig);

        void AddQuestBar(IStoryTrailQuestBarView view);
    }
}
