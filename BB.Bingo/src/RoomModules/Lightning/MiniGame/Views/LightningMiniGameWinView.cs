/*
 * Presents the mini game win animation. Reward views and their texts go into indexed icon and text
 * items, and the credits amount is written into the win text. ShowWinAsync plays a state chosen by
 * whether credits were won and by the reward index. The hide_panel scene event of win_animation is
 * relayed as ReadyToHideTotalPanel, so the total panel can be hidden when the animation signals
 * it.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Lightning.MiniGame.Views
{
    internal class LightningMiniGameWinView : UiControl, ILightningMiniGameWinView
    {
        [NotNull]
        private readonly IControlComponentHolder _winStates;

        [NotNull]
        private readonly ContainerNode _winNode;

        public event Action ReadyToHideTotalPanel = () => { };

        public LightningMiniGameWinView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The same win_animation node is resolved twice: once as a container for child lookups
            // and once as the state holder.
            _winNode = _rootNode.FindById<ContainerNode>("win_animation");
            _winStates = _rootNode.FindById<IControlComponentHolder>("win_animation");

            _winNode.AddEventHandler("hide_panel", e =>
            {
                ReadyToHideTotalPanel();
            });
        }

        /// <summary>
        /// Builds the state name from both inputs. For example, rewardIndex 2 plays with_credits_x2
        /// when withCredits is true and no_credits_x2 when it is false.
        /// </summary>
        public Task ShowWinAsync(bool withCredits, int rewardIndex)
        {
            return withCredits
                ? _winStates.ToStateAsync($"with_credits_x{rewardIndex}")
                : _winStates.ToStateAsync($"no_credits_x{rewardIndex}");
        }

        /// <summary>
        /// This icon-only variant switches the item to stage_chest before placing the view. The
        /// overload with a description writes into the text item instead and leaves the icon state
        /// unchanged.
        /// </summary>
        public void SetRewardView(IContentView rewardView, int rewardIndex)
        {
            _winNode.FindById<IControlComponentHolder>($"icon_item_{rewardIndex}")
                .ToState("stage_chest");

            _winNode.FindById<ContainerNode>($"icon_item_{rewardIndex}")
                .FindById<ContainerNode>("icon_ph")
                .AddWithScaling(rewardView);
        }

        public void SetRewardView(IContentView rewardView, int rewardIndex, string description)
        {
            // A description of 5 is shown as x 5.
            _winNode.FindById<ContainerNode>($"text_item_{rewardIndex}")
                .FindById<AbstractTextRendererNode>("value_tf").SetText($"x {description}");

            _winNode.FindById<ContainerNode>($"icon_item_{rewardIndex}")
                .FindById<ContainerNode>("icon_ph")
                .AddWithScaling(rewardView);
        }

        public void SetCreditsWinAmount(long amount)
        {
            _winNode.FindById<AbstractTextRendererNode>("win_animation_tf").SetText(amount.ToCommaSeparatedString());
        }
    }
}
