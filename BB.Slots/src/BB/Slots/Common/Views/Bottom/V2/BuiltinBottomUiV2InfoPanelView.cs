/*
 * Binds the nodes of the built-in bottom UI info panel scene by id and exposes them to callers.
 * The panel's control and the win meter container are handed out directly. The description text is
 * set through SetDescription, and the win meter eligibility state through SetBigWinEligibility.
 * Each state event on the info panel and on the eligibility node exists in two forms: a
 * synchronous one that sends the event directly, and an awaitable one that returns
 * SendEventAsync's task. SetRewardVisibility does nothing, because this scene has no reward icon.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Slots.Common.Views.Bottom.V2
{
    /// <summary>
    /// Loads "default_info_panel#.object" from the builtin bottom_ui_v2 resource.
    /// </summary>
    [SceneResource( "builtin/slots/bottom_ui_v2", "default_info_panel#.object" )]
    public class BuiltinBottomUiV2InfoPanelView : SlotViewBase, IBuiltinBottomUiV2InfoPanelView
    {
        public BuiltinBottomUiV2InfoPanelView( ContainerNode root, IHierarchicContentManager contentManager ) : base( root, contentManager )
        {
        }

        #region View Initialization



        #region Components

        /// <summary>
        /// The outer container, used only to reach the info panel.
        /// </summary>
        private ControlNode _info_panel_container;
        private ControlNode _info_panel;
        /// <summary>
        /// Holds the progress bar and the total win text; it is exposed as WinMeter.
        /// </summary>
        private ContainerNode _total_win_meter;
        /// <summary>
        /// Receives the eligible and noteligible events.
        /// </summary>
        private ControlNode _total_win_meter_eligibility;
        private MultilineBitmapTextNode _tf_info;
        /// <summary>
        /// Parent of the progress container, which in turn holds the nine-patch fill.
        /// </summary>
        private ProgressBarNode _progress_bar;
        private BitmapTextNode _tf_total_win_meter;
        private ContainerNode _progress;
        private NinePatchNode _progress_progress;

        #endregion

        #region OnNodeFsmHandlers

        /// <summary>
        /// Info panel state events; each string must match a transition in the scene's info_panel
        /// state machine.
        /// </summary>
        private void Info_panel_Default() { _info_panel.StateMachine.SendEvent( "default" ); }
        /// <summary>
        /// The awaitable forms return SendEventAsync's task instead of sending and moving on, so
        /// callers can wait for the state change.
        /// </summary>
        private Task Info_panel_Default_Async() { return SendEventAsync( _info_panel, "default" ); }
        /// <summary>
        /// Show and hide events come in pairs for each panel mode: spin start, total win meter,
        /// total win, normal play and monster play.
        /// </summary>
        private void Info_panel_SpinStartShow() { _info_panel.StateMachine.SendEvent( "spin_start_show" ); }
        private Task Info_panel_SpinStartShow_Async() { return SendEventAsync( _info_panel, "spin_start_show" ); }
        private void Info_panel_SpinStartHide() { _info_panel.StateMachine.SendEvent( "spin_start_hide" ); }
        private Task Info_panel_SpinStartHide_Async() { return SendEventAsync( _info_panel, "spin_start_hide" ); }
        private void Info_panel_TotalWinMeterShow() { _info_panel.StateMachine.SendEvent( "total_win_meter_show" ); }
        private Task Info_panel_TotalWinMeterShow_Async() { return SendEventAsync( _info_panel, "total_win_meter_show" ); }
        private void Info_panel_TotalWinMeterHide() { _info_panel.StateMachine.SendEvent( "total_win_meter_hide" ); }
        private Task Info_panel_TotalWinMeterHide_Async() { return SendEventAsync( _info_panel, "total_win_meter_hide" ); }
        private void Info_panel_TotalWinShow() { _info_panel.StateMachine.SendEvent( "total_win_show" ); }
        private Task Info_panel_TotalWinShow_Async() { return SendEventAsync( _info_panel, "total_win_show" ); }
        private void Info_panel_TotalWinHide() { _info_panel.StateMachine.SendEvent( "total_win_hide" ); }
        private Task Info_panel_TotalWinHide_Async() { return SendEventAsync( _info_panel, "total_win_hide" ); }
        private void Info_panel_NormalPlayShow() { _info_panel.StateMachine.SendEvent( "normal_play_show" ); }
        private Task Info_panel_NormalPlayShow_Async() { return SendEventAsync( _info_panel, "normal_play_show" ); }
        private void Info_panel_NormalPlayHide() { _info_panel.StateMachine.SendEvent( "normal_play_hide" ); }
        private Task Info_panel_NormalPlayHide_Async() { return SendEventAsync( _info_panel, "normal_play_hide" ); }
        private void Info_panel_MonsterPlayShow() { _info_panel.StateMachine.SendEvent( "monster_play_show" ); }
        private Task Info_panel_MonsterPlayShow_Async() { return SendEventAsync( _info_panel, "monster_play_show" ); }
        private void Info_panel_MonsterPlayHide() { _info_panel.StateMachine.SendEvent( "monster_play_hide" ); }
        private Task Info_panel_MonsterPlayHide_Async() { return SendEventAsync( _info_panel, "monster_play_hide" ); }

        /// <summary>
        /// Sent by SetBigWinEligibility.
        /// </summary>
        private void Total_win_meter_eligibility_Eligible() { _total_win_meter_eligibility.StateMachine.SendEvent( "eligible" ); }
        /// <summary>
        /// Awaitable form of the eligible event.
        /// </summary>
        private Task Total_win_meter_eligibility_Eligible_Async() { return SendEventAsync( _total_win_meter_eligibility, "eligible" ); }
        /// <summary>
        /// The event string is "noteligible", with no underscore, unlike the multi-word info panel
        /// events.
        /// </summary>
        private void Total_win_meter_eligibility_Noteligible() { _total_win_meter_eligibility.StateMachine.SendEvent( "noteligible" ); }
        private Task Total_win_meter_eligibility_Noteligible_Async() { return SendEventAsync( _total_win_meter_eligibility, "noteligible" ); }

        #endregion

        /// <summary>
        /// Lookups go parent first, so a child lookup never runs against an unassigned parent
        /// field.
        /// </summary>
        protected override void InitializeComponents()
        {
            _info_panel_container = _rootNode.FindById<ControlNode>( "info_panel_container" );
            // The remaining panel nodes are searched inside _info_panel, so this lookup must come
            // before them.
            _info_panel = _info_panel_container.FindById<ControlNode>( "info_panel" );
            _total_win_meter = _info_panel.FindById<ContainerNode>( "total_win_meter" );
            _total_win_meter_eligibility = _info_panel.FindById<ControlNode>( "total_win_meter_eligibility" );
            _tf_info = _info_panel.FindById<MultilineBitmapTextNode>( "tf_info" );
            // The bar and the win text sit inside the win meter, so _total_win_meter must already
            // be assigned.
            _progress_bar = _total_win_meter.FindById<ProgressBarNode>( "progress_bar" );
            _tf_total_win_meter = _total_win_meter.FindById<BitmapTextNode>( "tf_total_win_meter" );
            _progress = _progress_bar.FindById<ContainerNode>( "progress" );
            // The nine-patch fill shares the id "progress" with its container and is found by
            // searching inside that container.
            _progress_progress = _progress.FindById<NinePatchNode>( "progress" );

            // The base initialization runs after this view's own lookups.
            base.InitializeComponents();
        }

        #endregion

        #region API

        /// <summary>
        /// Callers drive the info panel state through this holder directly.
        /// </summary>
        public IControlComponentHolder PanelControl => _info_panel;
        /// <summary>
        /// Exposes the meter container itself; its progress bar and text nodes are bound here but
        /// not exposed.
        /// </summary>
        public ContainerNode WinMeter => _total_win_meter;

        public void SetDescription( string text )
        {
            // Replaces the whole info text with the given string.
            _tf_info.ChangeText( text );
        }

        /// <summary>
        /// True sends "eligible", false sends "noteligible"; there is no third state.
        /// </summary>
        public void SetBigWinEligibility( bool isEligible )
        {
            if( isEligible )
                Total_win_meter_eligibility_Eligible();
            else
                Total_win_meter_eligibility_Noteligible();
        }

        /// <summary>
        /// Kept only to satisfy the interface; calls do nothing here.
        /// </summary>
        public void SetRewardVisibility( bool isVisible )
        {
            //There is no icon in builtin view
        }
        #endregion
    }
}
