/*
 * Builds the Story Trail mini-game screen from a layout root: it looks up the placeholders and
 * state holders once in the constructor, creates the road chooser, progress counter and tutorial
 * components, and lets other code attach the world, quest bar, progress bar and popups later. The
 * base class gets the root wrapped in an aspect-ratio state node, but every lookup here runs on
 * the unwrapped root. The scenario state holder is shared: the tutorial component receives it, and
 * the recomplete and reset methods switch it too, so whichever sets a state last wins. World- and
 * progress-bar-dependent members need AddWorld or AddProgressBar to have run first, because those
 * properties stay null until then.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailMiniGameView : BingoMiniGameViewBase, IStoryTrailMiniGameView
    {
        private readonly ContainerNode _worldPlaceholder;
        private readonly ContainerNode _questBarPlaceholder;
        private readonly ContainerNode _viewPointPlaceholder;
        private readonly ContainerNode _popupsPlaceholder;
        private readonly ContainerNode _progressBarPlaceholder;
        private readonly AbstractNode _screenTopPointNode;
        private readonly IControlComponentHolder _progressBarStates;
        private readonly IControlComponentHolder _scenarioStates;

        public event Action ReadyToChangeWorld = delegate { };
        
        public StoryTrailMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(MiniGameUtils.WrapByStateDependsOnAspectRatioNode(rootNode, "minigame", "minigame_screen", true), contentManager)
        {
            _worldPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("world_ph");
            _questBarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("quest_widget_ph");
            _viewPointPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("view_point");
            _popupsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("popups_ph");
            _progressBarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("progress_widget_ph");
            _screenTopPointNode = rootNode.FindByIdAndVerify<AbstractNode>("progress_widget_focal_point");
            _progressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_widget");
            _scenarioStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scenario");

            // The layout raises "reset_world" on the recomplete node, and the view forwards it as
            // ReadyToChangeWorld so a listener can react at that point in the recomplete sequence.
            rootNode.FindByIdAndVerify<ContainerNode>("recomplete").AddEventHandler("reset_world", _ => ReadyToChangeWorld());
            RoadChooser = new StoryTrailRoadChooserComponent(
                rootNode.FindByIdAndVerify<ContainerNode>("choose_left"), 
                rootNode.FindByIdAndVerify<ContainerNode>("choose_right"),
                rootNode.FindByIdAndVerify<ContainerNode>("timer"));
            this.ProgressCounter = new StoryTrailProgressCounterComponent(rootNode.FindByIdAndVerify<ContainerNode>("counter"), rootNode.FindByIdAndVerify<ContainerNode>("counter_tooltip"));
            // The tutorial gets the same scenario holder that ShowRecompleteAnimationAsync and
            // ResetScenarios drive.
            Tutorial = new StoryTrailTutorialComponent(_scenarioStates, 
                rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tutorial_player_name_tf"),
                rootNode.FindByIdAndVerify<AbstractButtonNode>("tutorial_ok_btn"));
            MilestoneRewardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("milestone_rewards_ph");
        }
        
        public IStoryTrailTutorialComponent Tutorial { get; }
        /// <summary>
        /// Null until AddWorld runs. RemoveWorld detaches the view but leaves this reference set.
        /// </summary>
        public IStoryTrailWorldView World { get; private set; }
        public IStoryTrailRoadChooserComponent RoadChooser { get; }
        public IStoryTrailQuestBarView QuestBar { get; private set; }
        public IStoryTrailMiniGameProgressBarView ProgressBar { get; private set; }
        public IStoryTrailProgressCounterComponent ProgressCounter { get; }
        public ContainerNode MilestoneRewardsPlaceholder { get; }
        
        /// <summary>
        /// Completes at once without touching any state. The visible transitions on this screen
        /// come from the individual state holders.
        /// </summary>
        public override Task ShowAnimatedAsync()
        {
            return Task.CompletedTask;
        }
        
        public override Task HideAnimatedAsync()
        {
            return Task.CompletedTask;
        }

        public void AddQuestBar(IStoryTrailQuestBarView view)
        {
            _questBarPlaceholder.AddChild(view);
            QuestBar = view;
        }

        public void AddProgressBar(IStoryTrailMiniGameProgressBarView view)
        {
            _progressBarPlaceholder.AddChild(view);
            ProgressBar = view;
        }

        public void AddWorld(IStoryTrailWorldView view)
        {
            _worldPlaceholder.AddChild(view);
            World = view;
        }

        public void AddPopup(IContentView view)
        {
            _popupsPlaceholder.AddChild(view);
        }

        public void RemoveWorld()
        {
            // Needs AddWorld to have run first, or World is null.
            World.RemoveFromParentSafe();
        }

        public void RemovePopup(IContentView view)
        {
            _popupsPlaceholder.RemoveChild(view);
        }

        public void RemoveProgressBar()
        {
            _progressBarPlaceholder.RemoveChild(ProgressBar);
        }

        /// <summary>
        /// Needs AddWorld. The character's world position is converted into the world placeholder's
        /// local space, the view point's Y is subtracted, and the result is negated to give the
        /// placeholder's new position. Example: local (100, 300) with view point Y 200 gives target
        /// (100, 100) and position (-100, -100). If the placeholder has no scale or rotation, the
        /// character then sits at (0, 200) in the placeholder's parent, which is level with the
        /// view point.
        /// </summary>
        public void CenterByCharacterPosition()
        {
            Vector2D newPosition = _worldPlaceholder.CalculateWorldToLocal(World.Character.CurrentWorldPosition);
            var target = new Vector2D(newPosition.X, newPosition.Y - _viewPointPlaceholder.TransformModel.PositionY);
            _worldPlaceholder.TransformModel.Position = target * -1f;
        }

        #region RecompleteState

        public Task ShowRecompleteAnimationAsync()
        {
            return _scenarioStates.ToStateAsync("recomplete");
        }
        
        public void ResetScenarios()
        {
            _scenarioStates.ToState("default");
        }
        
        public Vector2D GetScreenTopPointPosition()
        {
            // Recalculates the focal node's transform each call, so the position is current even
            // after layout or animation changes.
            return _screenTopPointNode.CalculateTransformModel().WorldTransform.Position;
        }

        #endregion

        #region ProgressBarState

        public void ShowProgressBar()
        {
            // Visibility is switched on before the "show" state so the state change runs on a
            // visible bar. Needs AddProgressBar first.
            ProgressBar.IsVisible = true;
            _progressBarStates.ToState("show");
        }

        public void HideProgressBar()
        {
            // The bar is made invisible at once, before the "hide" state is applied.
            ProgressBar.IsVisible = false;
            _progressBarStates.ToState("hide");
        }

        #endregion
    }
}
