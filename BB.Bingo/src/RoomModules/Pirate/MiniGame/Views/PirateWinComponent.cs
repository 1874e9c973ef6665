/*
 * Big-win display: ShowAsync writes the amount into "value_big_win" and plays "play", and
 * HideAsync plays "hide". It also exposes the origin and destination nodes, with their world
 * positions, for a reward to travel between.
 */
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V2.Widgets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateWinComponent : IPirateWinComponent
    {
        [NotNull]
        private readonly IControlComponentHolder _controlNode;
        [NotNull]
        private readonly AbstractTextRendererNode _rewardTextNode;
        
        public PirateWinComponent(ContainerNode rootNode)
        {
            _controlNode = rootNode.FindById<IControlComponentHolder>("win_animation");
            _rewardTextNode = rootNode.FindById<AbstractTextRendererNode>("value_big_win");
            RewardOrigin = rootNode.FindById<AbstractNode>("reward_origin");
            RewardDestination = rootNode.FindById<ContainerNode>("reward_destination");
        }

        [NotNull]
        public AbstractNode RewardOrigin { get; }

        [NotNull]
        public ContainerNode RewardDestination { get; }

        /// <summary>
        /// Read from the current world transform on each access, so it follows any movement of the
        /// nodes.
        /// </summary>
        public Vector2D RewardOriginPosition => RewardOrigin.TransformModel.WorldTransform.Position;

        public Vector2D RewardDestinationPosition => RewardDestination.TransformModel.WorldTransform.Position;

        public Task ShowAsync(long amount)
        {
            // The text is set before the "play" state starts, so the animation shows the new
            // amount.
            _rewardTextNode.SetText(amount.ToCommaSeparatedString());
            return _controlNode.ToStateAsync("play");
        }

        public Task HideAsync()
        {
            return _controlNode.ToStateAsync("hide");
        }
    }
}
