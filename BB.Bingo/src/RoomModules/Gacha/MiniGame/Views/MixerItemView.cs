/*
 * One mixer slot that shows either an egg or a reward icon by switching its root node's state. A
 * reward view is placed into the "icon_ph" holder before the state changes.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Gacha.MiniGame.Views
{
    internal class MixerItemView : IMixerItemView
    {
        private const string EggState = "egg";
        private const string RewardState = "reward";
        
        private readonly IControlComponentHolder _states;
        private readonly ContainerNode _rewardHolder;

        public MixerItemView(ContainerNode rootNode)
        {
            _states = (IControlComponentHolder)rootNode;
            _rewardHolder = rootNode.FindById<ContainerNode>("icon_ph");
        }

        public void SetEgg()
        {
            _states.ToState(EggState);
        }

        public void SetReward(IContentView rewardView)
        {
            // A view with an empty bounding rectangle has no size to scale from, so it is added as
            // is. Other views are fitted into the holder with proportional scaling.
            if (rewardView.Content.BoundingRect.IsEmpty())
            { 
                _rewardHolder.AddChild(rewardView);
            }
            else
            { 
                _rewardHolder.AddWithScaling(rewardView, StretchMode.Proportional);
            }
            
            _states.ToState(RewardState);
        }
    }
}
