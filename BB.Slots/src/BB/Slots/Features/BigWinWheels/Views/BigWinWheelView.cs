/*
 * Drives the wheel scene of the big win feature by finding named nodes in a loaded scene object
 * and switching their states. InitializeComponents walks the node tree from the root downward. It
 * caches the top-level controls first, then the nine sector nodes and their overlays under the
 * sector container, then each sector's background, coin, value and image containers, and finally
 * the value text nodes, so every lookup depends on its parent having been found first. The public
 * members expose a few of these nodes and turn simple requests, such as a sector index or an
 * on/off flag, into a state name or an event on the matching node. Each animatable node also has a
 * pair of private helpers: one sends a named event straight to the node's state machine, and the
 * other hands the same node and event to the inherited SendEventAsync and returns its task.
 */
using System.Threading.Tasks;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB;
using BB.MonosyneExt.Utils;
using Monosyne.Fsm;
using Monosyne.Scene.Common;
using Monosyne.Scene.Components;
using Monosyne.Utils;
using BB.Slots.Common.Views;
using BB.Slots.Features.BigWinWheels;
using PackageAttributes;
namespace BB.Slots.Features.BigWinWheels.Views
{
	/// <summary>
	/// The attribute names the scene folder and object file that this view is associated with.
	/// Every id searched for in InitializeComponents and in the Get/Toggle methods refers to a node
	/// of that object.
	/// </summary>
	[SceneResource("external/features/slots/win_wheels", "wheel.object")]
	public class BigWinWheelView : SlotViewBase, IBigWinWheelView
	{
		/// <summary>
		/// Parent of all sector-level lookups in InitializeComponents, and the node that Sectors
		/// returns. Like every field here, it stays null until InitializeComponents runs.
		/// </summary>
		private ControlNode _wheel_sectors;
		private ControlNode _dark_effect;
		/// <summary>
		/// Exposed only through Ticker, as an AbstractNode. No private state helpers target it.
		/// </summary>
		private ControlNode _ticker;
		private ControlNode _bet_more_label;
		/// <summary>
		/// Takes the events hide, show_1_item, show_2_items and show_3_items through the
		/// Wheel_badge helpers.
		/// </summary>
		private ControlNode _wheel_badge;
		/// <summary>
		/// Driven by state names of the form show_N. SetColorScheme goes through ToState, and the
		/// Wheel_title helpers send the same names as events.
		/// </summary>
		private ControlNode _wheel_title;
		/// <summary>
		/// The nine sector nodes, with indexes 0 to 8, are declared in a non-numeric order. That
		/// order has no effect, because each field is assigned by an explicit id.
		/// </summary>
		private ControlNode _sector_2;
		/// <summary>
		/// Container of the green sector overlays. ToggleGreenGlow scopes its search to this node,
		/// and the Green_animation helpers send events for the whole group.
		/// </summary>
		private ControlNode _green_animation;
		private ControlNode _sector_1;
		private ControlNode _sector_4;
		private ControlNode _sector_5;
		private ControlNode _sector_8;
		private ControlNode _sector_7;
		private ControlNode _sector_0;
		private ControlNode _sector_3;
		private ControlNode _sector_6;
		/// <summary>
		/// One white overlay per sector, 0 to 8, with the same ids that GetSectorGlow builds.
		/// GetSectorGlow searches the whole content tree instead of reading these fields.
		/// </summary>
		private ControlNode _white_sector_0;
		private ControlNode _white_sector_3;
		private ControlNode _white_sector_6;
		private ControlNode _white_sector_1;
		private ControlNode _white_sector_2;
		private ControlNode _white_sector_4;
		private ControlNode _white_sector_5;
		private ControlNode _white_sector_7;
		private ControlNode _white_sector_8;
		/// <summary>
		/// Green overlays are cached only for sectors 0, 3 and 6, which are the same sectors that
		/// have a wheel_image_container.
		/// </summary>
		private ControlNode _green_sector_0;
		private ControlNode _green_sector_3;
		private ControlNode _green_sector_6;
		/// <summary>
		/// Backgrounds exist only for sectors 2, 5 and 8, and each takes the four events show_0 to
		/// show_3.
		/// </summary>
		private ControlNode _sector_2_sector_bg;
		private ControlNode _sector_5_sector_bg;
		private ControlNode _sector_8_sector_bg;
		/// <summary>
		/// Coin containers also exist only for sectors 2, 5 and 8, with three events, show_0 to
		/// show_2.
		/// </summary>
		private ControlNode _sector_2_sector_coin_container;
		private ControlNode _sector_5_sector_coin_container;
		private ControlNode _sector_8_sector_coin_container;
		/// <summary>
		/// Value containers cover sectors 1, 2, 4, 5, 7 and 8, which is every sector without a
		/// wheel image container.
		/// </summary>
		private ControlNode _sector_2_sector_value_container;
		private ControlNode _sector_1_sector_value_container;
		private ControlNode _sector_4_sector_value_container;
		private ControlNode _sector_5_sector_value_container;
		private ControlNode _sector_8_sector_value_container;
		private ControlNode _sector_7_sector_value_container;
		/// <summary>
		/// Image containers for sectors 0, 3 and 6. Only these fields hold them, and no helper
		/// sends them events.
		/// </summary>
		private ControlNode _sector_0_wheel_image_container;
		private ControlNode _sector_3_wheel_image_container;
		private ControlNode _sector_6_wheel_image_container;
		/// <summary>
		/// Each value container holds three text nodes, sector_value_0 to sector_value_2. Each
		/// field name joins the sector, the container and the text id, which gives 6 sectors times
		/// 3 texts, or 18 fields.
		/// </summary>
		private BitmapTextNode _sector_2_sector_value_container_sector_value_0;
		private BitmapTextNode _sector_1_sector_value_container_sector_value_0;
		private BitmapTextNode _sector_4_sector_value_container_sector_value_0;
		private BitmapTextNode _sector_5_sector_value_container_sector_value_0;
		private BitmapTextNode _sector_8_sector_value_container_sector_value_0;
		private BitmapTextNode _sector_7_sector_value_container_sector_value_0;
		private BitmapTextNode _sector_2_sector_value_container_sector_value_1;
		private BitmapTextNode _sector_1_sector_value_container_sector_value_1;
		private BitmapTextNode _sector_4_sector_value_container_sector_value_1;
		private BitmapTextNode _sector_5_sector_value_container_sector_value_1;
		private BitmapTextNode _sector_8_sector_value_container_sector_value_1;
		private BitmapTextNode _sector_7_sector_value_container_sector_value_1;
		private BitmapTextNode _sector_2_sector_value_container_sector_value_2;
		private BitmapTextNode _sector_1_sector_value_container_sector_value_2;
		private BitmapTextNode _sector_4_sector_value_container_sector_value_2;
		private BitmapTextNode _sector_5_sector_value_container_sector_value_2;
		private BitmapTextNode _sector_8_sector_value_container_sector_value_2;
		private BitmapTextNode _sector_7_sector_value_container_sector_value_2;

		/// <summary>
		/// Only forwards both arguments to the base class. The node fields are filled later, by the
		/// InitializeComponents override.
		/// </summary>
		public BigWinWheelView(ContainerNode root, IHierarchicContentManager contentManager)
			: base(root, contentManager)
		{
		}

		/// <summary>
		/// Returns the cached sector container typed as the general AbstractNode. It is the same
		/// object as _wheel_sectors, so it is null before InitializeComponents.
		/// </summary>
		public AbstractNode Sectors
		{
			get { return _wheel_sectors; }
		}

		/// <summary>
		/// Returned as a ControlNode, so callers can drive its states themselves as well as through
		/// ToggleDim.
		/// </summary>
		public ControlNode DarkEffect
		{
			get { return _dark_effect; }
		}

		/// <summary>
		/// Returned as a ControlNode, like DarkEffect, alongside ToggleBetMore, which only sends
		/// show or hide.
		/// </summary>
		public ControlNode BetMoreLabel
		{
			get { return _bet_more_label; }
		}

		/// <summary>
		/// Typed as AbstractNode even though the field is a ControlNode, so callers see only the
		/// general node members.
		/// </summary>
		public AbstractNode Ticker
		{
			get { return _ticker; }
		}

		/// <summary>
		/// Builds the id from the index, so 4 gives "sector_4", and searches the whole Content tree
		/// on every call instead of using the cached sector fields. Content is cast to AbstractNode
		/// to search it, and the node is requested as a ContainerNode, while the fields hold
		/// ControlNode.
		/// </summary>
		public ContainerNode GetSector(int index)
		{
			return ((AbstractNode)Content).FindById<ContainerNode>(string.Format("sector_{0}", index));
		}

		/// <summary>
		/// Index 7 gives the id "white_sector_7". As in GetSector, the search runs from the content
		/// root on every call, not through the cached white overlay fields.
		/// </summary>
		public ControlNode GetSectorGlow(int index)
		{
			return ((AbstractNode)Content).FindById<ControlNode>(string.Format("white_sector_{0}", index));
		}

		/// <summary>
		/// The search is scoped to _green_animation, so a green_sector id elsewhere in the scene is
		/// not matched. For example, sectorIndex 3 with isEnabled true moves green_sector_3 to
		/// "show". The move goes through ToState, whereas the Green_sector helpers send events to
		/// the state machine.
		/// </summary>
		public void ToggleGreenGlow(int sectorIndex, bool isEnabled)
		{
			var target = _green_animation.FindById<ControlNode>(string.Format("green_sector_{0}", sectorIndex));

			// When the lookup gives null, nothing changes and no error is raised. This is the path
			// for any index whose green node is not found under the container.
			if (target != null)
				target.ToState(isEnabled ? "show" : "hide");
		}

		/// <summary>
		/// true sends "show" and false sends "hide" through the synchronous helpers. No check of
		/// the current state is made, so repeating the same flag sends the event again.
		/// </summary>
		public void ToggleBetMore(bool isEnabled)
		{
			if (isEnabled)
			{
				Bet_more_label_Show();
			}
			else
			{
				Bet_more_label_Hide();
			}
		}

		/// <summary>
		/// Same mapping as ToggleBetMore: true sends "show" and false sends "hide", both to the
		/// dark effect node.
		/// </summary>
		public void ToggleDim(bool isEnabled)
		{
			if (isEnabled)
			{
				Dark_effect_Show();
			}
			else
			{
				Dark_effect_Hide();
			}
		}

		/// <summary>
		/// The index is formatted straight into the state name, so 2 gives "show_2". There is no
		/// range check, while the Wheel_title helpers cover only show_0 to show_3.
		/// </summary>
		public void SetColorScheme(int index)
		{
			_wheel_title.ToState(string.Format("show_{0}", index));
		}

		/// <summary>
		/// Each pair works the same way: the plain method sends the event synchronously and returns
		/// nothing, and the _Async method passes the node and event to the inherited SendEventAsync
		/// and returns its task for the caller to await. The sector 2 background accepts show_0 to
		/// show_3.
		/// </summary>
		private void Sector_2_sector_bg_Show0()
		{
			_sector_2_sector_bg.StateMachine.SendEvent("show_0");
		}

		private Task Sector_2_sector_bg_Show0_Async()
		{
			return SendEventAsync(_sector_2_sector_bg, "show_0");
		}

		private void Sector_2_sector_bg_Show1()
		{
			_sector_2_sector_bg.StateMachine.SendEvent("show_1");
		}

		private Task Sector_2_sector_bg_Show1_Async()
		{
			return SendEventAsync(_sector_2_sector_bg, "show_1");
		}

		private void Sector_2_sector_bg_Show2()
		{
			_sector_2_sector_bg.StateMachine.SendEvent("show_2");
		}

		private Task Sector_2_sector_bg_Show2_Async()
		{
			return SendEventAsync(_sector_2_sector_bg, "show_2");
		}

		private void Sector_2_sector_bg_Show3()
		{
			_sector_2_sector_bg.StateMachine.SendEvent("show_3");
		}

		private Task Sector_2_sector_bg_Show3_Async()
		{
			return SendEventAsync(_sector_2_sector_bg, "show_3");
		}

		/// <summary>
		/// The sector 2 coin container has three events, show_0 to show_2, one fewer than its
		/// background.
		/// </summary>
		private void Sector_2_sector_coin_container_Show0()
		{
			_sector_2_sector_coin_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_2_sector_coin_container_Show0_Async()
		{
			return SendEventAsync(_sector_2_sector_coin_container, "show_0");
		}

		private void Sector_2_sector_coin_container_Show1()
		{
			_sector_2_sector_coin_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_2_sector_coin_container_Show1_Async()
		{
			return SendEventAsync(_sector_2_sector_coin_container, "show_1");
		}

		private void Sector_2_sector_coin_container_Show2()
		{
			_sector_2_sector_coin_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_2_sector_coin_container_Show2_Async()
		{
			return SendEventAsync(_sector_2_sector_coin_container, "show_2");
		}

		/// <summary>
		/// The sector 2 value container takes show_0 to show_2, the same set as the other value
		/// containers.
		/// </summary>
		private void Sector_2_sector_value_container_Show0()
		{
			_sector_2_sector_value_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_2_sector_value_container_Show0_Async()
		{
			return SendEventAsync(_sector_2_sector_value_container, "show_0");
		}

		private void Sector_2_sector_value_container_Show1()
		{
			_sector_2_sector_value_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_2_sector_value_container_Show1_Async()
		{
			return SendEventAsync(_sector_2_sector_value_container, "show_1");
		}

		private void Sector_2_sector_value_container_Show2()
		{
			_sector_2_sector_value_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_2_sector_value_container_Show2_Async()
		{
			return SendEventAsync(_sector_2_sector_value_container, "show_2");
		}

		/// <summary>
		/// These events go to the whole green group, default, restore_wheels and hide, unlike the
		/// per-sector show and hide events below.
		/// </summary>
		private void Green_animation_Default()
		{
			_green_animation.StateMachine.SendEvent("default");
		}

		private Task Green_animation_Default_Async()
		{
			return SendEventAsync(_green_animation, "default");
		}

		private void Green_animation_RestoreWheels()
		{
			_green_animation.StateMachine.SendEvent("restore_wheels");
		}

		private Task Green_animation_RestoreWheels_Async()
		{
			return SendEventAsync(_green_animation, "restore_wheels");
		}

		private void Green_animation_Hide()
		{
			_green_animation.StateMachine.SendEvent("hide");
		}

		private Task Green_animation_Hide_Async()
		{
			return SendEventAsync(_green_animation, "hide");
		}

		/// <summary>
		/// Green sector helpers exist only for 0, 3 and 6, matching the cached green fields. Each
		/// has hide and show as both a sync and an async variant.
		/// </summary>
		private void Green_sector_0_Hide()
		{
			_green_sector_0.StateMachine.SendEvent("hide");
		}

		private Task Green_sector_0_Hide_Async()
		{
			return SendEventAsync(_green_sector_0, "hide");
		}

		private void Green_sector_0_Show()
		{
			_green_sector_0.StateMachine.SendEvent("show");
		}

		private Task Green_sector_0_Show_Async()
		{
			return SendEventAsync(_green_sector_0, "show");
		}

		private void Green_sector_3_Hide()
		{
			_green_sector_3.StateMachine.SendEvent("hide");
		}

		private Task Green_sector_3_Hide_Async()
		{
			return SendEventAsync(_green_sector_3, "hide");
		}

		private void Green_sector_3_Show()
		{
			_green_sector_3.StateMachine.SendEvent("show");
		}

		private Task Green_sector_3_Show_Async()
		{
			return SendEventAsync(_green_sector_3, "show");
		}

		private void Green_sector_6_Hide()
		{
			_green_sector_6.StateMachine.SendEvent("hide");
		}

		private Task Green_sector_6_Hide_Async()
		{
			return SendEventAsync(_green_sector_6, "hide");
		}

		private void Green_sector_6_Show()
		{
			_green_sector_6.StateMachine.SendEvent("show");
		}

		private Task Green_sector_6_Show_Async()
		{
			return SendEventAsync(_green_sector_6, "show");
		}

		/// <summary>
		/// Value containers for sectors 1 and 4 repeat the show_0 to show_2 pattern of sector 2.
		/// </summary>
		private void Sector_1_sector_value_container_Show0()
		{
			_sector_1_sector_value_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_1_sector_value_container_Show0_Async()
		{
			return SendEventAsync(_sector_1_sector_value_container, "show_0");
		}

		private void Sector_1_sector_value_container_Show1()
		{
			_sector_1_sector_value_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_1_sector_value_container_Show1_Async()
		{
			return SendEventAsync(_sector_1_sector_value_container, "show_1");
		}

		private void Sector_1_sector_value_container_Show2()
		{
			_sector_1_sector_value_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_1_sector_value_container_Show2_Async()
		{
			return SendEventAsync(_sector_1_sector_value_container, "show_2");
		}

		private void Sector_4_sector_value_container_Show0()
		{
			_sector_4_sector_value_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_4_sector_value_container_Show0_Async()
		{
			return SendEventAsync(_sector_4_sector_value_container, "show_0");
		}

		private void Sector_4_sector_value_container_Show1()
		{
			_sector_4_sector_value_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_4_sector_value_container_Show1_Async()
		{
			return SendEventAsync(_sector_4_sector_value_container, "show_1");
		}

		private void Sector_4_sector_value_container_Show2()
		{
			_sector_4_sector_value_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_4_sector_value_container_Show2_Async()
		{
			return SendEventAsync(_sector_4_sector_value_container, "show_2");
		}

		/// <summary>
		/// The sector 5 background takes the same four events as sector 2, show_0 to show_3.
		/// </summary>
		private void Sector_5_sector_bg_Show0()
		{
			_sector_5_sector_bg.StateMachine.SendEvent("show_0");
		}

		private Task Sector_5_sector_bg_Show0_Async()
		{
			return SendEventAsync(_sector_5_sector_bg, "show_0");
		}

		private void Sector_5_sector_bg_Show1()
		{
			_sector_5_sector_bg.StateMachine.SendEvent("show_1");
		}

		private Task Sector_5_sector_bg_Show1_Async()
		{
			return SendEventAsync(_sector_5_sector_bg, "show_1");
		}

		private void Sector_5_sector_bg_Show2()
		{
			_sector_5_sector_bg.StateMachine.SendEvent("show_2");
		}

		private Task Sector_5_sector_bg_Show2_Async()
		{
			return SendEventAsync(_sector_5_sector_bg, "show_2");
		}

		private void Sector_5_sector_bg_Show3()
		{
			_sector_5_sector_bg.StateMachine.SendEvent("show_3");
		}

		private Task Sector_5_sector_bg_Show3_Async()
		{
			return SendEventAsync(_sector_5_sector_bg, "show_3");
		}

		/// <summary>
		/// The sector 5 coin and value containers follow the three-event pattern of sector 2.
		/// </summary>
		private void Sector_5_sector_coin_container_Show0()
		{
			_sector_5_sector_coin_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_5_sector_coin_container_Show0_Async()
		{
			return SendEventAsync(_sector_5_sector_coin_container, "show_0");
		}

		private void Sector_5_sector_coin_container_Show1()
		{
			_sector_5_sector_coin_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_5_sector_coin_container_Show1_Async()
		{
			return SendEventAsync(_sector_5_sector_coin_container, "show_1");
		}

		private void Sector_5_sector_coin_container_Show2()
		{
			_sector_5_sector_coin_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_5_sector_coin_container_Show2_Async()
		{
			return SendEventAsync(_sector_5_sector_coin_container, "show_2");
		}

		private void Sector_5_sector_value_container_Show0()
		{
			_sector_5_sector_value_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_5_sector_value_container_Show0_Async()
		{
			return SendEventAsync(_sector_5_sector_value_container, "show_0");
		}

		private void Sector_5_sector_value_container_Show1()
		{
			_sector_5_sector_value_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_5_sector_value_container_Show1_Async()
		{
			return SendEventAsync(_sector_5_sector_value_container, "show_1");
		}

		private void Sector_5_sector_value_container_Show2()
		{
			_sector_5_sector_value_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_5_sector_value_container_Show2_Async()
		{
			return SendEventAsync(_sector_5_sector_value_container, "show_2");
		}

		/// <summary>
		/// Sector 8 repeats sector 5: four background events, then three each for the coins and
		/// values.
		/// </summary>
		private void Sector_8_sector_bg_Show0()
		{
			_sector_8_sector_bg.StateMachine.SendEvent("show_0");
		}

		private Task Sector_8_sector_bg_Show0_Async()
		{
			return SendEventAsync(_sector_8_sector_bg, "show_0");
		}

		private void Sector_8_sector_bg_Show1()
		{
			_sector_8_sector_bg.StateMachine.SendEvent("show_1");
		}

		private Task Sector_8_sector_bg_Show1_Async()
		{
			return SendEventAsync(_sector_8_sector_bg, "show_1");
		}

		private void Sector_8_sector_bg_Show2()
		{
			_sector_8_sector_bg.StateMachine.SendEvent("show_2");
		}

		private Task Sector_8_sector_bg_Show2_Async()
		{
			return SendEventAsync(_sector_8_sector_bg, "show_2");
		}

		private void Sector_8_sector_bg_Show3()
		{
			_sector_8_sector_bg.StateMachine.SendEvent("show_3");
		}

		private Task Sector_8_sector_bg_Show3_Async()
		{
			return SendEventAsync(_sector_8_sector_bg, "show_3");
		}

		private void Sector_8_sector_coin_container_Show0()
		{
			_sector_8_sector_coin_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_8_sector_coin_container_Show0_Async()
		{
			return SendEventAsync(_sector_8_sector_coin_container, "show_0");
		}

		private void Sector_8_sector_coin_container_Show1()
		{
			_sector_8_sector_coin_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_8_sector_coin_container_Show1_Async()
		{
			return SendEventAsync(_sector_8_sector_coin_container, "show_1");
		}

		private void Sector_8_sector_coin_container_Show2()
		{
			_sector_8_sector_coin_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_8_sector_coin_container_Show2_Async()
		{
			return SendEventAsync(_sector_8_sector_coin_container, "show_2");
		}

		private void Sector_8_sector_value_container_Show0()
		{
			_sector_8_sector_value_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_8_sector_value_container_Show0_Async()
		{
			return SendEventAsync(_sector_8_sector_value_container, "show_0");
		}

		private void Sector_8_sector_value_container_Show1()
		{
			_sector_8_sector_value_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_8_sector_value_container_Show1_Async()
		{
			return SendEventAsync(_sector_8_sector_value_container, "show_1");
		}

		private void Sector_8_sector_value_container_Show2()
		{
			_sector_8_sector_value_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_8_sector_value_container_Show2_Async()
		{
			return SendEventAsync(_sector_8_sector_value_container, "show_2");
		}

		/// <summary>
		/// The sector 7 value container finishes the value helpers. Sectors 1, 4 and 7 have only a
		/// value container and no background or coins.
		/// </summary>
		private void Sector_7_sector_value_container_Show0()
		{
			_sector_7_sector_value_container.StateMachine.SendEvent("show_0");
		}

		private Task Sector_7_sector_value_container_Show0_Async()
		{
			return SendEventAsync(_sector_7_sector_value_container, "show_0");
		}

		private void Sector_7_sector_value_container_Show1()
		{
			_sector_7_sector_value_container.StateMachine.SendEvent("show_1");
		}

		private Task Sector_7_sector_value_container_Show1_Async()
		{
			return SendEventAsync(_sector_7_sector_value_container, "show_1");
		}

		private void Sector_7_sector_value_container_Show2()
		{
			_sector_7_sector_value_container.StateMachine.SendEvent("show_2");
		}

		private Task Sector_7_sector_value_container_Show2_Async()
		{
			return SendEventAsync(_sector_7_sector_value_container, "show_2");
		}

		/// <summary>
		/// All nine white overlays get hide and show pairs. They are listed as 0, 3 and 6 first,
		/// then the rest, which changes nothing since each helper names its own field.
		/// </summary>
		private void White_sector_0_Hide()
		{
			_white_sector_0.StateMachine.SendEvent("hide");
		}

		private Task White_sector_0_Hide_Async()
		{
			return SendEventAsync(_white_sector_0, "hide");
		}

		private void White_sector_0_Show()
		{
			_white_sector_0.StateMachine.SendEvent("show");
		}

		private Task White_sector_0_Show_Async()
		{
			return SendEventAsync(_white_sector_0, "show");
		}

		private void White_sector_3_Hide()
		{
			_white_sector_3.StateMachine.SendEvent("hide");
		}

		private Task White_sector_3_Hide_Async()
		{
			return SendEventAsync(_white_sector_3, "hide");
		}

		private void White_sector_3_Show()
		{
			_white_sector_3.StateMachine.SendEvent("show");
		}

		private Task White_sector_3_Show_Async()
		{
			return SendEventAsync(_white_sector_3, "show");
		}

		private void White_sector_6_Hide()
		{
			_white_sector_6.StateMachine.SendEvent("hide");
		}

		private Task White_sector_6_Hide_Async()
		{
			return SendEventAsync(_white_sector_6, "hide");
		}

		private void White_sector_6_Show()
		{
			_white_sector_6.StateMachine.SendEvent("show");
		}

		private Task White_sector_6_Show_Async()
		{
			return SendEventAsync(_white_sector_6, "show");
		}

		private void White_sector_1_Hide()
		{
			_white_sector_1.StateMachine.SendEvent("hide");
		}

		private Task White_sector_1_Hide_Async()
		{
			return SendEventAsync(_white_sector_1, "hide");
		}

		private void White_sector_1_Show()
		{
			_white_sector_1.StateMachine.SendEvent("show");
		}

		private Task White_sector_1_Show_Async()
		{
			return SendEventAsync(_white_sector_1, "show");
		}

		private void White_sector_2_Hide()
		{
			_white_sector_2.StateMachine.SendEvent("hide");
		}

		private Task White_sector_2_Hide_Async()
		{
			return SendEventAsync(_white_sector_2, "hide");
		}

		private void White_sector_2_Show()
		{
			_white_sector_2.StateMachine.SendEvent("show");
		}

		private Task White_sector_2_Show_Async()
		{
			return SendEventAsync(_white_sector_2, "show");
		}

		private void White_sector_4_Hide()
		{
			_white_sector_4.StateMachine.SendEvent("hide");
		}

		private Task White_sector_4_Hide_Async()
		{
			return SendEventAsync(_white_sector_4, "hide");
		}

		private void White_sector_4_Show()
		{
			_white_sector_4.StateMachine.SendEvent("show");
		}

		private Task White_sector_4_Show_Async()
		{
			return SendEventAsync(_white_sector_4, "show");
		}

		private void White_sector_5_Hide()
		{
			_white_sector_5.StateMachine.SendEvent("hide");
		}

		private Task White_sector_5_Hide_Async()
		{
			return SendEventAsync(_white_sector_5, "hide");
		}

		private void White_sector_5_Show()
		{
			_white_sector_5.StateMachine.SendEvent("show");
		}

		private Task White_sector_5_Show_Async()
		{
			return SendEventAsync(_white_sector_5, "show");
		}

		private void White_sector_7_Hide()
		{
			_white_sector_7.StateMachine.SendEvent("hide");
		}

		private Task White_sector_7_Hide_Async()
		{
			return SendEventAsync(_white_sector_7, "hide");
		}

		private void White_sector_7_Show()
		{
			_white_sector_7.StateMachine.SendEvent("show");
		}

		private Task White_sector_7_Show_Async()
		{
			return SendEventAsync(_white_sector_7, "show");
		}

		private void White_sector_8_Hide()
		{
			_white_sector_8.StateMachine.SendEvent("hide");
		}

		private Task White_sector_8_Hide_Async()
		{
			return SendEventAsync(_white_sector_8, "hide");
		}

		private void White_sector_8_Show()
		{
			_white_sector_8.StateMachine.SendEvent("show");
		}

		private Task White_sector_8_Show_Async()
		{
			return SendEventAsync(_white_sector_8, "show");
		}

		/// <summary>
		/// The synchronous dark effect helpers are the ones that ToggleDim calls.
		/// </summary>
		private void Dark_effect_Show()
		{
			_dark_effect.StateMachine.SendEvent("show");
		}

		private Task Dark_effect_Show_Async()
		{
			return SendEventAsync(_dark_effect, "show");
		}

		private void Dark_effect_Hide()
		{
			_dark_effect.StateMachine.SendEvent("hide");
		}

		private Task Dark_effect_Hide_Async()
		{
			return SendEventAsync(_dark_effect, "hide");
		}

		/// <summary>
		/// The synchronous pair here backs ToggleBetMore.
		/// </summary>
		private void Bet_more_label_Hide()
		{
			_bet_more_label.StateMachine.SendEvent("hide");
		}

		private Task Bet_more_label_Hide_Async()
		{
			return SendEventAsync(_bet_more_label, "hide");
		}

		private void Bet_more_label_Show()
		{
			_bet_more_label.StateMachine.SendEvent("show");
		}

		private Task Bet_more_label_Show_Async()
		{
			return SendEventAsync(_bet_more_label, "show");
		}

		/// <summary>
		/// The badge has one hide event and three show events named after item counts, from
		/// show_1_item to show_3_items.
		/// </summary>
		private void Wheel_badge_Hide()
		{
			_wheel_badge.StateMachine.SendEvent("hide");
		}

		private Task Wheel_badge_Hide_Async()
		{
			return SendEventAsync(_wheel_badge, "hide");
		}

		private void Wheel_badge_Show1Item()
		{
			_wheel_badge.StateMachine.SendEvent("show_1_item");
		}

		private Task Wheel_badge_Show1Item_Async()
		{
			return SendEventAsync(_wheel_badge, "show_1_item");
		}

		private void Wheel_badge_Show2Items()
		{
			_wheel_badge.StateMachine.SendEvent("show_2_items");
		}

		private Task Wheel_badge_Show2Items_Async()
		{
			return SendEventAsync(_wheel_badge, "show_2_items");
		}

		private void Wheel_badge_Show3Items()
		{
			_wheel_badge.StateMachine.SendEvent("show_3_items");
		}

		private Task Wheel_badge_Show3Items_Async()
		{
			return SendEventAsync(_wheel_badge, "show_3_items");
		}

		/// <summary>
		/// These send show_0 to show_3 as state machine events, whereas SetColorScheme reaches the
		/// same names through ToState.
		/// </summary>
		private void Wheel_title_Show0()
		{
			_wheel_title.StateMachine.SendEvent("show_0");
		}

		private Task Wheel_title_Show0_Async()
		{
			return SendEventAsync(_wheel_title, "show_0");
		}

		private void Wheel_title_Show1()
		{
			_wheel_title.StateMachine.SendEvent("show_1");
		}

		private Task Wheel_title_Show1_Async()
		{
			return SendEventAsync(_wheel_title, "show_1");
		}

		private void Wheel_title_Show2()
		{
			_wheel_title.StateMachine.SendEvent("show_2");
		}

		private Task Wheel_title_Show2_Async()
		{
			return SendEventAsync(_wheel_title, "show_2");
		}

		private void Wheel_title_Show3()
		{
			_wheel_title.StateMachine.SendEvent("show_3");
		}

		private Task Wheel_title_Show3_Async()
		{
			return SendEventAsync(_wheel_title, "show_3");
		}

		/// <summary>
		/// Order matters: each group is searched under a parent assigned earlier in this method.
		/// Moving a child lookup above its parent's assignment would dereference a null field.
		/// </summary>
		protected override void InitializeComponents()
		{
			// Top-level controls are searched from _rootNode.
			_wheel_sectors = _rootNode.FindById<ControlNode>("wheel_sectors");
			_dark_effect = _rootNode.FindById<ControlNode>("dark_effect");
			_ticker = _rootNode.FindById<ControlNode>("ticker");
			_bet_more_label = _rootNode.FindById<ControlNode>("bet_more_label");
			_wheel_badge = _rootNode.FindById<ControlNode>("wheel_badge");
			_wheel_title = _rootNode.FindById<ControlNode>("wheel_title");
			// Sector nodes and overlays are searched under _wheel_sectors, so the line that
			// assigns _wheel_sectors must run before this one.
			_sector_2 = _wheel_sectors.FindById<ControlNode>("sector_2");
			_green_animation = _wheel_sectors.FindById<ControlNode>("green_animation");
			_sector_1 = _wheel_sectors.FindById<ControlNode>("sector_1");
			_sector_4 = _wheel_sectors.FindById<ControlNode>("sector_4");
			_sector_5 = _wheel_sectors.FindById<ControlNode>("sector_5");
			_sector_8 = _wheel_sectors.FindById<ControlNode>("sector_8");
			_sector_7 = _wheel_sectors.FindById<ControlNode>("sector_7");
			_sector_0 = _wheel_sectors.FindById<ControlNode>("sector_0");
			_sector_3 = _wheel_sectors.FindById<ControlNode>("sector_3");
			_sector_6 = _wheel_sectors.FindById<ControlNode>("sector_6");
			_white_sector_0 = _wheel_sectors.FindById<ControlNode>("white_sector_0");
			_white_sector_3 = _wheel_sectors.FindById<ControlNode>("white_sector_3");
			_white_sector_6 = _wheel_sectors.FindById<ControlNode>("white_sector_6");
			_white_sector_1 = _wheel_sectors.FindById<ControlNode>("white_sector_1");
			_white_sector_2 = _wheel_sectors.FindById<ControlNode>("white_sector_2");
			_white_sector_4 = _wheel_sectors.FindById<ControlNode>("white_sector_4");
			_white_sector_5 = _wheel_sectors.FindById<ControlNode>("white_sector_5");
			_white_sector_7 = _wheel_sectors.FindById<ControlNode>("white_sector_7");
			_white_sector_8 = _wheel_sectors.FindById<ControlNode>("white_sector_8");
			// Green overlays are searched under _green_animation, which is assigned in the group
			// above.
			_green_sector_0 = _green_animation.FindById<ControlNode>("green_sector_0");
			_green_sector_3 = _green_animation.FindById<ControlNode>("green_sector_3");
			_green_sector_6 = _green_animation.FindById<ControlNode>("green_sector_6");
			// The ids sector_bg, sector_coin_container, sector_value_container and
			// wheel_image_container repeat under each sector. Scoping each search to its sector
			// node is what tells sector 2's node apart from sector 5's.
			_sector_2_sector_bg = _sector_2.FindById<ControlNode>("sector_bg");
			_sector_5_sector_bg = _sector_5.FindById<ControlNode>("sector_bg");
			_sector_8_sector_bg = _sector_8.FindById<ControlNode>("sector_bg");
			_sector_2_sector_coin_container = _sector_2.FindById<ControlNode>("sector_coin_container");
			_sector_5_sector_coin_container = _sector_5.FindById<ControlNode>("sector_coin_container");
			_sector_8_sector_coin_container = _sector_8.FindById<ControlNode>("sector_coin_container");
			_sector_2_sector_value_container = _sector_2.FindById<ControlNode>("sector_value_container");
			_sector_1_sector_value_container = _sector_1.FindById<ControlNode>("sector_value_container");
			_sector_4_sector_value_container = _sector_4.FindById<ControlNode>("sector_value_container");
			_sector_5_sector_value_container = _sector_5.FindById<ControlNode>("sector_value_container");
			_sector_8_sector_value_container = _sector_8.FindById<ControlNode>("sector_value_container");
			_sector_7_sector_value_container = _sector_7.FindById<ControlNode>("sector_value_container");
			_sector_0_wheel_image_container = _sector_0.FindById<ControlNode>("wheel_image_container");
			_sector_3_wheel_image_container = _sector_3.FindById<ControlNode>("wheel_image_container");
			_sector_6_wheel_image_container = _sector_6.FindById<ControlNode>("wheel_image_container");
			// The text ids sector_value_0 to sector_value_2 repeat in every value container, so
			// each is searched under its own container, which was assigned above.
			_sector_2_sector_value_container_sector_value_0 = _sector_2_sector_value_container.FindById<BitmapTextNode>("sector_value_0");
			_sector_1_sector_value_container_sector_value_0 = _sector_1_sector_value_container.FindById<BitmapTextNode>("sector_value_0");
			_sector_4_sector_value_container_sector_value_0 = _sector_4_sector_value_container.FindById<BitmapTextNode>("sector_value_0");
			_sector_5_sector_value_container_sector_value_0 = _sector_5_sector_value_container.FindById<BitmapTextNode>("sector_value_0");
			_sector_8_sector_value_container_sector_value_0 = _sector_8_sector_value_container.FindById<BitmapTextNode>("sector_value_0");
			_sector_7_sector_value_container_sector_value_0 = _sector_7_sector_value_container.FindById<BitmapTextNode>("sector_value_0");
			_sector_2_sector_value_container_sector_value_1 = _sector_2_sector_value_container.FindById<BitmapTextNode>("sector_value_1");
			_sector_1_sector_value_container_sector_value_1 = _sector_1_sector_value_container.FindById<BitmapTextNode>("sector_value_1");
			_sector_4_sector_value_container_sector_value_1 = _sector_4_sector_value_container.FindById<BitmapTextNode>("sector_value_1");
			_sector_5_sector_value_container_sector_value_1 = _sector_5_sector_value_container.FindById<BitmapTextNode>("sector_value_1");
			_sector_8_sector_value_container_sector_value_1 = _sector_8_sector_value_container.FindById<BitmapTextNode>("sector_value_1");
			_sector_7_sector_value_container_sector_value_1 = _sector_7_sector_value_container.FindById<BitmapTextNode>("sector_value_1");
			_sector_2_sector_value_container_sector_value_2 = _sector_2_sector_value_container.FindById<BitmapTextNode>("sector_value_2");
			_sector_1_sector_value_container_sector_value_2 = _sector_1_sector_value_container.FindById<BitmapTextNode>("sector_value_2");
			_sector_4_sector_value_container_sector_value_2 = _sector_4_sector_value_container.FindById<BitmapTextNode>("sector_value_2");
			_sector_5_sector_value_container_sector_value_2 = _sector_5_sector_value_container.FindById<BitmapTextNode>("sector_value_2");
			_sector_8_sector_value_container_sector_value_2 = _sector_8_sector_value_container.FindById<BitmapTextNode>("sector_value_2");
			_sector_7_sector_value_container_sector_value_2 = _sector_7_sector_value_container.FindById<BitmapTextNode>("sector_value_2");

			// Runs only after every field on this class has been assigned.
			base.InitializeComponents();
		}
	}
}
