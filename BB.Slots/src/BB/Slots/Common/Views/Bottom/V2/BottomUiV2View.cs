/*
 * Binds the V2 slot bottom bar's scene nodes to typed fields and hands them out through
 * properties. InitializeComponents looks up each node by id: first the bottom panel from the root,
 * then its children and grandchildren under parents it has already found, and only then the base
 * initialization. The private handlers drive each node's state machine with fixed event names,
 * either sending the event directly or returning the Task from the base's SendEventAsync.
 * AttachInfoPanel puts an info panel in the placeholder container, removing and disposing any
 * panel it replaces.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Slots.Common.Views.Bottom.V2
{
    [SceneResource( "builtin/slots/bottom_ui_v2", "bottom_ui.object" )]
    public class BottomUiV2View : SlotViewBase, IBottomUiV2View
    {
        public BottomUiV2View( ContainerNode root, IHierarchicContentManager contentManager ) : base( root, contentManager )
        {

        }

        #region View Initialization



        #region Components

        /// <summary>
        /// Every node field below is null until InitializeComponents assigns it, so the properties
        /// that return them give null before that point.
        /// </summary>
        private ControlNode _bottom_panel;
        private ControlNode _bet_info;
        private ButtonNode _btn_spin;
        private ButtonNode _btn_max_bet;
        private ButtonNode _btn_paytable;
        private ControlNode _payline;
        /// <summary>
        /// Parent of both bet buttons and the total-bet text, so it has to be found before any of
        /// them.
        /// </summary>
        private ContainerNode _bet_cont;
        private ControlNode _tooltip;
        private ContainerNode _info_panel_container_placeholder;
        private ContainerNode _spins_left_cont;
        private BitmapTextNode _tf_bet_info;
        private BitmapTextNode _tf_payline;
        private ButtonNode _btn_bet_increase;
        private ButtonNode _btn_bet_decrease;
        private BitmapTextNode _tf_total_bet;
        private BitmapTextNode _tf_coins;
        private BitmapTextNode _tf_spins_left;
        /// <summary>
        /// All five sound nodes share the id mc_sfxButtonSound and are told apart only by the
        /// button they are looked up under.
        /// </summary>
        private SoundNode _btn_spin_mc_sfxButtonSound;
        private SoundNode _btn_max_bet_mc_sfxButtonSound;
        private SoundNode _btn_paytable_mc_sfxButtonSound;
        private SoundNode _btn_bet_increase_mc_sfxButtonSound;
        private SoundNode _btn_bet_decrease_mc_sfxButtonSound;

        #endregion

        #region OnNodeFsmHandlers

        /// <summary>
        /// Each event comes in two forms: the plain method sends it to the node's state machine at
        /// once, and the _Async one returns the Task from the base's SendEventAsync for callers
        /// that want to await it.
        /// </summary>
        private void Bottom_panel_Regular() { _bottom_panel.StateMachine.SendEvent( "regular" ); }
        private Task Bottom_panel_Regular_Async() { return SendEventAsync( _bottom_panel, "regular" ); }
        private void Bottom_panel_Bonus() { _bottom_panel.StateMachine.SendEvent( "bonus" ); }
        private Task Bottom_panel_Bonus_Async() { return SendEventAsync( _bottom_panel, "bonus" ); }

        /// <summary>
        /// bet_info takes default, show and hide, while payline below takes only default and show.
        /// </summary>
        private void Bet_info_Default() { _bet_info.StateMachine.SendEvent( "default" ); }
        private Task Bet_info_Default_Async() { return SendEventAsync( _bet_info, "default" ); }
        private void Bet_info_Show() { _bet_info.StateMachine.SendEvent( "show" ); }
        private Task Bet_info_Show_Async() { return SendEventAsync( _bet_info, "show" ); }
        private void Bet_info_Hide() { _bet_info.StateMachine.SendEvent( "hide" ); }
        private Task Bet_info_Hide_Async() { return SendEventAsync( _bet_info, "hide" ); }

        /// <summary>
        /// The spin button takes three up and three dis variants, each a distinct event string: up,
        /// up2, up3 and dis, dis2, dis3.
        /// </summary>
        private void Btn_spin_Up() { _btn_spin.StateMachine.SendEvent( "up" ); }
        private Task Btn_spin_Up_Async() { return SendEventAsync( _btn_spin, "up" ); }
        private void Btn_spin_Up2() { _btn_spin.StateMachine.SendEvent( "up2" ); }
        private Task Btn_spin_Up2_Async() { return SendEventAsync( _btn_spin, "up2" ); }
        private void Btn_spin_Up3() { _btn_spin.StateMachine.SendEvent( "up3" ); }
        private Task Btn_spin_Up3_Async() { return SendEventAsync( _btn_spin, "up3" ); }
        private void Btn_spin_Dis() { _btn_spin.StateMachine.SendEvent( "dis" ); }
        private Task Btn_spin_Dis_Async() { return SendEventAsync( _btn_spin, "dis" ); }
        private void Btn_spin_Dis2() { _btn_spin.StateMachine.SendEvent( "dis2" ); }
        private Task Btn_spin_Dis2_Async() { return SendEventAsync( _btn_spin, "dis2" ); }
        private void Btn_spin_Dis3() { _btn_spin.StateMachine.SendEvent( "dis3" ); }
        private Task Btn_spin_Dis3_Async() { return SendEventAsync( _btn_spin, "dis3" ); }

        private void Btn_max_bet_Up() { _btn_max_bet.StateMachine.SendEvent( "up" ); }
        private Task Btn_max_bet_Up_Async() { return SendEventAsync( _btn_max_bet, "up" ); }
        private void Btn_max_bet_Dis() { _btn_max_bet.StateMachine.SendEvent( "dis" ); }
        private Task Btn_max_bet_Dis_Async() { return SendEventAsync( _btn_max_bet, "dis" ); }

        private void Btn_paytable_Up() { _btn_paytable.StateMachine.SendEvent( "up" ); }
        private Task Btn_paytable_Up_Async() { return SendEventAsync( _btn_paytable, "up" ); }
        private void Btn_paytable_Dis() { _btn_paytable.StateMachine.SendEvent( "dis" ); }
        private Task Btn_paytable_Dis_Async() { return SendEventAsync( _btn_paytable, "dis" ); }

        private void Payline_Default() { _payline.StateMachine.SendEvent( "default" ); }
        private Task Payline_Default_Async() { return SendEventAsync( _payline, "default" ); }
        private void Payline_Show() { _payline.StateMachine.SendEvent( "show" ); }
        private Task Payline_Show_Async() { return SendEventAsync( _payline, "show" ); }

        private void Btn_bet_increase_Up() { _btn_bet_increase.StateMachine.SendEvent( "up" ); }
        private Task Btn_bet_increase_Up_Async() { return SendEventAsync( _btn_bet_increase, "up" ); }
        private void Btn_bet_increase_Dis() { _btn_bet_increase.StateMachine.SendEvent( "dis" ); }
        private Task Btn_bet_increase_Dis_Async() { return SendEventAsync( _btn_bet_increase, "dis" ); }

        private void Btn_bet_decrease_Up() { _btn_bet_decrease.StateMachine.SendEvent( "up" ); }
        private Task Btn_bet_decrease_Up_Async() { return SendEventAsync( _btn_bet_decrease, "up" ); }
        private void Btn_bet_decrease_Dis() { _btn_bet_decrease.StateMachine.SendEvent( "dis" ); }
        private Task Btn_bet_decrease_Dis_Async() { return SendEventAsync( _btn_bet_decrease, "dis" ); }

        /// <summary>
        /// The tooltip uses the same hide and show event names as bet_info, but they go to its own
        /// state machine.
        /// </summary>
        private void Tooltip_Hide() { _tooltip.StateMachine.SendEvent( "hide" ); }
        private Task Tooltip_Hide_Async() { return SendEventAsync( _tooltip, "hide" ); }
        private void Tooltip_Show() { _tooltip.StateMachine.SendEvent( "show" ); }
        private Task Tooltip_Show_Async() { return SendEventAsync( _tooltip, "show" ); }

        #endregion

        protected override void InitializeComponents()
        {
            // Order matters here: each later lookup calls FindById on a field set earlier in this
            // method, so moving a line above its parent's lookup would call FindById on a null
            // field and throw.
            _bottom_panel = _rootNode.FindById<ControlNode>( "bottom_panel" );
            _bet_info = _bottom_panel.FindById<ControlNode>( "bet_info" );
            _btn_spin = _bottom_panel.FindById<ButtonNode>( "btn_spin" );
            _btn_max_bet = _bottom_panel.FindById<ButtonNode>( "btn_max_bet" );
            _btn_paytable = _bottom_panel.FindById<ButtonNode>( "btn_paytable" );
            _payline = _bottom_panel.FindById<ControlNode>( "payline" );
            _bet_cont = _bottom_panel.FindById<ContainerNode>( "bet_cont" );
            _tooltip = _bottom_panel.FindById<ControlNode>( "tooltip" );
            _info_panel_container_placeholder = _bottom_panel.FindById<ContainerNode>( "info_panel_container_placeholder" );
            _spins_left_cont = _bottom_panel.FindById<ContainerNode>( "spins_left_cont" );
            // At this level each text or button is looked up through its own parent node, for
            // example tf_total_bet through bet_cont, and not through bottom_panel.
            _tf_bet_info = _bet_info.FindById<BitmapTextNode>( "tf_bet_info" );
            _tf_payline = _payline.FindById<BitmapTextNode>( "tf_payline" );
            _btn_bet_increase = _bet_cont.FindById<ButtonNode>( "btn_bet_increase" );
            _btn_bet_decrease = _bet_cont.FindById<ButtonNode>( "btn_bet_decrease" );
            _tf_total_bet = _bet_cont.FindById<BitmapTextNode>( "tf_total_bet" );
            _tf_coins = _tooltip.FindById<BitmapTextNode>( "tf_coins" );
            _tf_spins_left = _spins_left_cont.FindById<BitmapTextNode>( "tf_spins_left" );
            _btn_spin_mc_sfxButtonSound = _btn_spin.FindById<SoundNode>( "mc_sfxButtonSound" );
            _btn_max_bet_mc_sfxButtonSound = _btn_max_bet.FindById<SoundNode>( "mc_sfxButtonSound" );
            _btn_paytable_mc_sfxButtonSound = _btn_paytable.FindById<SoundNode>( "mc_sfxButtonSound" );
            _btn_bet_increase_mc_sfxButtonSound = _btn_bet_increase.FindById<SoundNode>( "mc_sfxButtonSound" );
            _btn_bet_decrease_mc_sfxButtonSound = _btn_bet_decrease.FindById<SoundNode>( "mc_sfxButtonSound" );

            // The base initialization runs only after every field in this method has been
            // assigned.
            base.InitializeComponents();
        }

        #endregion

        #region API

        #region Bottom UI



        /// <summary>
        /// The properties return the node fields themselves, so callers work on the same nodes this
        /// view holds.
        /// </summary>
        public ControlNode BottomPanel => _bottom_panel;

        public ButtonNode SpinButton => _btn_spin;

        public BitmapTextNode TotalBetText => _tf_total_bet;

        public ButtonNode BetIncreaseButton => _btn_bet_increase;
        public ButtonNode BetDecreaseButton => _btn_bet_decrease;

        public ButtonNode MaxBetButton => _btn_max_bet;
        /// <summary>
        /// The tooltip and tf_coins nodes are exposed under max-bet names, though in the scene the
        /// tooltip is a child of bottom_panel and not of the max-bet button.
        /// </summary>
        public ControlNode MaxBetTooltip => _tooltip;
        public BitmapTextNode MaxBetAmountText => _tf_coins;

        public ButtonNode PaytableButton => _btn_paytable;

        /// <summary>
        /// Null until the first AttachInfoPanel call; only that method sets it.
        /// </summary>
        public IBottomUiV2InfoPanelView InfoPanel { get; private set; }

        public BitmapTextNode SpinsLeftText => _tf_spins_left;

        public ControlNode PaylineInfoBlock => _payline;

        public BitmapTextNode PaylineInfoText => _tf_payline;

        public ControlNode BetInfoBlock => _bet_info;

        public BitmapTextNode BetInfoText => _tf_bet_info;

        /// <summary>
        /// Replaces the current info panel. On the first call nothing is removed; on later calls
        /// the previous panel's Content is detached from its parent and the panel is disposed
        /// before the new one is added and stored.
        /// </summary>
        public void AttachInfoPanel(IBottomUiV2InfoPanelView panel)
        {
            if( InfoPanel != null )
            {
                InfoPanel.Content.RemoveFromParent();
                InfoPanel.Dispose();
            }

            _info_panel_container_placeholder.AddChild( panel );
            InfoPanel = panel;

            // Called for every attached panel, after it has been added to the placeholder and
            // stored in InfoPanel.
            AddOwnership( panel );
        }

        #endregion

        #endregion
    }
}
