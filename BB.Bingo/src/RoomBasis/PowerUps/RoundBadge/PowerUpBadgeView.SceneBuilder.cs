/*
 * Binds the power-up badge's scene nodes to fields and gives each node's state machine helpers for
 * its events. One helper sends an event at once through StateMachine.SendEvent; its _Async partner
 * awaits SendEventAsync with the same node and name. InitializeComponents finds the fields as a
 * tree, running from the button container and finger hint down to the progress bars and icon
 * containers. The public state methods of PowerUpBadgeView call these helpers. Each event goes to
 * one node's state machine, so the button color, power-up animation, progress, icon, text and
 * finger are switched separately.
 */
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;


// ReSharper disable once CheckNamespace
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge
{
    internal partial class PowerUpBadgeView
    {
        /// <summary>
        /// Top node whose state machine takes normal_power_up_btn and bw_power_up_btn, used by
        /// ToNormalColor and ToDesaturatedColor.
        /// </summary>
        private ControlNode _power_up_btn_container;
        /// <summary>
        /// Finger hint node found directly under the root, beside the button container rather than
        /// inside it.
        /// </summary>
        private ControlNode _pu_finger;
        /// <summary>
        /// Clickable button inside the container. Its Clicked event is forwarded as PowerUpClicked,
        /// and EnableButton and DisableButton toggle its Disabled flag.
        /// </summary>
        private ButtonNode _power_up_btn;
        /// <summary>
        /// Outer state node of the button content, switched between default and blink.
        /// </summary>
        private ControlNode _power_up_states;
        /// <summary>
        /// Inner node that selects the default or super-charged animation. It is the parent of the
        /// progress, icon and text nodes.
        /// </summary>
        private ControlNode _power_up;
        /// <summary>
        /// Takes the charging and cooling events; both progress bars sit under it.
        /// </summary>
        private ControlNode _progress_states;
        /// <summary>
        /// Takes power_up, buy_coins, buy_power_ups and ph, and holds the buy and placeholder icon
        /// containers.
        /// </summary>
        private ControlNode _icon_states;
        private ControlNode _text;
        /// <summary>
        /// Progress bars whose numeric ranges are set by ChargingProgressSetValues and
        /// CoolingDownProgressSetValues.
        /// </summary>
        private ProgressBarNode _progress_charging;
        private ProgressBarNode _progress_cooling;
        private ContainerNode _buy_coins;
        private ContainerNode _buy_power_up;
        /// <summary>
        /// Placeholder that SetPowerUpIcon empties and refills before it sends ph to icon_states.
        /// </summary>
        private ContainerNode _icon_ph;
        
        /// <summary>
        /// Sends normal_power_up_btn at once; ToNormalColor calls it.
        /// </summary>
        private void Power_up_btn_container_NormalPowerUpBtn()
        {
                _power_up_btn_container.StateMachine.SendEvent("normal_power_up_btn");
        }
        
        /// <summary>
        /// Asynchronous send an 'NormalPowerUpBtn' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_btn_container_NormalPowerUpBtn_Async()
        {
                await SendEventAsync(_power_up_btn_container, "normal_power_up_btn");
        }
        /// <summary>
        /// Sends bw_power_up_btn at once; ToDesaturatedColor calls it.
        /// </summary>
        private void Power_up_btn_container_BwPowerUpBtn()
        {
                _power_up_btn_container.StateMachine.SendEvent("bw_power_up_btn");
        }
        
        /// <summary>
        /// Asynchronous send an 'BwPowerUpBtn' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_btn_container_BwPowerUpBtn_Async()
        {
                await SendEventAsync(_power_up_btn_container, "bw_power_up_btn");
        }
        /// <summary>
        /// Sends up to the button's own state machine, which is separate from the container's color
        /// events.
        /// </summary>
        private void Power_up_btn_Up()
        {
                _power_up_btn.StateMachine.SendEvent("up");
        }
        
        /// <summary>
        /// Asynchronous send an 'Up' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_btn_Up_Async()
        {
                await SendEventAsync(_power_up_btn, "up");
        }
        /// <summary>
        /// Sends default to power_up_states. ToCoolingDownState, ToDefaultChargedState and
        /// ToWaitForPowerUpAppliedState call it.
        /// </summary>
        private void Power_up_states_Default()
        {
                _power_up_states.StateMachine.SendEvent("default");
        }
        
        /// <summary>
        /// Asynchronous send an 'Default' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_states_Default_Async()
        {
                await SendEventAsync(_power_up_states, "default");
        }
        /// <summary>
        /// Sends blink to the same node that the default event above targets; ToReadyState calls
        /// it.
        /// </summary>
        private void Power_up_states_Blink()
        {
                _power_up_states.StateMachine.SendEvent("blink");
        }
        
        /// <summary>
        /// Asynchronous send an 'Blink' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_states_Blink_Async()
        {
                await SendEventAsync(_power_up_states, "blink");
        }
        /// <summary>
        /// Sends default_anim to the inner power_up node. ToDefaultChargedState calls it after
        /// power_up_states has been set to default.
        /// </summary>
        private void Power_up_DefaultAnim()
        {
                _power_up.StateMachine.SendEvent("default_anim");
        }
        
        /// <summary>
        /// Asynchronous send an 'DefaultAnim' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_DefaultAnim_Async()
        {
                await SendEventAsync(_power_up, "default_anim");
        }
        /// <summary>
        /// Sends super_charged_anim to the inner power_up node; ToSuperChargedState calls it
        /// without touching the outer states node.
        /// </summary>
        private void Power_up_SuperChargedAnim()
        {
                _power_up.StateMachine.SendEvent("super_charged_anim");
        }
        
        /// <summary>
        /// Asynchronous send an 'SuperChargedAnim' event.
        /// </summary>
        private async System.Threading.Tasks.Task Power_up_SuperChargedAnim_Async()
        {
                await SendEventAsync(_power_up, "super_charged_anim");
        }
        /// <summary>
        /// Sends charging to progress_states; both ToIdleState and ToChargingState call it.
        /// </summary>
        private void Progress_states_Charging()
        {
                _progress_states.StateMachine.SendEvent("charging");
        }
        
        /// <summary>
        /// Asynchronous send an 'Charging' event.
        /// </summary>
        private async System.Threading.Tasks.Task Progress_states_Charging_Async()
        {
                await SendEventAsync(_progress_states, "charging");
        }
        /// <summary>
        /// Sends cooling to progress_states; ToCoolingDownState calls it before it resets
        /// power_up_states.
        /// </summary>
        private void Progress_states_Cooling()
        {
                _progress_states.StateMachine.SendEvent("cooling");
        }
        
        /// <summary>
        /// Asynchronous send an 'Cooling' event.
        /// </summary>
        private async System.Threading.Tasks.Task Progress_states_Cooling_Async()
        {
                await SendEventAsync(_progress_states, "cooling");
        }
        /// <summary>
        /// Sends power_up to icon_states; SetPowerUpDefaultIcon calls it.
        /// </summary>
        private void Icon_states_PowerUp()
        {
                _icon_states.StateMachine.SendEvent("power_up");
        }
        
        /// <summary>
        /// Asynchronous send an 'PowerUp' event.
        /// </summary>
        private async System.Threading.Tasks.Task Icon_states_PowerUp_Async()
        {
                await SendEventAsync(_icon_states, "power_up");
        }
        /// <summary>
        /// Sends buy_coins to icon_states; SetBuyCoinsIcon calls it.
        /// </summary>
        private void Icon_states_BuyCoins()
        {
                _icon_states.StateMachine.SendEvent("buy_coins");
        }
        
        /// <summary>
        /// Asynchronous send an 'BuyCoins' event.
        /// </summary>
        private async System.Threading.Tasks.Task Icon_states_BuyCoins_Async()
        {
                await SendEventAsync(_icon_states, "buy_coins");
        }
        /// <summary>
        /// Sends buy_power_ups to icon_states, the state linked to the buy_power_up container.
        /// </summary>
        private void Icon_states_BuyPowerUps()
        {
                _icon_states.StateMachine.SendEvent("buy_power_ups");
        }
        
        /// <summary>
        /// Asynchronous send an 'BuyPowerUps' event.
        /// </summary>
        private async System.Threading.Tasks.Task Icon_states_BuyPowerUps_Async()
        {
                await SendEventAsync(_icon_states, "buy_power_ups");
        }
        /// <summary>
        /// Sends ph to icon_states. SetPowerUpIcon calls it only after the placeholder holds the
        /// new icon.
        /// </summary>
        private void Icon_states_Ph()
        {
                _icon_states.StateMachine.SendEvent("ph");
        }
        
        /// <summary>
        /// Asynchronous send an 'Ph' event.
        /// </summary>
        private async System.Threading.Tasks.Task Icon_states_Ph_Async()
        {
                await SendEventAsync(_icon_states, "ph");
        }
        /// <summary>
        /// Sends charging to the text node. It shares its name with the progress_states event, but
        /// the two state machines are separate.
        /// </summary>
        private void Text_Charging()
        {
                _text.StateMachine.SendEvent("charging");
        }
        
        /// <summary>
        /// Asynchronous send an 'Charging' event.
        /// </summary>
        private async System.Threading.Tasks.Task Text_Charging_Async()
        {
                await SendEventAsync(_text, "charging");
        }
        /// <summary>
        /// Sends cooling_down to the text node; ToCoolingDownTextState calls it.
        /// </summary>
        private void Text_CoolingDown()
        {
                _text.StateMachine.SendEvent("cooling_down");
        }
        
        /// <summary>
        /// Asynchronous send an 'CoolingDown' event.
        /// </summary>
        private async System.Threading.Tasks.Task Text_CoolingDown_Async()
        {
                await SendEventAsync(_text, "cooling_down");
        }
        /// <summary>
        /// Sends click_to_buy to the text node; ToClickToBuyTextState calls it.
        /// </summary>
        private void Text_ClickToBuy()
        {
                _text.StateMachine.SendEvent("click_to_buy");
        }
        
        /// <summary>
        /// Asynchronous send an 'ClickToBuy' event.
        /// </summary>
        private async System.Threading.Tasks.Task Text_ClickToBuy_Async()
        {
                await SendEventAsync(_text, "click_to_buy");
        }
        /// <summary>
        /// Sends power_up to the text node; ToPowerUpTextState calls it.
        /// </summary>
        private void Text_PowerUp()
        {
                _text.StateMachine.SendEvent("power_up");
        }
        
        /// <summary>
        /// Asynchronous send an 'PowerUp' event.
        /// </summary>
        private async System.Threading.Tasks.Task Text_PowerUp_Async()
        {
                await SendEventAsync(_text, "power_up");
        }
        /// <summary>
        /// Sends ready to the text node; ToReadyTextState calls it.
        /// </summary>
        private void Text_Ready()
        {
                _text.StateMachine.SendEvent("ready");
        }
        
        /// <summary>
        /// Asynchronous send an 'Ready' event.
        /// </summary>
        private async System.Threading.Tasks.Task Text_Ready_Async()
        {
                await SendEventAsync(_text, "ready");
        }
        /// <summary>
        /// Sends no_power_ups to the text node; ToNoPowerUpsTextState calls it.
        /// </summary>
        private void Text_NoPowerUps()
        {
                _text.StateMachine.SendEvent("no_power_ups");
        }
        
        /// <summary>
        /// Asynchronous send an 'NoPowerUps' event.
        /// </summary>
        private async System.Threading.Tasks.Task Text_NoPowerUps_Async()
        {
                await SendEventAsync(_text, "no_power_ups");
        }
        /// <summary>
        /// Sends default to the finger node; HideReadyIndicator calls it and does not wait.
        /// </summary>
        private void Pu_finger_Default()
        {
                _pu_finger.StateMachine.SendEvent("default");
        }
        
        /// <summary>
        /// Asynchronous send an 'Default' event.
        /// </summary>
        private async System.Threading.Tasks.Task Pu_finger_Default_Async()
        {
                await SendEventAsync(_pu_finger, "default");
        }
        /// <summary>
        /// Sends show to the finger node at once. ShowReadyIndicatorAsync uses the awaitable
        /// version below instead.
        /// </summary>
        private void Pu_finger_Show()
        {
                _pu_finger.StateMachine.SendEvent("show");
        }
        
        /// <summary>
        /// Asynchronous send an 'Show' event.
        /// </summary>
        private async System.Threading.Tasks.Task Pu_finger_Show_Async()
        {
                // ShowReadyIndicatorAsync returns this task, so callers can await the finger's
                // show event.
                await SendEventAsync(_pu_finger, "show");
        }
        /// <summary>
        /// Sends static to the finger node.
        /// </summary>
        private void Pu_finger_Static()
        {
                _pu_finger.StateMachine.SendEvent("static");
        }
        
        /// <summary>
        /// Asynchronous send an 'Static' event.
        /// </summary>
        private async System.Threading.Tasks.Task Pu_finger_Static_Async()
        {
                await SendEventAsync(_pu_finger, "static");
        }
        
        /// <summary>
        /// Every lookup searches under a node bound just before it, so the assignment order must
        /// follow the tree. The container comes first, then the button, power_up_states and
        /// power_up, then power_up's three children, then their own children.
        /// base.InitializeComponents runs last, after every field is bound.
        /// </summary>
        protected override void InitializeComponents()
        {
            _power_up_btn_container = _rootNode.FindById<ControlNode>("power_up_btn_container");
            _pu_finger = _rootNode.FindById<ControlNode>("pu_finger");
            _power_up_btn = _power_up_btn_container.FindById<ButtonNode>("power_up_btn");
            _power_up_states = _power_up_btn.FindById<ControlNode>("power_up_states");
            _power_up = _power_up_states.FindById<ControlNode>("power_up");
            _progress_states = _power_up.FindById<ControlNode>("progress_states");
            _icon_states = _power_up.FindById<ControlNode>("icon_states");
            _text = _power_up.FindById<ControlNode>("text");
            _progress_charging = _progress_states.FindById<ProgressBarNode>("progress_charging");
            _progress_cooling = _progress_states.FindById<ProgressBarNode>("progress_cooling");
            _buy_coins = _icon_states.FindById<ContainerNode>("buy_coins");
            _buy_power_up = _icon_states.FindById<ContainerNode>("buy_power_up");
            _icon_ph = _icon_states.FindById<ContainerNode>("icon_ph");
            base.InitializeComponents();
        }
    }
}
