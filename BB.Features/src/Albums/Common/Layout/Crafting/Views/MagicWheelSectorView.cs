/*
 * Wraps one wheel sector's nodes: a rewards container with icon, chest and sticker placeholders,
 * an amount label, and a background whose state marks joker or regular sectors. A sector holds at
 * most one reward view at a time. The Set*Reward methods register it through SetRewardView, which
 * throws if one is already set, and RemoveReward detaches it and hands it back so a new one can be
 * set. AnimateRewardAsync borrows a control shared by all sectors to play the win animation on
 * this sector's rewards.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Albums.Common.Stickers.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    internal class MagicWheelSectorView : IMagicWheelSectorView
    {
        private readonly ContainerNode _iconPlaceholder;
        private readonly ContainerNode _chestPlaceholder;
        private readonly ContainerNode _stickerPlaceholder;
        private readonly ControlNode _amountControl;
        private readonly AbstractTextRendererNode _amountText;
        private readonly ContainerNode _rewardsContainer;
        private readonly ControlNode _animationControl;
        private readonly ContainerNode _animationPlaceholder;
        private readonly IControlComponentHolder _backgroundControl;

        private IContentView _rewardView;

        /// <summary>
        /// animationControl is the one control the wheel passes to every sector; its placeholder
        /// hosts whichever sector's rewards are animating.
        /// </summary>
        public MagicWheelSectorView(ContainerNode sectorNode, ControlNode animationControl)
        {
            _rewardsContainer = sectorNode.FindById<ContainerNode>("rewards");
            _iconPlaceholder = _rewardsContainer.FindById<ContainerNode>("icon_placeholder");
            _chestPlaceholder = _rewardsContainer.FindById<ContainerNode>("chest_placeholder");
            _stickerPlaceholder = _rewardsContainer.FindById<ContainerNode>("stickers_placeholder");
            _amountControl = sectorNode.FindById<ControlNode>("tf_crafting");
            _amountText = _amountControl.FindById<AbstractTextRendererNode>("tf_value");
            _animationControl = animationControl;
            _animationPlaceholder = _animationControl.FindById<ContainerNode>("sector_placeholder");
            _backgroundControl = sectorNode.FindById<IControlComponentHolder>("sector_bg");
        }

        public bool AmountVisible
        {
            set
            {
                var state = value ? "show" : "hide";
                _amountControl.ToState(state);
            }
        }

        public long Amount
        {
            set
            {
                _amountText.SetText(value.ToShort());
            }
        }

        public void SetIconReward(IContentView iconView)
        {
            // Registering first means a second reward throws before anything is attached to the
            // scene.
            SetRewardView(iconView);
            _iconPlaceholder.AddWithScaling(iconView);
            _backgroundControl.ToStateSafe("regular");
        }

        public void SetJokerReward(IContentView jokerView)
        {
            SetRewardView(jokerView);
            // Unlike the icon and chest cases, the joker view is added without scaling and
            // switches the background to its own "joker" state.
            _iconPlaceholder.AddChild(jokerView);
            _backgroundControl.ToStateSafe("joker");
        }

        public void SetChestReward(IContentView chestView)
        {
            SetRewardView(chestView);
            _chestPlaceholder.AddWithScaling(chestView);
            _backgroundControl.ToStateSafe("regular");
        }

        public void SetStickerReward(IStickerContainerTemplateView stickerView)
        {
            SetRewardView(stickerView);
            // The sticker is given the placeholder's bounding size for both arguments instead of
            // being scaled when added.
            var size = _stickerPlaceholder.BoundingRect.Size();
            stickerView.WithSizes(size, size);
            _stickerPlaceholder.AddChild(stickerView);
            _backgroundControl.ToStateSafe("regular");
        }

        public async Task AnimateRewardAsync(CancellationToken token)
        {
            // The current parent is remembered so the rewards can be put back after the animation.
            var parent = (ContainerNode)_rewardsContainer.Parent;
            // The rewards are detached and moved into the shared placeholder where "animate"
            // plays. They return to their original parent only after that action finishes.
            _rewardsContainer.RemoveFromParent();
            
            _animationPlaceholder.AddChild(_rewardsContainer);
            await _animationControl.StartActionAsync("animate", token);
            _animationPlaceholder.RemoveChild(_rewardsContainer);
            
            parent.AddChild(_rewardsContainer);
        }

        public Size GetIconContainerSize()
        {
            return _iconPlaceholder.BoundingRect.Size();
        }

        public IContentView RemoveReward()
        {
            // Returns null when no reward is set; otherwise the caller receives the detached view.
            var view = _rewardView;
            if (_rewardView != null)
            {
                _rewardView.RemoveFromParent();
                _rewardView = null;
            }

            return view;
        }

        private void SetRewardView(IContentView rewardView)
        {
            if (_rewardView != null) throw new InvalidOperationException("Reward already set!");
            _rewardView = rewardView;
        }
    }
}
