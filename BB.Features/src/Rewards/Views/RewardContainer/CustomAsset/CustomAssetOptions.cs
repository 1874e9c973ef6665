/*
 * Carries a button node together with reward container options; both are fixed at construction and
 * exposed as read-only fields.
 */
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Rewards.Views.RewardContainer.CustomAsset
{
    public class CustomAssetOptions
    {
        public readonly ButtonNode ButtonNode;
        public readonly RewardContainerOptions ContainerOptions;

        public CustomAssetOptions(ButtonNode buttonNode, RewardContainerOptions containerOptions)
        {
            ButtonNode = buttonNode;
            ContainerOptions = containerOptions;
        }
    }
}
