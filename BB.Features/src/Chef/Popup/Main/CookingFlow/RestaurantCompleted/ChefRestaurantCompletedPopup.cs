/*
 * Drives the restaurant completion popup: it picks which title animation to play from the view
 * model, hosts one badge view in a placeholder, and moves that badge along a quadratic Bezier
 * curve to a target node. The controller calls SetModel and SetBadge before starting the base, so
 * ShowAsync can play the popup and title states together, and RemoveBadge undoes SetBadge when the
 * controller stops. The continue button reports whether the share box is ticked. The back button
 * is ignored, so the popup closes only through its controller.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Main.CookingFlow.Common;
using BB.Features.Utils;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.Tweeners;
using static BB.MonosyneExt.NodeExtensions;
using static BB.MonosyneExt.Utils.ActionUtils;
using static BB.MonosyneExt.Utils.NodeUtils;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Chef.Popup.Main.CookingFlow.RestaurantCompleted
{
    internal class ChefRestaurantCompletedPopup : Popup<Monosyne.Unit>, IChefRestaurantCompletedPopup
    {
        private readonly IControlComponentHolder _popupControl;
        private readonly IControlComponentHolder _titleControl;
        private readonly CheckBoxNode _shareCheckBox;
        private readonly ContainerNode _badgePlaceholder;
        private readonly AbstractNode _bezierCurvePoint;
        private readonly IControlComponentHolder _starsEffectControl;

        private IContentView _badgeView;
        /// <summary>
        /// Title state chosen by SetModel and played by ShowAsync; it stays null until SetModel
        /// runs.
        /// </summary>
        private string _showState;

        /// <summary>
        /// Starts with an empty handler so the button lambda can raise the event without a null
        /// check.
        /// </summary>
        public event System.Action<bool> ContinueButtonClicked = (bool _) => {};

        public ChefRestaurantCompletedPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager)
        {
            _popupControl = rootNode.FindById<IControlComponentHolder>("restaurant_completion_popup");
            _titleControl = rootNode.FindById<IControlComponentHolder>("complete_title");
            _badgePlaceholder = rootNode.FindById<ContainerNode>("badge_placeholder");
            _bezierCurvePoint = rootNode.FindById("badge_bezier_curve");
            _starsEffectControl = rootNode.FindById<IControlComponentHolder>("badge_stars_effect");
            _shareCheckBox = rootNode.FindById<CheckBoxNode>("cb_share");

            ButtonNode button = rootNode.FindById<ButtonNode>("button");

            // The share box is read at click time, so once HideShareButton has hidden and unticked
            // it, every later click reports false.
            button.Clicked += () => ContinueButtonClicked(_shareCheckBox.Checked);
            button.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

            IgnoreBackButton();
        }

        public System.Threading.Tasks.Task WaitForPopupHiddenAsync()
        {
            return _popupControl.WaitForStateAsync("popup_hide", WaitForStateCondition.Exit);
        }

        public void SetModel(RestaurantCompletedViewModel model)
        {
            // Example: IsRecompletion true with ShowRound true gives next_round, and with
            // ShowRound false gives first_round; IsRecompletion false gives diner whatever
            // ShowRound is.
            _showState = model.IsRecompletion
                ? model.ShowRound
                    ? "next_round"
                    : "first_round"
                : "diner";
        }

        public void ShowStarsEffect()
        {
            _starsEffectControl.ToState("diner");
        }

        public void SetBadge(IContentView badgeView)
        {
            // Only one badge may be hosted at a time: a second call throws until RemoveBadge
            // clears the field.
            if (_badgeView is null)
            {
                _badgeView = badgeView;
                _badgePlaceholder.AddChild(badgeView);
            }
            else
            {
                throw new System.InvalidOperationException("Badge already set!");
            }
        }

        public void RemoveBadge()
        {
            // Does nothing when no badge is set, so it can run on every stop.
            if (!(_badgeView is null))
            {
                _badgePlaceholder.RemoveChild(_badgeView);
                _badgeView = null;
            }
        }

        public async System.Threading.Tasks.Task MoveBadgeAsync(AbstractNode target, float duration)
        {
            if (_badgeView is null)
            {
                throw new System.InvalidOperationException("Badge is not set!");
            }

            // Both points are measured relative to the badge content. The action gets
            // Vector2D.Zero and these two points as its curve points. The cubic ease-in starts
            // slowly and speeds up, and the root node's frame pulse advances it each frame.
            Vector2D startPos = _bezierCurvePoint.CalculateRelativePosition(_badgeView.Content);
            Vector2D endPos = target.CalculateRelativePosition(_badgeView.Content);

            await new QuadraticBezierMoveAction(_badgeView.Content, duration, Vector2D.Zero, startPos, endPos)
                .WithTimeFunction(Cubic.EaseInOnUnitIntervalDelegate)
                .StartActionAsync(_rootNode.GetFramePulse());
        }

        public System.Threading.Tasks.Task ShowAsync()
        {
            // The popup and title animations run in parallel, and the task completes only when
            // both have reached their states; the title uses whatever state SetModel stored.
            return System.Threading.Tasks.Task.WhenAll(
                _popupControl.ToStateAsync("popup_show"), 
                _titleControl.ToStateAsync(_showState));
        }

        public System.Threading.Tasks.Task HideAsync()
        {
            return _popupControl.ToStateAsync("popup_hide");
        }

        public void HideShareButton()
        {
            _shareCheckBox.Hidden = true;
            _shareCheckBox.Checked = false;
        }
    }
}
