/*
 * Wraps the ladder scene in three parts: a fire effect that switches between strong and normal
 * power, a progress bar whose range comes from the world Y positions of marker nodes, and a levels
 * component built from the level models. The levels component owns each level's placeholders,
 * dust, reward text and external rewards. Per-level calls find the level by index through that
 * component and forward to it, so indexes follow the order of the levels list passed in.
 */
using BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using System.Collections.Generic;
using BB.Bingo.Common.MiniGame.Common;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt.Actions;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public class HammerLadderComponent : IHammerLadderComponent
    {
        const string FireId = "vfx";
        const string ProgressId = "progress_mode";
        const string ProgressStartPositionId = "progress_start_position";
        const string ProgressFinalPositionId = "progress_final_position";

        private readonly ContainerNode _rootNode;
        private readonly IHammerLadderFireComponent _fire;
        private readonly ProgressBarNode _progress;
        private readonly IHammerLadderLevelsComponent _levels;

        public HammerLadderComponent(ContainerNode rootNode, IReadOnlyList<HammerMinigameLadderLevelModel> levels)
        {
            _rootNode = rootNode;

            var fireNode = rootNode.FindById<IControlComponentHolder>(FireId);
            _fire = new HammerLadderFireComponent(fireNode);

            _progress = rootNode.FindById<ProgressBarNode>(ProgressId);

            _levels = new HammerLadderLevelsComponent(levels, rootNode);
        }

        public void RunIncreasingAnimation() => _fire.SetPowerStrong();
        public void StopIncreasingAnimation() => _fire.SetPowerNormal();

        public int ProgressMaxValue
        {
            set => _progress.Numeric.Max = value;
        }

        public IHammerExternalRewardsContainerView GetAdditionalRewardView(int wonLevelIndex) => _levels.GetLevelByIndex(wonLevelIndex).ExternalRewardsContainer;

        public AbstractAction GetIncreaseLadderProgressAction(AbstractNode wonLevelNode, float durationMs)
        {
            // Min, Value and Max are reset from the markers on every call, which replaces any Max
            // set through ProgressMaxValue. Y is negated, so a node with a smaller world Y maps to
            // a larger bar value.
            _progress.Numeric.Min = -_rootNode.FindById<AbstractNode>(ProgressStartPositionId).TransformModel.WorldTransform.Position.Y;
            _progress.Numeric.Value = _progress.Numeric.Min;

            _progress.Numeric.Max = -_rootNode.FindById<AbstractNode>(ProgressFinalPositionId).TransformModel.WorldTransform.Position.Y;
            // The target is capped at Max. With start marker Y 300, final marker Y -100 and won
            // level Y 50, Min is -300, Max is 100 and the target is -50, so the bar animates from
            // -300 to -50; a level at Y -150 would be capped at 100.
            var newValue = Math.Min(-wonLevelNode.TransformModel.WorldTransform.Position.Y, _progress.Numeric.Max);

            // The range and starting value are set while the action is built, before it runs; the
            // action itself only animates Value.
            return new AnimateProgressBarValueAction(_progress, newValue, durationMs, MathHelper.LinearFloatInterpolationDelegate);
        }
        public AbstractAction GetPopStartPlaceholderDustAction(int levelIndex)
        {
            return _levels.GetLevelByIndex(levelIndex).GetPopDustAction();
        }

        public AbstractAction GetHideDustAction(int levelIndex)
        {
            return _levels.GetLevelByIndex(levelIndex).GetHideDustAction();
        }

        public AbstractNode GetProgressLevelPositionPlaceholder(int levelIndex)
        {
            return _levels.GetLevelByIndex(levelIndex).ProgressLevelPositionPlaceholder;
        }

        public AbstractNode GetDustAppearPlaceholder(int levelIndex)
        {
            return _levels.GetLevelByIndex(levelIndex).DustAppearPlaceholder;
        }

        public AbstractNode GetLittleRewardPlaceholder(int levelIndex)
        {
            return _levels.GetLevelByIndex(levelIndex).LittleRewardPlaceholder;
        }

        public ContainerNode GetBoxAppearPlaceholder(int levelIndex)
        {
            return _levels.GetLevelByIndex(levelIndex).BoxAppearPlaceholder;
        }

        public void SetExternalReward(IHammerExternalRewardsContainerView view, int levelIndex)
        {
            _levels.GetLevelByIndex(levelIndex).SetExternalReward(view);
        }

        public void SetLevelRewardText(int levelIndex, string text)
        {
            _levels.GetLevelByIndex(levelIndex)
                   .SetRewardText(text);
        }

        public void HideBigWinLevel()
        {
            _levels.HideBigWinLevel();
        }
    }
}
