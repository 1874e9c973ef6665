/*
 * Drives the panel for one gift: gift items placed into placeholders, the message text, the claim
 * button's text and timer, a request button, and an optional one-time reduced-unlock-time
 * animation. UpdateStateAsync stores the gift, and the Gift setter derives the unlocked and
 * animate flags that the rest of that method branches on. ShowItems attaches items to placeholders
 * by matching index, and HideItems resets and detaches them. FlyToTargetAsync moves attached items
 * onto an animation layer and flies them to a target. UpdateTimer writes countdown text, choosing
 * the text node from the current gift. _reduceTimeAnimated persists across updates so the intro
 * animation plays only once per panel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Views.GiftItems;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using static BB.MonosyneExt.TypeExtensions;
using static BB.Utils.TimeFormatter;

namespace BB.Features.GiftCenter.Views
{
    /// <summary>
    /// Gets every node and button behaviour through constructor delegates, so it holds no button
    /// references of its own.
    /// </summary>
    public sealed class GiftPanel : IDisposable
    {
        private const int ShowItemDelayMs = 200;
        private const int FlyAnimationMs = 1000;
        private const int PodsAnimationDelayMs = 200;

        private const string ReplaceSender = "#sender#";
        private const string DefaultButtonText = "Claim";
        private const string DefaultButtonTextFormat = "Claim {0}";

        private readonly IFramePulse _framePulse;

        /// <summary>
        /// Item i is shown in _placeholders[i], so placeholders must cover at least as many indices
        /// as ShowItems can reach, min(unclaimed, item count).
        /// </summary>
        private readonly IGiftItem[] _items;
        private readonly ControlNode[] _placeholders;
        private readonly TextRendererNode _messageNode;
        private readonly TextRendererNode _buttonActualText;
        private readonly TextRendererNode _buttonBaseText;

        private readonly Action _showRequestButton;
        private readonly Action _hideRequestButton;
        private readonly Action _enableButtons;
        private readonly Action _disableButtons;
        private readonly Func<AbstractNode, Vector2D, Vector2D, int, AbstractIntervalAction> _flyAction;
        private readonly Func<Task> _playPrsAnimation;
        /// <summary>
        /// The last three delegates are optional; if any of them is null, _shouldAnimateReducedTime
        /// is always false and no reduced-time animation runs.
        /// </summary>
        private readonly Func<Task> _accentCountdownText;
        private readonly Func<Task> _animateCountdownText;

        private readonly TimeFormatter.Settings _timeFormatterSettings;

        private GiftDto _gift;

        bool _shouldAnimateReducedTime;
        bool _isGiftUnlocked;
        bool _reduceTimeAnimated;

        public GiftDto Gift
        {
            get { return _gift; }
            private set
            {
                _gift = value;
                // Example: baseUnlockTime 1000 and unlockTime 700 means the wait was shortened, so
                // the animation runs if all three delegates exist; a baseUnlockTime of 0 never
                // animates.
                _shouldAnimateReducedTime = _gift.baseUnlockTime > 0 && _gift.baseUnlockTime > _gift.unlockTime &&
                    _playPrsAnimation != null && _accentCountdownText != null && _animateCountdownText != null;
                // A gift whose unlock time equals the current Unix time already counts as
                // unlocked.
                _isGiftUnlocked = _gift.unlockTime <= Time.Now.ToUnixTime();
            }
        }

        public GiftPanel(IGiftItem[] items, ControlNode[] placeholders, TextRendererNode messageNode,
            TextRendererNode buttonActualText, TextRendererNode buttonBaseText,
            Action showRequestButton, Action hideRequestButton, Action enableButtons, Action disableButtons,
            Func<AbstractNode, Vector2D, Vector2D, int, AbstractIntervalAction> flyAction,
            Func<Task> playPrsAnimation = null, Func<Task> accentCountdownText = null, Func<Task> animateCountdownText = null)
        {
            _items = items;
            _placeholders = placeholders;
            _messageNode = messageNode;
            _buttonActualText = buttonActualText;
            _buttonBaseText = buttonBaseText;

            _showRequestButton = showRequestButton;
            _hideRequestButton = hideRequestButton;
            _enableButtons = enableButtons;
            _disableButtons = disableButtons;
            _flyAction = flyAction;
            _playPrsAnimation = playPrsAnimation;
            _accentCountdownText = accentCountdownText;
            _animateCountdownText = animateCountdownText;

            // Needs at least one placeholder; every delay and flight in the panel runs on this
            // pulse.
            _framePulse = _placeholders[0].FramePulse;

            _timeFormatterSettings = new TimeFormatter.Settings(
                format: "{0:00}",
                separator: " ");
        }

        public void Dispose()
        {
            foreach (var gift in _items)
                gift.Dispose();
        }

        public async Task UpdateStateAsync(GiftDto gift)
        {
            Gift = gift;

            // Every "#sender#" marker in the message is replaced with the first sender's name.
            _messageNode.SetText(Gift.message.Replace(ReplaceSender, Gift.firstSender));
            SetupRequestButtonVisibility();

            if (_shouldAnimateReducedTime)
            {
                // Buttons stay disabled during the intro, and the base text shows the unreduced
                // time left before the animation plays.
                _disableButtons();
                DisplayOriginalTimeLeft();
                if (!_reduceTimeAnimated)
                    await _playPrsAnimation();
            }

            if (_isGiftUnlocked)
            {
                SetupButtonUnclaimedText();

                if (Gift.unclaimed > 0)
                    _enableButtons();
                else
                    _disableButtons();

                // The accent and countdown animations below run on every update while the gift is
                // reduced; only the intro animation is limited by _reduceTimeAnimated.
                if (_shouldAnimateReducedTime)
                    await _animateCountdownText();
            }
            else
            {
                _disableButtons();
                if (_shouldAnimateReducedTime)
                    await _accentCountdownText();
            }

            if (_shouldAnimateReducedTime)
                _reduceTimeAnimated = true;
        }

        public void HideItems()
        {
            // Items without a parent are skipped; attached ones are reset with Default before
            // detaching so they start clean when shown again.
            foreach (var item in _items)
            {
                if (!item.HasParent())
                    continue;

                item.Default();
                item.RemoveFromParent();
            }
        }

        public async void ShowItems(GiftDto gift)
        {
            // Example: unclaimed 7 with 5 items shows 5. Items that are already attached are
            // skipped without a delay, so only new ones are staggered 200 ms apart.
            var canClaimCount = Math.Min(gift.unclaimed, _items.Length);
            for (int index = 0; index < canClaimCount; index++)
            {
                var item = _items[index];
                if (item.HasParent())
                    continue;

                _placeholders[index].AddChild(item);
                item.SetAmount(gift.AmountPerGift);

                item.ShowAnimation();
                await GameTimer.Wait(ShowItemDelayMs, _framePulse);
            }
        }

        public async Task FlyToTargetAsync(ContainerNode animationLayer, AbstractNode target, int leave)
        {
            // TakeWhile keeps only the leading run of attached items and stops at the first
            // detached one.
            var items = _items.TakeWhile(i => i.HasParent()).ToArray();

            var animations = new System.Collections.Generic.List<Task>(_items.Length);

            // Flies from the last item backward and leaves the first leave items in place.
            // Example: 5 attached and leave 2 flies items 4, 3 and 2. If leave is at least the
            // attached count, nothing flies.
            var count = items.Length - leave;
            for (var index = 0; index < count; index++)
            {
                var collectableGift = items[items.Length - index - 1];
                var view = collectableGift.Content;
                var oldPosition = view.TransformModel.Position;
                var oldAlpha = view.TransformModel.ColorA;

                var worldPos = view.TransformModel.WorldTransform.Position;

                collectableGift.RemoveFromParent();
                animationLayer.AddChild(view);
                // Converting the world position into the layer's space keeps the view in the same
                // place on screen when it changes parent.
                view.TransformModel.Position = animationLayer.CalculateWorldToLocal(worldPos);

                var from = view.TransformModel.Position;
                // The target's local position is taken through its parent into world space, then
                // into the layer's space, so from and to share one coordinate system.
                var to = animationLayer.CalculateWorldToLocal(
                    target.Parent.CalculateLocalToWorld(target.TransformModel.Position));

                var action = _flyAction(view, from, to, FlyAnimationMs);
                collectableGift.FlyAnimation();

                // After each flight the view's position and alpha are restored and it leaves the
                // layer; the gift itself was already removed from its placeholder.
                animations.Add(action.StartActionAsync(_framePulse).ContinueWith(_ =>
                {
                    view.TransformModel.Position = oldPosition;
                    view.TransformModel.ColorA = oldAlpha;
                    animationLayer.RemoveChild(view);
                }, TaskContinuationOptions.ExecuteSynchronously));

                await GameTimer.Wait(ShowItemDelayMs, _framePulse);
            }

            // Finishes only when every flight and its cleanup have completed.
            await Task.WhenAll(animations);
        }

        public void UpdateTimer(TimeSpan timeSpan)
        {
            var timeString = timeSpan.ToShortDescriptionString(_timeFormatterSettings);
            // Reduced gifts show the live time in the actual text because the base text holds the
            // original time; with no gift yet, the base text is used.
            if (Gift != null && Gift.baseUnlockTime > 0)
                _buttonActualText.SetText(timeString);
            else
                _buttonBaseText.SetText(timeString);
        }

        private void SetupButtonUnclaimedText()
        {
            // Example: unclaimed 8 with 5 items reads "Claim 5", and 0 reads "Claim".
            var canClaimCount = Math.Min(Gift.unclaimed, _items.Length);
            _buttonBaseText.SetText(_gift.unclaimed > 0
                    ? string.Format(DefaultButtonTextFormat, canClaimCount)
                    : DefaultButtonText);
        }

        private void SetupRequestButtonVisibility()
        {
            // The request button is shown only when nothing is left to claim.
            if (Gift.unclaimed == 0)
                _showRequestButton();
            else
                _hideRequestButton();
        }

        /// <summary>
        /// Displays the actual unreduced time of the gift. You need to call this to show
        /// what the time would have been if the gift was not reduced.
        /// </summary>
        private void DisplayOriginalTimeLeft()
        {
            // Measures from the original base unlock time to now, giving a longer wait than the
            // reduced unlockTime.
            var timeString = (Gift.baseUnlockTime.ToDateTime() - Time.Now).ToShortDescriptionString(_timeFormatterSettings);
            _buttonBaseText.SetText(timeString);
        }
    }
}
