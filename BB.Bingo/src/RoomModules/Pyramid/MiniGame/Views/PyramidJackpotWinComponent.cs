/*
 * Shows the big jackpot win. ShowAsync writes the amount with comma grouping and plays the "play"
 * state, and HideAsync plays "hide". It also exposes the reward flight origin node and
 * destination, and relays the node's "show_owl" event as OnCharacterShowed.
 */
using System;
using System.Threading.Tasks;

using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.Views
{
    class PyramidJackpotWinComponent : IPyramidJackpotWinComponent
    {
        private readonly ControlNode _rootNode;
        private readonly AbstractTextRendererNode _rewardTextNode;
        private readonly AbstractNode _rewardOriginNode;
        private readonly ContainerNode _rewardDestinationNode;

        public event Action OnCharacterShowed = () => { };

        public PyramidJackpotWinComponent(ControlNode rootNode)
        {
            _rootNode = rootNode;
            _rewardTextNode = rootNode.FindById<AbstractTextRendererNode>("value_big_win");
            _rewardOriginNode = rootNode.FindById<AbstractNode>("reward_origin");
            _rewardDestinationNode = rootNode.FindById<ContainerNode>("reward_destination");

            _rootNode.AddEventHandler("show_owl", (p) => OnCharacterShowed.Invoke());
        }

        public AbstractNode RewardOrigin => _rewardOriginNode;

        /// <summary>
        /// The world position is read on each access, so it reflects the destination's current
        /// transform rather than where it stood at construction.
        /// </summary>
        public Vector2D RewardDestinationPosition => _rewardDestinationNode.TransformModel.WorldTransform.Position;

        public ContainerNode RewardDestination => _rewardDestinationNode;

        public Task ShowAsync(long amount)
        {
            _rewardTextNode.SetText(amount.ToCommaSeparatedString());
            return _rootNode.ToStateAsync("play");
        }

        public Task HideAsync()
        {
            return _rootNode.ToStateAsync("hide");
        }
    }
}
