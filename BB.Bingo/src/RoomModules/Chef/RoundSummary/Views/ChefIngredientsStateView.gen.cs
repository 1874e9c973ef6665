/*
 * Resolves this view's scene nodes by id and wraps the named events of their state machines in
 * small helpers. Each helper pair sends the same event, once directly through the node's
 * StateMachine and once through SendEventAsync, which returns a task to await.
 * InitializeComponents fills every field by searching inside parents it found earlier, and only
 * then calls the base. The other partial part reads these fields for sizes, buttons, the scroll
 * bar and the window animations.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.Chef.RoundSummary.Views;
using BB.Features.Chef.External.RoomModule.RoundSummary;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.UI.ModelView;
using BB;
using ContentSystem.Scenes;
using ContentSystem;
using Core;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Chef.RoundSummary.Views
{
    internal partial class ChefIngredientsStateView : RoundSummaryStateViewBase, IChefIngredientsStateView
    {
        /// <summary>
        /// Its show and hide events are what ShowIngredientsAsync and HideShareButtonAsync send.
        /// </summary>
        private ControlNode _ingredients_win;
        private ContainerNode _text_won;
        private ControlNode _collect_share;
        /// <summary>
        /// The other part moves this node between no_clip, clip_start and clip with ToState instead
        /// of the helpers below.
        /// </summary>
        private ControlNode _ingredients_node;
        private ContainerNode _scroll_bar_mc;
        private BitmapTextNode _item_won_text;
        private ButtonNode _collect_only_btn;
        private ButtonNode _collect_share_btn;
        /// <summary>
        /// Serves as the viewport. Its bounding rect sizes the scroll area and the unscrolled
        /// content, and the scroll area is added as its child.
        /// </summary>
        private ContainerNode _item_won_container;
        /// <summary>
        /// Read only for sizes: the big bounds give the row size without scrolling, and the small
        /// bounds' height times the row count gives the scrolling content height.
        /// </summary>
        private ContainerNode _layout_bounds_big;
        private ContainerNode _layout_bounds_small;
        /// <summary>
        /// Template nodes whose bounds multiplied by their scale give the tile size.
        /// </summary>
        private ContainerNode _item_bounds_big;
        private ContainerNode _item_bounds_small;
        private ControlNode _chef_sound;
        private NinePatchNode _scroll_bar_bg;
        private ContainerNode _scroll_bar_container;
        /// <summary>
        /// Becomes the scroll area's vertical bar only when scrolling, and its BlockEvents follows
        /// the scroller lock.
        /// </summary>
        private NinePatchScrollBarNode _scroll_bar;
        /// <summary>
        /// Both sound fields use the same id but are looked up inside different buttons.
        /// </summary>
        private SoundNode _collect_only_btn_mc_sfxButtonSound;
        private SoundNode _collect_share_btn_mc_sfxButtonSound;

        /// <summary>
        /// The synchronous form returns as soon as the event is sent, while the _Async form returns
        /// a task from SendEventAsync that callers can await.
        /// </summary>
        private void Ingredients_win_Default()
        {
            _ingredients_win.StateMachine.SendEvent("default");
        }

        private System.Threading.Tasks.Task Ingredients_win_Default_Async()
        {
            return SendEventAsync(_ingredients_win, "default");
        }

        private void Ingredients_win_Start()
        {
            _ingredients_win.StateMachine.SendEvent("start");
        }

        private System.Threading.Tasks.Task Ingredients_win_Start_Async()
        {
            return SendEventAsync(_ingredients_win, "start");
        }

        private void Ingredients_win_Show()
        {
            _ingredients_win.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Ingredients_win_Show_Async()
        {
            return SendEventAsync(_ingredients_win, "show");
        }

        private void Ingredients_win_Hide()
        {
            _ingredients_win.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Ingredients_win_Hide_Async()
        {
            return SendEventAsync(_ingredients_win, "hide");
        }

        private void Collect_share_Default()
        {
            _collect_share.StateMachine.SendEvent("default");
        }

        private System.Threading.Tasks.Task Collect_share_Default_Async()
        {
            return SendEventAsync(_collect_share, "default");
        }

        /// <summary>
        /// btns_show is the event ShowShareButtonsAsync awaits.
        /// </summary>
        private void Collect_share_BtnsShow()
        {
            _collect_share.StateMachine.SendEvent("btns_show");
        }

        private System.Threading.Tasks.Task Collect_share_BtnsShow_Async()
        {
            return SendEventAsync(_collect_share, "btns_show");
        }

        private void Collect_share_BtnsAnimShow()
        {
            _collect_share.StateMachine.SendEvent("btns_anim_show");
        }

        private System.Threading.Tasks.Task Collect_share_BtnsAnimShow_Async()
        {
            return SendEventAsync(_collect_share, "btns_anim_show");
        }

        private void Collect_share_BtnsAnimHide()
        {
            _collect_share.StateMachine.SendEvent("btns_anim_hide");
        }

        private System.Threading.Tasks.Task Collect_share_BtnsAnimHide_Async()
        {
            return SendEventAsync(_collect_share, "btns_anim_hide");
        }

        private void Collect_only_btn_Up()
        {
            _collect_only_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Collect_only_btn_Up_Async()
        {
            return SendEventAsync(_collect_only_btn, "up");
        }

        private void Collect_share_btn_Up()
        {
            _collect_share_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Collect_share_btn_Up_Async()
        {
            return SendEventAsync(_collect_share_btn, "up");
        }

        /// <summary>
        /// These event names match the states the other part enters with ToState on the same node.
        /// </summary>
        private void Ingredients_node_NoClip()
        {
            _ingredients_node.StateMachine.SendEvent("no_clip");
        }

        private System.Threading.Tasks.Task Ingredients_node_NoClip_Async()
        {
            return SendEventAsync(_ingredients_node, "no_clip");
        }

        private void Ingredients_node_ClipStart()
        {
            _ingredients_node.StateMachine.SendEvent("clip_start");
        }

        private System.Threading.Tasks.Task Ingredients_node_ClipStart_Async()
        {
            return SendEventAsync(_ingredients_node, "clip_start");
        }

        private void Ingredients_node_Clip()
        {
            _ingredients_node.StateMachine.SendEvent("clip");
        }

        private System.Threading.Tasks.Task Ingredients_node_Clip_Async()
        {
            return SendEventAsync(_ingredients_node, "clip");
        }

        /// <summary>
        /// Switches the chef_sound control node between its off and on states.
        /// </summary>
        private void Chef_sound_Off()
        {
            _chef_sound.StateMachine.SendEvent("off");
        }

        private System.Threading.Tasks.Task Chef_sound_Off_Async()
        {
            return SendEventAsync(_chef_sound, "off");
        }

        private void Chef_sound_On()
        {
            _chef_sound.StateMachine.SendEvent("on");
        }

        private System.Threading.Tasks.Task Chef_sound_On_Async()
        {
            return SendEventAsync(_chef_sound, "on");
        }

        /// <summary>
        /// Lookup order matters, because each FindById runs on a field set by an earlier line;
        /// moving a line above its parent's lookup would call FindById on a null field.
        /// </summary>
        protected override void InitializeComponents()
        {
            _ingredients_win = _rootNode.FindById<ControlNode>("ingredients_win");
            _text_won = _ingredients_win.FindById<ContainerNode>("text_won");
            _collect_share = _ingredients_win.FindById<ControlNode>("collect_share");
            _ingredients_node = _ingredients_win.FindById<ControlNode>("ingredients_node");
            _scroll_bar_mc = _ingredients_win.FindById<ContainerNode>("scroll_bar_mc");
            _item_won_text = _text_won.FindById<BitmapTextNode>("item_won_text");
            _collect_only_btn = _collect_share.FindById<ButtonNode>("collect_only_btn");
            _collect_share_btn = _collect_share.FindById<ButtonNode>("collect_share_btn");
            _item_won_container = _ingredients_node.FindById<ContainerNode>("item_won_container");
            _layout_bounds_big = _ingredients_node.FindById<ContainerNode>("layout_bounds_big");
            _layout_bounds_small = _ingredients_node.FindById<ContainerNode>("layout_bounds_small");
            _item_bounds_big = _ingredients_node.FindById<ContainerNode>("item_bounds_big");
            _item_bounds_small = _ingredients_node.FindById<ContainerNode>("item_bounds_small");
            _chef_sound = _ingredients_node.FindById<ControlNode>("chef_sound");
            _scroll_bar_bg = _scroll_bar_mc.FindById<NinePatchNode>("scroll_bar_bg");
            _scroll_bar_container = _scroll_bar_mc.FindById<ContainerNode>("scroll_bar_container");
            _scroll_bar = _scroll_bar_container.FindById<NinePatchScrollBarNode>("scroll_bar");
            // The same id resolves to different nodes because each search is scoped to its own
            // button.
            _collect_only_btn_mc_sfxButtonSound = _collect_only_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _collect_share_btn_mc_sfxButtonSound = _collect_share_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // Called last, so the base runs only after every field here has been assigned.
            base.InitializeComponents();
        }
    }
}
