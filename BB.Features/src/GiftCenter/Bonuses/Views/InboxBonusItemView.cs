/*
 * Drives one inbox gift entry in the gift center, built on the scene object named in its
 * SceneResource attribute. InitializeComponents looks up named child nodes by id and stores them
 * in fields. The constructor wires the accept button to play the common button sound and then
 * raise Accepted with this view. Public setters load the gift and sender images from URLs into
 * placeholders, set the message text, start an expiration countdown and disable the accept button.
 * Private helpers send named events to the state machines of scene nodes, each in an immediate
 * form and an awaitable form.
 */
namespace BB.Features.GiftCenter.Bonuses.Views
{
	using System;
	using System.Threading.Tasks;
	using BB.Assets;
	using BB.Assets.Download;
	using BB.Features.Assets.Common;
	using BB.Features.Resources.Remote;
	using BB.Features.Utils;
	using BB.MonosyneExt;
	using BB.MonosyneExt.Utils;
	using BB.Utils;

	using Monosyne;
	using Monosyne.Content;
	using Monosyne.Fsm;
	using Monosyne.Scene.V3;
	using Monosyne.Scene.V3.Triggers;
	using Monosyne.Scene.V3.Widgets;

	using PackageAttributes;
	[SceneResource("external/features/gift_center/gift_center", "gc2_inbox_gift_placeholder.object")]
	public class InboxBonusItemView : UiControl, IInboxBonusItemView
	{
		/// <summary>
		/// Starts with an empty handler, so raising it needs no null check. Listeners get the view
		/// itself and can read BonusId to tell which bonus was accepted.
		/// </summary>
		public event Action<IInboxBonusItemView> Accepted = a => { };

		/// <summary>
		/// Shared by every remote image node that SetupRemoteLoader creates.
		/// </summary>
		private readonly IRemoteResourceLoader _remoteResourceLoader;

		/// <summary>
		/// Filled by id in InitializeComponents; the nesting of those lookups follows the scene
		/// tree.
		/// </summary>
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

		public InboxBonusItemView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader, ICommonSounds commonSounds) :
			base(rootNode, contentManager)
		{
			_remoteResourceLoader = remoteResourceLoader;

			// This constructor body uses _button_Accept, so the lookups in InitializeComponents
			// must already have run. The sound handler is subscribed before the Accepted relay.
			_button_Accept.Clicked += commonSounds.PlayButtonSound;
			_button_Accept.Clicked += () => Accepted(this);
		}

		/// <summary>
		/// Not read by this view; whoever fills the item sets it so that Accepted listeners can
		/// tell bonuses apart.
		/// </summary>
		public string BonusId { get; set; }

		/// <summary>
		/// Each call adds another remote node to the gift placeholder; nodes from earlier calls are
		/// not removed.
		/// </summary>
		public void SetGiftImage(string giftImage)
		{
			SetupRemoteLoader(_imageLoader_giftImage_mc_placeholder, giftImage);
		}
		public void SetGiftSenderImage(string giftSenderImage)
		{
			SetupRemoteLoader(_imageLoader_senderImage_mc_placeholder, giftSenderImage);
		}
		public void SetGiftMessage(string giftMessage)
		{
			_dynamicText_giftMessage.ChangeText(giftMessage);
		}
		/// <summary>
		/// Shows the timer node and starts a countdown driven by that node's frame pulse. Each
		/// update writes the formatted remaining time to tf_time, and Stopped writes "Expired".
		/// Every call creates and hands over a new countdown.
		/// </summary>
		public void SetGiftExpiration(DateTime expirationDate)
		{
			_timeCounter_expiration.Hidden = false;

			var countdown = new Countdown(_timeCounter_expiration.GetFramePulse());
			countdown.Updated += t => _tf_time.SetText(TimeFormatter.ToCountdown(t));
			countdown.Stopped += t => SetExpiredText();
			countdown.Start(expirationDate);

			_timeCounter_expiration.AddOwnership(countdown);
		}
		public void DisableButtonAccept()
		{
			// Uses ToState with "dis", the same name Button_Accept_Dis sends as a state-machine
			// event.
			_button_Accept.ToState("dis");
		}

		private void SetExpiredText()
		{
			_tf_time.SetText("Expired");
		}
		/// <summary>
		/// Builds a remote resource node that fits the image inside the placeholder's bounding
		/// rect, centred on it. The node is attached to the placeholder, and Path is set last.
		/// </summary>
		private void SetupRemoteLoader(ContainerNode placeholder, string url)
		{
			var rr = new RemoteResourceNode<RemoteResourceContentView>(placeholder.Game, _remoteResourceLoader)
			{
				StretchMode = Monosyne.Renderers.StretchMode.Fit,
				BoundingRect = placeholder.BoundingRect,
				TransformModel =
				{
					Position = placeholder.BoundingRect.GetMidpoint()
				}
			};

			placeholder.AddChild(rr);

			rr.Path = url;
		}

		/// <summary>
		/// Each helper pair sends one named event to a node's state machine: the plain form calls
		/// SendEvent at once, and the _Async form returns the task from SendEventAsync.
		/// </summary>
		private void Static_content_Gold()
		{
			_static_content.StateMachine.SendEvent("gold");
		}
		private Task Static_content_Gold_Async()
		{
			return SendEventAsync(_static_content, "gold");
		}
		private void Static_content_Blue()
		{
			_static_content.StateMachine.SendEvent("blue");
		}
		private Task Static_content_Blue_Async()
		{
			return SendEventAsync(_static_content, "blue");
		}
		private void Button_Accept_Up()
		{
			_button_Accept.StateMachine.SendEvent("up");
		}
		private Task Button_Accept_Up_Async()
		{
			return SendEventAsync(_button_Accept, "up");
		}
		private void Button_Accept_Dis()
		{
			_button_Accept.StateMachine.SendEvent("dis");
		}
		private Task Button_Accept_Dis_Async()
		{
			return SendEventAsync(_button_Accept, "dis");
		}
		/// <summary>
		/// btn_states, found under the accept button, takes five events: default, mult,
		/// mult_switch_start, mult_switch_finish and chef_points.
		/// </summary>
		private void Btn_states_Default()
		{
			_btn_states.StateMachine.SendEvent("default");
		}
		private Task Btn_states_Default_Async()
		{
			return SendEventAsync(_btn_states, "default");
		}
		private void Btn_states_Mult()
		{
			_btn_states.StateMachine.SendEvent("mult");
		}
		private Task Btn_states_Mult_Async()
		{
			return SendEventAsync(_btn_states, "mult");
		}
		private void Btn_states_MultSwitchStart()
		{
			_btn_states.StateMachine.SendEvent("mult_switch_start");
		}
		private Task Btn_states_MultSwitchStart_Async()
		{
			return SendEventAsync(_btn_states, "mult_switch_start");
		}
		private void Btn_states_MultSwitchFinish()
		{
			_btn_states.StateMachine.SendEvent("mult_switch_finish");
		}
		private Task Btn_states_MultSwitchFinish_Async()
		{
			return SendEventAsync(_btn_states, "mult_switch_finish");
		}
		private void Btn_states_ChefPoints()
		{
			_btn_states.StateMachine.SendEvent("chef_points");
		}
		private Task Btn_states_ChefPoints_Async()
		{
			return SendEventAsync(_btn_states, "chef_points");
		}
		/// <summary>
		/// other_txt_states lies inside btn_states and takes hide and show.
		/// </summary>
		private void Other_txt_states_Hide()
		{
			_other_txt_states.StateMachine.SendEvent("hide");
		}
		private Task Other_txt_states_Hide_Async()
		{
			return SendEventAsync(_other_txt_states, "hide");
		}
		private void Other_txt_states_Show()
		{
			_other_txt_states.StateMachine.SendEvent("show");
		}
		private Task Other_txt_states_Show_Async()
		{
			return SendEventAsync(_other_txt_states, "show");
		}
		/// <summary>
		/// collection_item switches between card and puzzle.
		/// </summary>
		private void Collection_item_Card()
		{
			_collection_item.StateMachine.SendEvent("card");
		}
		private Task Collection_item_Card_Async()
		{
			return SendEventAsync(_collection_item, "card");
		}
		private void Collection_item_Puzzle()
		{
			_collection_item.StateMachine.SendEvent("puzzle");
		}
		private Task Collection_item_Puzzle_Async()
		{
			return SendEventAsync(_collection_item, "puzzle");
		}
		/// <summary>
		/// text_states takes the same gold and blue events as static_content, but each node must be
		/// sent them separately.
		/// </summary>
		private void Text_states_Gold()
		{
			_text_states.StateMachine.SendEvent("gold");
		}
		private Task Text_states_Gold_Async()
		{
			return SendEventAsync(_text_states, "gold");
		}
		private void Text_states_Blue()
		{
			_text_states.StateMachine.SendEvent("blue");
		}
		private Task Text_states_Blue_Async()
		{
			return SendEventAsync(_text_states, "blue");
		}

		/// <summary>
		/// Each lookup searches inside a node fetched on an earlier line, so parents must stay
		/// ahead of their children in this order. base.InitializeComponents runs only after every
		/// field is set.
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
			// Searched under the button, not under mc_content.
			_btn_states = _button_Accept.FindById<ControlNode>("btn_states");
			_tf_time = _timeCounter_expiration.FindById<TtfTextNode>("tf_time");
			_tf_manual_time = _timeCounter_expiration.FindById<TtfTextNode>("tf_manual_time");
			_dynamicText_collectionBack = _collection_item.FindById<ContainerNode>("dynamicText_collectionBack");
			_imageLoader_collectionItem = _collection_item.FindById<ContainerNode>("imageLoader_collectionItem");
			_dynamicText_giftMessage = _text_states.FindById<RenderStatesNode>("dynamicText_giftMessage");
			// mc_placeholder exists under four parents, mc_resize under three and static_content
			// under two, so each is looked up inside its own parent.
			_styledUi_giftImage_mc_placeholder = _styledUi_giftImage.FindById<ControlNode>("mc_placeholder");
			_imageLoader_giftImage_mc_placeholder = _imageLoader_giftImage.FindById<ControlNode>("mc_placeholder");
			_imageLoader_senderImage_mc_placeholder = _imageLoader_senderImage.FindById<ControlNode>("mc_placeholder");
			_styledUi_giftImage_mc_resize = _styledUi_giftImage.FindById<ControlNode>("mc_resize");
			_imageLoader_giftImage_mc_resize = _imageLoader_giftImage.FindById<ControlNode>("mc_resize");
			_tf_cta = _btn_states.FindById<BitmapTextNode>("tf_cta");
			_other_txt_states = _btn_states.FindById<ControlNode>("other_txt_states");
			_amount_txt = _btn_states.FindById<BitmapTextNode>("amount_txt");
			_new_amount_txt = _btn_states.FindById<BitmapTextNode>("new_amount_txt");
			_claim_txt = _btn_states.FindById<BitmapTextNode>("claim_txt");
			_trs_icon_ph = _btn_states.FindById<ContainerNode>("trs_icon_ph");
			_tf_value = _btn_states.FindById<BitmapTextNode>("tf_value");
			_chef_point_txt = _btn_states.FindById<BitmapTextNode>("chef_point_txt");
			_dynamicText_collectionBack_static_content = _dynamicText_collectionBack.FindById<SpriteNode>("static_content");
			// The unprefixed _mc_placeholder and _mc_resize fields belong to the collection item's
			// image loader.
			_mc_placeholder = _imageLoader_collectionItem.FindById<ContainerNode>("mc_placeholder");
			_mc_resize = _imageLoader_collectionItem.FindById<ContainerNode>("mc_resize");
			_tf_text = _dynamicText_giftMessage.FindById<MultilineTtfTextNode>("tf_text");
			_plus_txt = _other_txt_states.FindById<BitmapTextNode>("plus_txt");
			base.InitializeComponents();
		}
	}
}
