/*
 * Displays one owned boost in a store balance grid. SetData takes a view model, rebuilds the badge
 * icon in its placeholder and sets the timer text and the active or inactive state. Timer text and
 * icon background style are changed together through UpdateTimeInner, with the background picked
 * from the remaining time. GetEnrollmentAnimationAction builds a sequence that blocks outside
 * timer updates while it shows the old time, fades in, shows the new time and the added amount,
 * and plays the activation state. SetData must run before the other public members, since they
 * read _model and _iconView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Badges.Common;
using BB.Features.Badges.Views;
using BB.Features.Common.Extension;
using BB.Features.Store.Tabs.Boosts.Models;
using BB.Features.Store.Tabs.Boosts.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Graphics.Effects;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;
namespace BB.Features.Store.Tabs.Boosts.Views {
    internal class BoostBalanceItemView : UiControl, IDataView<BoostViewModel>, IScrollItem, IDisposable {
        private readonly IBadgeViewFactory _badgeViewFactory;

        private readonly IControlComponentHolder _buttonStatusStates;

        private readonly AbstractTextRendererNode _timeTextNode;

        private readonly ContainerNode _iconPlaceholder;

        /// <summary>
        /// Remaining time above zero but at or below this value gives the icon the critical
        /// background style.
        /// </summary>
        private readonly TimeSpan _criticalSeconds;

        private readonly AbstractTextRendererNode _addAmountText;

        private readonly AbstractButtonNode _button;

        private StoreBoostModel _model;

        private IBoostBadgeView _iconView;

        /// <summary>
        /// While false, UpdateTime ignores calls, so outside timer ticks cannot overwrite the times
        /// shown by the enrollment animation; only that animation sequence clears and restores it.
        /// </summary>
        private bool _updateTimeEnabled = true;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event Action<StoreBoostModel, ContainerNode> Clicked = delegate
        {
        };

        public BoostBalanceItemView(ContainerNode rootNode, IHierarchicContentManager contentManager, IBadgeViewFactory badgeViewFactory, IStoreBoostsSettings storeBoostsSettings)
            : base(rootNode, contentManager) {
            _badgeViewFactory = badgeViewFactory;
            _criticalSeconds = storeBoostsSettings.CriticalSeconds;
            _buttonStatusStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("button_status_states");
            _timeTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _iconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("boost_icon_ph");
            _addAmountText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_add_amount");
            ContainerNode tooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("tooltip_placeholder");
            _button = rootNode.FindByIdAndVerify<AbstractButtonNode>("button");
            // _model is read when the click happens, so the event reports the model from the
            // latest SetData, not one captured here.
            _button.Clicked += delegate {
                Clicked(_model, tooltipPlaceholder);
            };
            Views = new ContainerNode[] { rootNode };
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Monosyne.Size ItemSize => Content.BoundingRect.Size();

        public void SetData(BoostViewModel model, int tag = 0) {
            _model = model.BoostModel;
            UpdateIcon();
            if (_model.IsActive) {
                // Active boosts show the time left until expiration; inactive ones show zero,
                // which also selects an inactive icon background.
                UpdateTime(_model.Expiration.TimeLeft());
                _buttonStatusStates.ToState("active");
            } else {
                UpdateTime(TimeSpan.Zero);
                _buttonStatusStates.ToState("inactive");
            }
        }

        public AbstractIntervalAction GetEnrollmentAnimationAction(StoreBoostModel tempStoreBoostModel) {
            TimeSpan oldTime = _model.Expiration.TimeLeft();
            TimeSpan newTime = tempStoreBoostModel.Expiration.TimeLeft();
            // For an active boost the added time is the difference between the two expirations:
            // current expiry 10 minutes away and new expiry 40 minutes away gives 30 minutes. An
            // inactive boost gains the whole remaining time of the new model.
            TimeSpan addedTime = (_model.IsActive ? tempStoreBoostModel.Expiration.Subtract(_model.Expiration) : tempStoreBoostModel.Expiration.TimeLeft());
            // Updates are disabled first, so the old time set in the next step stays visible
            // through the fade-in.
            return new SequenceInterval(new FuncIntervalAction(delegate {
                _updateTimeEnabled = false;
            }, true), new FuncIntervalAction(delegate {
                UpdateTimeInner(oldTime);
            }, true), GetFadeInAction(), new FuncIntervalAction(delegate {
                UpdateTimeInner(newTime);
            }, true), new FuncIntervalAction(delegate {
                SetText(_addAmountText, "+" + GetFormattedTime(addedTime));
            }, true), new FuncIntervalAction(delegate {
                _button.ToState("play");
            }, true), _buttonStatusStates.ChangeStateAndWait("boost_activate"), new FuncIntervalAction(delegate {
                _updateTimeEnabled = true;
            }, true));
        }

        public void UpdateTime(TimeSpan timeSpan) {
            if (_updateTimeEnabled) {
                UpdateTimeInner(timeSpan);
            }
        }

        public async Task ExpireAsync() {
            UpdateTime(TimeSpan.Zero);
            // The timer is cleared before the deactivate state plays, and the background is set
            // only after that state completes.
            await _buttonStatusStates.ToStateAsync("boost_deactivate");
            _iconView.BackStyle = BoostBackgroundStyleType.Normal;
        }

        public AbstractIntervalAction GetFadeInAction() {
            string boostStateName = (_model.IsActive ? "active_fade_in" : "inactive_fade_in");
            return _buttonStatusStates.ChangeStateAndWait(boostStateName);
        }

        private void UpdateTimeInner(TimeSpan timeSpan) {
            SetText(_timeTextNode, GetFormattedTime(timeSpan));
            UpdateIconBackground(timeSpan);
        }

        private static void SetText(AbstractTextRendererNode textNode, string time) {
            textNode.SetText(time);
        }

        private static string GetFormattedTime(TimeSpan timeSpan) {
            return timeSpan.ToMajorAndMinorWithRoundingDescriptionString();
        }

        private void UpdateIcon() {
            // The previous badge is disposed first, so repeated SetData calls replace the icon
            // instead of stacking copies.
            _iconPlaceholder.RemoveAllChildren(ComponentRemoveMode.Dispose);
            _iconView = _badgeViewFactory.CreateBoostBadge(_model.Type);
            UpdateIconBackground(TimeSpan.Zero);
            RenderStatesNode renderStatesNode = _iconView.Content.FindByType<RenderStatesNode>().FirstOrDefault();
            if (renderStatesNode != null) {
                // Only the first RenderStatesNode found in the badge gets the Mask effect; a badge
                // without one is left as is.
                renderStatesNode.RenderStates.Effect = new Mask(renderStatesNode.RenderSupport);
            }
            // The badge is centered in the placeholder, then scaled uniformly to fit it.
            _iconView.Content.TransformModel.Position = _iconPlaceholder.BoundingRect.GetMidpoint();
            _iconPlaceholder.AddWithScaling(_iconView, StretchMode.Uniform);
        }

        private void UpdateIconBackground(TimeSpan timeSpan) {
            // Zero means inactive; times above the threshold use the normal style, which also
            // resets the critical look.
            if (timeSpan.Equals(TimeSpan.Zero)) {
                _iconView.BackStyle = ((!_model.IsRoomRelatedGlobalBoost()) ? BoostBackgroundStyleType.Inactive : BoostBackgroundStyleType.InactiveHighlighted);
            } else if (timeSpan <= _criticalSeconds) {
                _iconView.BackStyle = BoostBackgroundStyleType.Critical;
            } else {
                _iconView.BackStyle = BoostBackgroundStyleType.Normal;
            }
        }
    }
}
