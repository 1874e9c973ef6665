/*
 * Finds the named child nodes of this gift row's scene tree and wraps the state-machine events
 * those nodes accept in small helpers. InitializeComponents starts at _rootNode and walks down,
 * resolving every node by id within its parent, so a parent field must be assigned before any
 * lookup beneath it. Each state has a pair of helpers: the plain one sends the event directly, and
 * the _Async one passes the same node and event to SendEventAsync and returns its task. The main
 * InboxGiftItemView file calls these helpers to switch colours, button layouts and the collection
 * slot, so InitializeComponents must run before any of them.
 */
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.NumberInput;
using Monosyne.Scene.Transitions;
using Monosyne.Tools;
using Monosyne.Tools.Ex;
using Monosyne.Renderers;
using BB.Assets;
using BB.Assets.Download;
using BB.Features;
using BB.Features.GiftCenter.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.OneReward;
using BB.Features.Assets.Common;
using BB.Features.Resources.Remote;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Utils;
using PackageAttributes;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;


namespace BB.Features.GiftCenter.Views
{
	public partial class InboxGiftItemView 
	{
		private ControlNode _mc_content;
		private ControlNode _static_content;
		private ButtonNode _button_Accept;
		private ControlNode _timeCounter_expiration;
		private ControlNode _collection_item;
		private ControlNode _styledUi_giftImage;
		private ControlNode _imageLoader_giftImage;
		private ControlNode _imageLoader_senderImage;
		private ControlNode _text_states;
		private ControlNode _btn_states;
		private TtfTextNode _tf_time;
		private TtfTextNode _tf_manual_time;
		private ContainerNode _dynamicText_collectionBack;
		private ContainerNode _imageLoader_collectionItem;
		private RenderStatesNode _dynamicText_giftMessage;
		private ControlNode _styledUi_giftImage_mc_placeholder;
		private ControlNode _imageLoader_giftImage_mc_placeholder;
		private ControlNode _imageLoader_senderImage_mc_placeholder;
		private ControlNode _styledUi_giftImage_mc_resize;
		private ControlNode _imageLoader_giftImage_mc_resize;
		private BitmapTextNode _tf_cta;
		private ControlNode _other_txt_states;
		private BitmapTextNode _amount_txt;
		private BitmapTextNode _new_amount_txt;
		private BitmapTextNode _claim_txt;
		private ContainerNode _trs_icon_ph;
		private BitmapTextNode _tf_value;
		private BitmapTextNode _chef_point_txt;
		private SpriteNode _dynamicText_collectionBack_static_content;
		private ContainerNode _mc_placeholder;
		private ContainerNode _mc_resize;
		private MultilineTtfTextNode _tf_text;
		private BitmapTextNode _plus_txt;

		/// <summary>
		/// Each lookup is scoped to its parent node, so an id that appears in several branches,
		/// such as "mc_placeholder" or "mc_resize", resolves to a separate node and gets its own
		/// field. base.InitializeComponents is called only after every field has been assigned.
		/// </summary>
		protected override void InitializeComponents()
		{
			_mc_content = _rootNode.FindById<ControlNode>("mc_content");
			_static_content = _mc_content.FindById<ControlNode>("static_content");
			_button_Accept = _mc_content.FindById<ButtonNode>("button_Accept");
			_timeCounter_expiration = _mc_content.FindById<ControlNode>("timeCounter_expiration");
			_collection_item = _mc_content.FindById<ControlNode>("collection_item");
			_styledUi_giftImage = _mc_content.FindById<ControlNode>("styledUi_giftImage");
			_imageLoader_giftImage = _mc_content.FindById<ControlNode>("imageLoader_giftImage");
			_imageLoader_senderImage = _mc_content.FindById<ControlNode>("imageLoader_senderImage");
			_text_states = _mc_content.FindById<ControlNode>("text_states");
			// btn_states lives under the accept button, not under mc_content, so this lookup must
			// come after _button_Accept is set.
			_btn_states = _button_Accept.FindById<ControlNode>("btn_states");

			// The two time texts sit under the expiration counter; SetupManualCountdown hides
			// tf_time and writes only to tf_manual_time.
			_tf_time = _timeCounter_expiration.FindById<TtfTextNode>("tf_time");
			_tf_manual_time = _timeCounter_expiration.FindById<TtfTextNode>("tf_manual_time");
			
			_dynamicText_collectionBack = _collection_item.FindById<ContainerNode>("dynamicText_collectionBack");
			_imageLoader_collectionItem = _collection_item.FindById<ContainerNode>("imageLoader_collectionItem");
			
			_dynamicText_giftMessage = _text_states.FindById<RenderStatesNode>("dynamicText_giftMessage");
			
			_styledUi_giftImage_mc_placeholder = _styledUi_giftImage.FindById<ControlNode>("mc_placeholder");
			_imageLoader_giftImage_mc_placeholder = _imageLoader_giftImage.FindById<ControlNode>("mc_placeholder");
			_imageLoader_senderImage_mc_placeholder = _imageLoader_senderImage.FindById<ControlNode>("mc_placeholder");
			_styledUi_giftImage_mc_resize = _styledUi_giftImage.FindById<ControlNode>("mc_resize");
			_imageLoader_giftImage_mc_resize = _imageLoader_giftImage.FindById<ControlNode>("mc_resize");

			// Everything from here to chef_point_txt hangs off btn_states, which holds the claim
			// button's alternative layouts.
			_tf_cta = _btn_states.FindById<BitmapTextNode>("tf_cta");
			_other_txt_states = _btn_states.FindById<ControlNode>("other_txt_states");
			_amount_txt = _btn_states.FindById<BitmapTextNode>("amount_txt");
			_new_amount_txt = _btn_states.FindById<BitmapTextNode>("new_amount_txt");
			_claim_txt = _btn_states.FindById<BitmapTextNode>("claim_txt");
			_trs_icon_ph = _btn_states.FindById<ContainerNode>("trs_icon_ph");
			_tf_value = _btn_states.FindById<BitmapTextNode>("tf_value");
			_chef_point_txt = _btn_states.FindById<BitmapTextNode>("chef_point_txt");
			
			// This uses the same "static_content" id as _static_content, but it is searched under
			// the collection back node and typed as SpriteNode, so it is a different node.
			_dynamicText_collectionBack_static_content = _dynamicText_collectionBack.FindById<SpriteNode>("static_content");
			
			// This placeholder belongs to the collection item loader; SetView adds gift content
			// here and GiftItemSize measures it.
			_mc_placeholder = _imageLoader_collectionItem.FindById<ContainerNode>("mc_placeholder");
			_mc_resize = _imageLoader_collectionItem.FindById<ContainerNode>("mc_resize");

			_tf_text = _dynamicText_giftMessage.FindById<MultilineTtfTextNode>("tf_text");
			
			// plus_txt is nested two levels under btn_states, so it depends on _other_txt_states
			// found above.
			_plus_txt = _other_txt_states.FindById<BitmapTextNode>("plus_txt");
			base.InitializeComponents();
		}

		/// <summary>
		/// Static content accepts "gold" and "blue"; SetGoldAppearance and SetBlueAppearance pair
		/// these with the matching Text_states helpers so the background and the text change
		/// together.
		/// </summary>
		private void Static_content_Gold() {
			_static_content.StateMachine.SendEvent("gold");
		}

		private Task Static_content_Gold_Async() => SendEventAsync(_static_content, "gold");

		private void Static_content_Blue() {
			_static_content.StateMachine.SendEvent("blue");
		}

		private Task Static_content_Blue_Async() => SendEventAsync(_static_content, "blue");

		/// <summary>
		/// The accept button accepts "up" and "dis".
		/// </summary>
		private void Button_Accept_Up() {
			_button_Accept.StateMachine.SendEvent("up");
		}

		private Task Button_Accept_Up_Async() => SendEventAsync(_button_Accept, "up");

		private void Button_Accept_Dis() {
			_button_Accept.StateMachine.SendEvent("dis");
		}

		private Task Button_Accept_Dis_Async() => SendEventAsync(_button_Accept, "dis");

		/// <summary>
		/// btn_states accepts five events. SetClaimCreditsView sends "mult",
		/// PlayMultiplierAnimation sends "mult_switch_start", and SetClaimChefPointsView sends
		/// "chef_points".
		/// </summary>
		private void Btn_states_Default() {
			_btn_states.StateMachine.SendEvent("default");
		}

		private Task Btn_states_Default_Async() => SendEventAsync(_btn_states, "default");

		private void Btn_states_Mult() {
			_btn_states.StateMachine.SendEvent("mult");
		}

		private Task Btn_states_Mult_Async() => SendEventAsync(_btn_states, "mult");

		private void Btn_states_MultSwitchStart() {
			_btn_states.StateMachine.SendEvent("mult_switch_start");
		}

		private Task Btn_states_MultSwitchStart_Async() => SendEventAsync(_btn_states, "mult_switch_start");

		private void Btn_states_MultSwitchFinish() {
			_btn_states.StateMachine.SendEvent("mult_switch_finish");
		}

		private Task Btn_states_MultSwitchFinish_Async() => SendEventAsync(_btn_states, "mult_switch_finish");

		private void Btn_states_ChefPoints() {
			_btn_states.StateMachine.SendEvent("chef_points");
		}

		private Task Btn_states_ChefPoints_Async() => SendEventAsync(_btn_states, "chef_points");

		/// <summary>
		/// Shows or hides the extra-rewards text; SetClaimCreditsView chooses between the two from
		/// HasOtherRewards.
		/// </summary>
		private void Other_txt_states_Hide() {
			_other_txt_states.StateMachine.SendEvent("hide");
		}

		private Task Other_txt_states_Hide_Async() => SendEventAsync(_other_txt_states, "hide");

		private void Other_txt_states_Show() {
			_other_txt_states.StateMachine.SendEvent("show");
		}

		private Task Other_txt_states_Show_Async() => SendEventAsync(_other_txt_states, "show");

		/// <summary>
		/// The collection slot switches between a card look and a puzzle look;
		/// ItemPlaceholderToPuzzleState sends "puzzle".
		/// </summary>
		private void Collection_item_Card() {
			_collection_item.StateMachine.SendEvent("card");
		}

		private Task Collection_item_Card_Async() => SendEventAsync(_collection_item, "card");

		private void Collection_item_Puzzle() {
			_collection_item.StateMachine.SendEvent("puzzle");
		}

		private Task Collection_item_Puzzle_Async() => SendEventAsync(_collection_item, "puzzle");

		/// <summary>
		/// Text states take the same "gold" and "blue" events as static content, so both nodes can
		/// be driven to one colour scheme.
		/// </summary>
		private void Text_states_Gold() {
			_text_states.StateMachine.SendEvent("gold");
		}

		private Task Text_states_Gold_Async() => SendEventAsync(_text_states, "gold");

		private void Text_states_Blue() {
			_text_states.StateMachine.SendEvent("blue");
		}

		private Task Text_states_Blue_Async() => SendEventAsync(_text_states, "blue");
	}
}
