/*
 * Shows an event badge, a short countdown timer and an info button that opens a tooltip of event
 * details. The base class fills event detail rows taken from that tooltip, and the info button's
 * state machine controls whether the button is shown. When the tooltip hides, the button is
 * switched back to its "up1" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Badges;
using BB.Features.Badges.Views;
using BB.Features.CityEvents.Icons;
using BB.Features.Postcard.Badges.Views;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
	[SceneResource("builtin/features/badges/event", "badge_info_bff.object")]
	internal class SelectBundleRackEventsInfoView : EventsInfoViewBase, ISelectBundleRackEventsInfoView
	{

		readonly IEventsTooltip _eventsTooltip;
		EventsInfoModel _dataModel;

		ButtonNode _info;
		BitmapTextNode _txt_timer;
		ControlNode _badge_ph;
		ContainerNode _tooltip_placeholder;
		SoundNode _mc_sfxButtonSound;

		public SelectBundleRackEventsInfoView(
			ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			IUiFactory uiFactory,
			ICityEventIconFactory cityEventIconFactory)
			: base(rootNode, contentManager, cityEventIconFactory)
		{
			_eventsTooltip = uiFactory.Create<IEventsTooltip>(true);
			AddOwnership(_eventsTooltip);

			// _info must already be bound by InitializeComponents before this line runs, otherwise
			// subscribing to it fails.
			_info.Clicked += BtnInfoOnClicked;
			_eventsTooltip.TooltipHid += OnTooltipHid;
		}

		/// <summary>
		/// The base class fills these rows, so event details are written straight into the
		/// tooltip's own items.
		/// </summary>
		protected override EventDetailsView[] EventItems => _eventsTooltip.EventItems;

		public EventsInfoModel DataModel
		{
			get { return _dataModel; }
			// Setting the model refills the event details at once; the stored model is what the
			// tooltip receives on click.
			set
			{
				_dataModel = value;
				FillEventDetails(value);
			}
		}

		public void SetTimeLeft(long timeleft)
		{
			_txt_timer.SetText(TimeFormatter.ToShortDescriptionString(timeleft, "{0:00}"));
		}

		public void AddBadge(IRoomEventBadgeView badgeView)
		{
			_badge_ph.AddChild(badgeView);
		}

		protected override void OnDispose()
		{
			_info.Clicked -= BtnInfoOnClicked;
			base.OnDispose();
		}

		protected override void ShowInfoBtn() 
			=> Info_Up1();

		protected override void HideInfoBtn()
			=> Info_Hide();

		void BtnInfoOnClicked()
		{
			// A click opens the tooltip only while the "up1" state is deactivated; in any other
			// state it does nothing.
			if (_info.StateMachine.FindStateById("up1").Status == StateStatus.Deactivated)
			{
				_eventsTooltip.ShowWithEventInfo(_tooltip_placeholder, DataModel);
			}
		}

		/// <summary>
		/// Closing the tooltip sends the button back to "up1".
		/// </summary>
		void OnTooltipHid() 
			=> Info_Up1();

		void Info_Up1() 
			=> _info.StateMachine.SendEvent("up1");
		
		Task Info_Up1_Async() 
			=> SendEventAsync(_info, "up1");

		void Info_Up2() 
			=> _info.StateMachine.SendEvent("up2");
		
		Task Info_Up2_Async() 
			=> SendEventAsync(_info, "up2");

		void Info_Hide() 
			=> _info.StateMachine.SendEvent("hide");
		
		Task Info_Hide_Async() 
			=> SendEventAsync(_info, "hide");

		protected override void InitializeComponents()
		{
			_info = _rootNode.FindById<ButtonNode>("info");
			_txt_timer = _rootNode.FindById<BitmapTextNode>("txt_timer");
			_badge_ph = _rootNode.FindById<ControlNode>("badge_ph");
			// The placeholder and sound are looked up under the button, not under the root.
			_tooltip_placeholder = _info.FindById<ContainerNode>("tooltip_placeholder");
			_mc_sfxButtonSound = _info.FindById<SoundNode>("mc_sfxButtonSound");

			// Runs after the fields above are bound, so base initialization can already use them.
			base.InitializeComponents();
		}
	}
}
