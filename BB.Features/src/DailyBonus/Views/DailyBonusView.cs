/*
 * HUD icon for the daily bonus, built from the scene resource named in the attribute. Each public
 * show method picks an icon state ("collect", "wheel" or "wait") and enables or disables the
 * button, then goes through ShowIconAsync; HideAsync disables it and goes through HideIconAsync.
 * The _visible flag makes the "show" and "hide" transitions play only on a real change. The
 * write-only MoreIn setter feeds the countdown text, and button clicks are forwarded as
 * CollectClicked.
 */
namespace BB.Features.DailyBonus.Views
{
    using System;
    using System.Threading.Tasks;

    using BB.Assets;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Utils;

    using ContentSystem.Scenes;

    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    using PackageAttributes;

    [SceneResource("builtin/hud/daily_bonus", "daily_bonus_icon@.object")]
    public class DailyBonusView : ContentView, IDailyBonusView
    {
        public const string ButtonNodeId = "daily";
        private const int MinimalShowTimeSeconds = 1; // Don't show 00:00 countdown && not to confuse user with last second blinking

        private readonly AbstractButtonNode _button;
        private readonly ControlNode _iconStates;
        private readonly AbstractTextRendererNode _iconTxt;
        private bool _visible;

        /// <summary>
        /// The no-op default handler means CollectClicked() can be invoked even when nobody has
        /// subscribed.
        /// </summary>
        public event Action CollectClicked = () => {};

        public DailyBonusView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _button = rootNode.FindByIdAndVerify<AbstractButtonNode>(ButtonNodeId);
            _iconStates = _button.FindByIdAndVerify<ControlNode>("icon_states");
            _iconTxt = _iconStates.FindByIdAndVerify<AbstractTextRendererNode>("icon_txt");

            _button.Clicked += () =>
            {
                CollectClicked();
            };
        }

        public TimeSpan MoreIn
        {
            set
            {
                SetMoreIn(value);
            }
        }

        public Task ShowAsync()
        {
            _button.Disabled = false;

            _iconStates.ToState("collect");

            return ShowIconAsync();
        }

        public Task HideAsync()
        {
            _button.Disabled = true;

            return HideIconAsync();
        }

        public Task BonusWheelShowAsync()
        {
            _button.Disabled = false;

            _iconStates.ToState("wheel");

            return ShowIconAsync();
        }

        /// <summary>
        /// The cool-down icon keeps the button disabled, so no click is forwarded until SetMoreIn
        /// or another show method enables it again.
        /// </summary>
        public Task CoolDowningShowAsync()
        {
            _button.Disabled = true;

            _iconStates.ToState("wait");

            return ShowIconAsync();
        }

        private Task ShowIconAsync()
        {
            // Calling a show method while already visible only switches the icon state and returns
            // a completed task, so repeated calls do not replay the "show" transition.
            if (!_visible)
            {
                _visible = true;

                return _button.ToStateAsync("show");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Mirrors ShowIconAsync: "hide" plays only when the icon is currently marked visible.
        /// </summary>
        private Task HideIconAsync()
        {
            if (_visible)
            {
                _visible = false;

                return _button.ToStateAsync("hide");
            }

            return Task.CompletedTask;
        }

        private void SetMoreIn(TimeSpan timeSpan)
        {

            // Below one second, including negative spans, the icon switches to "collect" and the
            // button is enabled, but the text is not updated and _visible is untouched; e.g. 0.4 s
            // switches to collect, while 65 s only refreshes the countdown text.
            if (timeSpan.TotalSeconds < MinimalShowTimeSeconds)
            {
                _button.Disabled = false;
                _iconStates.ToState("collect");
                return;
            }

            _iconTxt.SetText(timeSpan.ToCountdown());
        }
    }
}
