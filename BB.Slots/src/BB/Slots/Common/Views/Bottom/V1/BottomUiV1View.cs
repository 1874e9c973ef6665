/*
 * Connects the bottom bar of a slot screen to typed references into its scene graph and exposes
 * them as read-only properties for the IBottomUiV1View contract. The constructor walks the root
 * for consecutively numbered tier containers, starting at the betting manager's first bet index,
 * and fills four dictionaries keyed by that index. InitializeComponents resolves every private
 * field by id, top-down, with each lookup searching from a parent resolved earlier in the same
 * method. Private helper pairs send named events to individual nodes' state machines, either
 * directly or through the base class's Task-returning SendEventAsync. Properties backed by fields
 * return whatever InitializeComponents stored, and return null until it runs; the dictionary
 * properties are filled in the constructor.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.Slots.Common.Data.Betting;
using Monosyne.Fsm;


namespace BB.Slots.Common.Views.Bottom.V1
{
	/// <summary>
	/// Names the scene resource path and object file this view is associated with; every id
	/// searched below has to exist in that scene's node tree, in the nesting the lookups assume,
	/// for the fields to be found.
	/// </summary>
	[SceneResource("builtin/slots/bottom_ui", "bottom_ui.object")]
	public class BottomUiV1View : SlotViewBase
		, IBottomUiV1View
	{

		/// <summary>
		/// Panel root, searched from _rootNode; the other first-level nodes through
		/// _total_win_cont_bonus are searched from this node, and it also receives the "regular"
		/// and "bonus" events.
		/// </summary>
		private ControlNode _bottom_ui;
		/// <summary>
		/// Autospin button, searched from _bottom_ui; its color node and sound node are searched
		/// from it, and its state machine takes the up, up2, dis and dis2 events.
		/// </summary>
		private ButtonNode _btn_autospin;
		private ContainerNode _total_bet_cont;
		/// <summary>
		/// Unlike its ContainerNode siblings this is a ControlNode, because its state machine
		/// receives the "default" and "free" events; _tf_total_bet_cont_cd, and through it the
		/// regular total bet text, are searched from it.
		/// </summary>
		private ControlNode _tf_total_bet_cont;
		private ContainerNode _total_lines_cont;
		/// <summary>
		/// Holds _tf_total_lines_cont_cd, which in turn holds the total lines text, so both depend
		/// on this lookup succeeding.
		/// </summary>
		private ContainerNode _tf_total_lines_cont;
		private ButtonNode _btn_paytable;
		/// <summary>
		/// ControlNode whose state machine takes "default", "show" and "hide"; it also holds the
		/// tf_bet_info text exposed as BetInfoText.
		/// </summary>
		private ControlNode _bet_info;
		/// <summary>
		/// ControlNode whose state machine takes "default" and "show"; the tf_payline text exposed
		/// as PaylineInfoText is searched from it.
		/// </summary>
		private ControlNode _payline;
		/// <summary>
		/// Exposed unchanged as SpinButtonPlaceholder; nothing else in this class searches beneath
		/// it.
		/// </summary>
		private ContainerNode _btn_custom_spin_placeholder;
		/// <summary>
		/// Parent of the progress bar node that holds all five tier containers, so every btn_tier_N
		/// field depends on this lookup; exposed as BetTooltip.
		/// </summary>
		private ContainerNode _tier_bet_cont;
		/// <summary>
		/// Bet button; its color node, its tf_bet text and its own sound node are searched from it,
		/// and it takes the same four event names as the autospin button.
		/// </summary>
		private ButtonNode _btn_bet;
		/// <summary>
		/// Holds tf_spins_left_cont, whose color node holds the spins left text, giving a
		/// three-step chain down to SpinsLeftText.
		/// </summary>
		private ContainerNode _spins_left_cont;
		/// <summary>
		/// Bonus-mode total bet container; the second "tf_total_bet" node in the scene sits two
		/// levels below it.
		/// </summary>
		private ContainerNode _total_bet_cont_bonus;
		private ContainerNode _total_win_cont_bonus;
		/// <summary>
		/// Color node of the autospin button, searched from that button and exposed as
		/// AutoSpinButtonColor.
		/// </summary>
		private ColorCorrectionNode _btn_autospin_cd;
		/// <summary>
		/// The color nodes from here to _tf_total_lines_cont_cd are each searched from the
		/// container whose name they extend, one level below it.
		/// </summary>
		private ColorCorrectionNode _total_bet_cont_cd;
		private ColorCorrectionNode _tf_total_bet_cont_cd;
		private ColorCorrectionNode _total_lines_cont_cd;
		private ColorCorrectionNode _tf_total_lines_cont_cd;
		private ColorCorrectionNode _btn_paytable_cd;
		/// <summary>
		/// Text nodes for the bet info and payline blocks, each searched from its own block rather
		/// than from _bottom_ui.
		/// </summary>
		private BitmapTextNode _tf_bet_info;
		private BitmapTextNode _tf_payline;
		/// <summary>
		/// Progress bar inside _tier_bet_cont; all five btn_tier_N_cont fields are searched from
		/// it, so a missing progress node leaves every tier field unresolved.
		/// </summary>
		private ProgressBarNode _progress;
		/// <summary>
		/// Color node and text of the bet button, exposed as BetButtonColor; the text field has no
		/// property.
		/// </summary>
		private ColorCorrectionNode _btn_bet_cd;
		private BitmapTextNode _tf_bet;
		/// <summary>
		/// Color node exposed as SpinsLeftContainerColor; _tf_spins_left_cont is its sibling,
		/// searched from the same parent.
		/// </summary>
		private ColorCorrectionNode _spins_left_cont_cd;
		private ContainerNode _tf_spins_left_cont;
		/// <summary>
		/// Color node of the bonus total bet container and the text container next to it, both
		/// searched from _total_bet_cont_bonus.
		/// </summary>
		private ColorCorrectionNode _total_bet_cont_bonus_cd;
		private ContainerNode _tf_total_bet_cont_bonus;
		/// <summary>
		/// Color node of the bonus total win container and the text container beside it, both
		/// searched from _total_win_cont_bonus.
		/// </summary>
		private ColorCorrectionNode _total_win_cont_bonus_cd;
		private ContainerNode _tf_total_win_cont;
		/// <summary>
		/// Three sound nodes that share the id "mc_sfxButtonSound"; each is told apart only by
		/// being searched from its own button.
		/// </summary>
		private SoundNode _btn_autospin_mc_sfxButtonSound;
		private SoundNode _btn_paytable_mc_sfxButtonSound;
		private SoundNode _btn_bet_mc_sfxButtonSound;
		/// <summary>
		/// Regular total bet text, searched from _tf_total_bet_cont_cd and exposed as TotalBetText;
		/// the bonus text below uses the same id.
		/// </summary>
		private BitmapTextNode _tf_total_bet;
		/// <summary>
		/// Total lines text, searched from _tf_total_lines_cont_cd; no property returns it.
		/// </summary>
		private BitmapTextNode _tf_total_lines;
		/// <summary>
		/// Five tier containers found by fixed ids 1 to 5 under _progress; these are separate from
		/// the BetTierButtons dictionary, whose keys start at the betting manager's first bet
		/// index.
		/// </summary>
		private ContainerNode _btn_tier_1_cont;
		private ContainerNode _btn_tier_2_cont;
		private ContainerNode _btn_tier_3_cont;
		private ContainerNode _btn_tier_4_cont;
		private ContainerNode _btn_tier_5_cont;
		/// <summary>
		/// Color nodes one level under the spins left, bonus total bet and bonus total win text
		/// containers; the matching text fields are searched from these.
		/// </summary>
		private ColorCorrectionNode _tf_spins_left_cont_cd;
		private ColorCorrectionNode _tf_total_bet_cont_bonus_cd;
		private ColorCorrectionNode _tf_total_win_cont_cd;
		/// <summary>
		/// Spins left text, searched from _tf_spins_left_cont_cd and exposed as SpinsLeftText.
		/// </summary>
		private BitmapTextNode _tf_spins_left;
		/// <summary>
		/// The long name spells out its lookup path: it carries the same id "tf_total_bet" as
		/// _tf_total_bet but is searched from the bonus color node, so the two never collide.
		/// </summary>
		private BitmapTextNode _tf_total_bet_cont_bonus_cd_tf_total_bet;
		/// <summary>
		/// Bonus total win text, searched from _tf_total_win_cont_cd and exposed as
		/// TotalWinBonusText.
		/// </summary>
		private BitmapTextNode _tf_total_win;
		/// <summary>
		/// One button per tier, each with the id "btn_tier" inside its own container; the tier's
		/// jackpot, badge, text, bounding rect and sound nodes are all searched from this button.
		/// </summary>
		private ButtonNode _btn_tier_1_cont_btn_tier;
		private ButtonNode _btn_tier_2_cont_btn_tier;
		private ButtonNode _btn_tier_3_cont_btn_tier;
		private ButtonNode _btn_tier_4_cont_btn_tier;
		private ButtonNode _btn_tier_5_cont_btn_tier;
		/// <summary>
		/// Only tiers 4 and 5 have an instruction container; tiers 1 to 3 have no such field,
		/// helper or lookup.
		/// </summary>
		private ControlNode _btn_tier_4_cont_instruction_cont;
		private ControlNode _btn_tier_5_cont_instruction_cont;
		/// <summary>
		/// Tier button color nodes, each id carrying its tier number, for example btn_tier_2_cd
		/// under the tier 2 button.
		/// </summary>
		private ColorCorrectionNode _btn_tier_1_cd;
		private ColorCorrectionNode _btn_tier_2_cd;
		private ColorCorrectionNode _btn_tier_3_cd;
		private ColorCorrectionNode _btn_tier_4_cd;
		private ColorCorrectionNode _btn_tier_5_cd;
		/// <summary>
		/// Jackpot nodes, one per tier button; each state machine takes "default", "noteligible",
		/// "eligible" and "super".
		/// </summary>
		private ControlNode _btn_tier_1_cont_btn_tier_jackpot;
		private ControlNode _btn_tier_2_cont_btn_tier_jackpot;
		private ControlNode _btn_tier_3_cont_btn_tier_jackpot;
		private ControlNode _btn_tier_4_cont_btn_tier_jackpot;
		private ControlNode _btn_tier_5_cont_btn_tier_jackpot;
		/// <summary>
		/// Badge containers, one per tier button; each state machine takes "default" and "show",
		/// and each holds a "badge" child.
		/// </summary>
		private ControlNode _btn_tier_1_cont_btn_tier_badge_cont;
		private ControlNode _btn_tier_2_cont_btn_tier_badge_cont;
		private ControlNode _btn_tier_3_cont_btn_tier_badge_cont;
		private ControlNode _btn_tier_4_cont_btn_tier_badge_cont;
		private ControlNode _btn_tier_5_cont_btn_tier_badge_cont;
		/// <summary>
		/// Tier bet text containers; each holds a tier_bet_text_cont_cd color node searched from
		/// it.
		/// </summary>
		private ContainerNode _btn_tier_1_cont_btn_tier_tier_bet_text_cont;
		private ContainerNode _btn_tier_2_cont_btn_tier_tier_bet_text_cont;
		private ContainerNode _btn_tier_3_cont_btn_tier_tier_bet_text_cont;
		private ContainerNode _btn_tier_4_cont_btn_tier_tier_bet_text_cont;
		private ContainerNode _btn_tier_5_cont_btn_tier_tier_bet_text_cont;
		/// <summary>
		/// Bet text for each tier, with id "tf_bet" like the main bet button's text, kept apart by
		/// searching from each tier button.
		/// </summary>
		private BitmapTextNode _btn_tier_1_cont_btn_tier_tf_bet;
		private BitmapTextNode _btn_tier_2_cont_btn_tier_tf_bet;
		private BitmapTextNode _btn_tier_3_cont_btn_tier_tf_bet;
		private BitmapTextNode _btn_tier_4_cont_btn_tier_tf_bet;
		private BitmapTextNode _btn_tier_5_cont_btn_tier_tf_bet;
		/// <summary>
		/// Bounding rect nodes; besides the four jackpot-style events their state machines also
		/// take "show_badge", and each holds a "rect_source" child.
		/// </summary>
		private ControlNode _btn_tier_1_cont_btn_tier_bounding_rect;
		private ControlNode _btn_tier_2_cont_btn_tier_bounding_rect;
		private ControlNode _btn_tier_3_cont_btn_tier_bounding_rect;
		private ControlNode _btn_tier_4_cont_btn_tier_bounding_rect;
		private ControlNode _btn_tier_5_cont_btn_tier_bounding_rect;
		/// <summary>
		/// Button sounds of the five tier buttons, all with the id "mc_sfxButtonSound" used by the
		/// other three buttons.
		/// </summary>
		private SoundNode _btn_tier_1_cont_btn_tier_mc_sfxButtonSound;
		private SoundNode _btn_tier_2_cont_btn_tier_mc_sfxButtonSound;
		private SoundNode _btn_tier_3_cont_btn_tier_mc_sfxButtonSound;
		private SoundNode _btn_tier_4_cont_btn_tier_mc_sfxButtonSound;
		private SoundNode _btn_tier_5_cont_btn_tier_mc_sfxButtonSound;
		/// <summary>
		/// The custom_bet_instruction child of each of the two instruction containers.
		/// </summary>
		private ContainerNode _btn_tier_4_cont_instruction_cont_custom_bet_instruction;
		private ContainerNode _btn_tier_5_cont_instruction_cont_custom_bet_instruction;
		/// <summary>
		/// Badge children, one per badge container, each searched from its own tier's badge_cont.
		/// </summary>
		private ContainerNode _btn_tier_1_cont_btn_tier_badge_cont_badge;
		private ContainerNode _btn_tier_2_cont_btn_tier_badge_cont_badge;
		private ContainerNode _btn_tier_3_cont_btn_tier_badge_cont_badge;
		private ContainerNode _btn_tier_4_cont_btn_tier_badge_cont_badge;
		private ContainerNode _btn_tier_5_cont_btn_tier_badge_cont_badge;
		/// <summary>
		/// Color nodes under each tier bet text container; the constructor looks up the same id
		/// from each tier container when it fills BetTierButtonTextsColors.
		/// </summary>
		private ColorCorrectionNode _btn_tier_1_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd;
		private ColorCorrectionNode _btn_tier_2_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd;
		private ColorCorrectionNode _btn_tier_3_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd;
		private ColorCorrectionNode _btn_tier_4_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd;
		private ColorCorrectionNode _btn_tier_5_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd;
		/// <summary>
		/// The rect_source child of each tier's bounding rect.
		/// </summary>
		private ContainerNode _btn_tier_1_cont_btn_tier_bounding_rect_rect_source;
		private ContainerNode _btn_tier_2_cont_btn_tier_bounding_rect_rect_source;
		private ContainerNode _btn_tier_3_cont_btn_tier_bounding_rect_rect_source;
		private ContainerNode _btn_tier_4_cont_btn_tier_bounding_rect_rect_source;
		private ContainerNode _btn_tier_5_cont_btn_tier_bounding_rect_rect_source;


		/// <summary>
		/// Passes root and content manager to the base, then uses the betting manager only to
		/// choose the first tier index to scan; the manager is not stored.
		/// </summary>
		public BottomUiV1View(ContainerNode root, Monosyne.Content.IHierarchicContentManager contentManager, IBettingManager bettingManager)
		: base(root, contentManager)
		{
			// The four dictionaries are created before the scan so that they exist, possibly
			// empty, even when no tier container is found; being get-only, they can be assigned
			// only here, though callers can still change their contents.
			this.BetTierButtons = new Dictionary<int, ContainerNode>();
			this.BetTierLabelContainers = new Dictionary<int, ContainerNode>();
			this.BetTierButtonsColors = new Dictionary<int, ColorCorrectionNode>();
			this.BetTierButtonTextsColors = new Dictionary<int, ColorCorrectionNode>();
			// Scan start comes from the betting manager; for example, with FirstBetIndex 1 and a
			// scene holding btn_tier_1_cont to btn_tier_5_cont, keys 1 to 5 are filled and the
			// loop ends on the failed lookup for btn_tier_6_cont.
			int lowestBet = bettingManager.FirstBetIndex;
			// The loop has no fixed upper bound: it ends only at the first index whose container
			// is missing, so a gap in the numbering hides all later tiers, and a start index with
			// no container leaves all four dictionaries empty.
			while (true)
			{
				// Searches from the constructor's root argument rather than from any field, so the
				// scan depends on none of the private fields being set.
				ContainerNode cn = root.FindById<ContainerNode>($"btn_tier_{lowestBet}_cont");
				// A missing container ends the scan; no entry is written for the index that
				// failed.
				if (cn == null) break;
				// Keys are the bet indices themselves, not zero-based positions, so with
				// FirstBetIndex 3 the first key is 3.
				this.BetTierButtons[lowestBet] = cn;
				// The label entry is a node with id "jackpot" searched from the tier container,
				// and typed as ContainerNode here.
				this.BetTierLabelContainers[lowestBet] = cn.FindById<ContainerNode>(@"jackpot");
				// The color id is built from the index, so index 4 looks up "btn_tier_4_cd"; this
				// search starts at the tier container, while InitializeComponents reaches the same
				// id through the btn_tier button.
				this.BetTierButtonsColors[lowestBet] = cn.FindById<ColorCorrectionNode>($"btn_tier_{lowestBet}_cd");
				// The same id is used for every tier; searching from the tier container keeps each
				// tier's entry from matching another tier's node.
				this.BetTierButtonTextsColors[lowestBet] = cn.FindById<ColorCorrectionNode>(@"tier_bet_text_cont_cd");
				// Moves to the next consecutive index; only indices from FirstBetIndex upward are
				// ever tried.
				++lowestBet;
			}
		}


		/// <summary>
		/// Returns the panel root found in InitializeComponents; the first-level children exposed
		/// below all sit under it.
		/// </summary>
		public ControlNode BottomPanel
		{
			get
			{
				return this._bottom_ui;
			}
		}

		/// <summary>
		/// Returns the regular-mode total bet text; the bonus-mode text with the same scene id is
		/// returned by TotalBetBonusText.
		/// </summary>
		public BitmapTextNode TotalBetText
		{
			get
			{
				return this._tf_total_bet;
			}
		}

		/// <summary>
		/// Returns the container that holds the progress bar and the five tier containers, not a
		/// text or tooltip node of its own.
		/// </summary>
		public ContainerNode BetTooltip
		{
			get
			{
				return this._tier_bet_cont;
			}
		}

		/// <summary>
		/// Returns the bet button; its state changes go through the private Btn_bet helpers.
		/// </summary>
		public ButtonNode BetButton
		{
			get
			{
				return this._btn_bet;
			}
		}

		/// <summary>
		/// Returns the autospin button, whose color node is exposed separately as
		/// AutoSpinButtonColor.
		/// </summary>
		public ButtonNode AutoSpinButton
		{
			get
			{
				return this._btn_autospin;
			}
		}

		/// <summary>
		/// Returns the paytable button; its state machine takes "up" and "dis" through the
		/// Btn_paytable helpers.
		/// </summary>
		public ButtonNode PaytableButton
		{
			get
			{
				return this._btn_paytable;
			}
		}

		/// <summary>
		/// Returns the ControlNode text container for the total bet, the one whose state machine
		/// takes "default" and "free", rather than its background.
		/// </summary>
		public ControlNode TotalBetContainer
		{
			get
			{
				return this._tf_total_bet_cont;
			}
		}

		/// <summary>
		/// Returns the background container, the sibling of the text container returned by
		/// TotalBetContainer.
		/// </summary>
		public ContainerNode TotalBetBackgroundContainer
		{
			get
			{
				return this._total_bet_cont;
			}
		}

		/// <summary>
		/// Returns the bonus-mode total bet container; its text sits two levels down under
		/// tf_total_bet_cont_bonus and its color node.
		/// </summary>
		public ContainerNode TotalBetBonusContainer
		{
			get
			{
				return this._total_bet_cont_bonus;
			}
		}

		/// <summary>
		/// Returns the bonus-mode total win container, whose text is exposed as TotalWinBonusText.
		/// </summary>
		public ContainerNode TotalWinBonusContainer
		{
			get
			{
				return this._total_win_cont_bonus;
			}
		}

		/// <summary>
		/// Returns the text found under _tf_total_win_cont_cd, three levels below the bonus total
		/// win container.
		/// </summary>
		public BitmapTextNode TotalWinBonusText
		{
			get
			{
				return this._tf_total_win;
			}
		}

		/// <summary>
		/// Returns the second "tf_total_bet" node, the one under the bonus color node, not the
		/// regular TotalBetText.
		/// </summary>
		public BitmapTextNode TotalBetBonusText
		{
			get
			{
				return this._tf_total_bet_cont_bonus_cd_tf_total_bet;
			}
		}

		/// <summary>
		/// Returns the text container for total lines; the text node inside it has no property of
		/// its own.
		/// </summary>
		public ContainerNode TotalLinesContainer
		{
			get
			{
				return this._tf_total_lines_cont;
			}
		}

		/// <summary>
		/// Returns the background container that is the sibling of TotalLinesContainer.
		/// </summary>
		public ContainerNode TotalLinesBackgroundContainer
		{
			get
			{
				return this._total_lines_cont;
			}
		}

		/// <summary>
		/// Returns the outer spins left container; the text itself is two levels further down.
		/// </summary>
		public ContainerNode SpinsLeftContainer
		{
			get
			{
				return this._spins_left_cont;
			}
		}

		/// <summary>
		/// Returns the text found under _tf_spins_left_cont_cd inside the spins left container.
		/// </summary>
		public BitmapTextNode SpinsLeftText
		{
			get
			{
				return this._tf_spins_left;
			}
		}

		/// <summary>
		/// Returns the payline block, which receives "default" and "show" through the Payline
		/// helpers.
		/// </summary>
		public ControlNode PaylineInfoBlock
		{
			get
			{
				return this._payline;
			}
		}

		/// <summary>
		/// Returns the text node searched from the payline block.
		/// </summary>
		public BitmapTextNode PaylineInfoText
		{
			get
			{
				return this._tf_payline;
			}
		}

		/// <summary>
		/// Returns the bet info block, which takes "default", "show" and "hide" through the
		/// Bet_info helpers.
		/// </summary>
		public ControlNode BetInfoBlock
		{
			get
			{
				return this._bet_info;
			}
		}

		/// <summary>
		/// Returns the text node searched from the bet info block.
		/// </summary>
		public BitmapTextNode BetInfoText
		{
			get
			{
				return this._tf_bet_info;
			}
		}

		/// <summary>
		/// Returns the placeholder container as found in the scene; this class does not place
		/// anything in it.
		/// </summary>
		public ContainerNode SpinButtonPlaceholder
		{
			get
			{
				return this._btn_custom_spin_placeholder;
			}
		}

		/// <summary>
		/// Keyed by bet index from FirstBetIndex upward, as filled in the constructor; unlike the
		/// five fixed tier fields, its range follows the betting manager.
		/// </summary>
		public Dictionary<int, ContainerNode> BetTierButtons { get; }

		/// <summary>
		/// Holds, for each key in BetTierButtons, the result of the "jackpot" lookup made from that
		/// tier's container.
		/// </summary>
		public Dictionary<int, ContainerNode> BetTierLabelContainers { get; }

		/// <summary>
		/// Each color property from here on returns a ColorCorrectionNode resolved in
		/// InitializeComponents from the node its name refers to.
		/// </summary>
		public ColorCorrectionNode BetButtonColor
		{
			get
			{
				return this._btn_bet_cd;
			}
		}

		public ColorCorrectionNode AutoSpinButtonColor
		{
			get
			{
				return this._btn_autospin_cd;
			}
		}

		public ColorCorrectionNode PaytableButtonColor
		{
			get
			{
				return this._btn_paytable_cd;
			}
		}

		/// <summary>
		/// Returns the color node inside the total bet text container; the regular total bet text
		/// is searched from this node.
		/// </summary>
		public ColorCorrectionNode TotalBetContainerColor
		{
			get
			{
				return this._tf_total_bet_cont_cd;
			}
		}

		public ColorCorrectionNode TotalBetBackgroundContainerColor
		{
			get
			{
				return this._total_bet_cont_cd;
			}
		}

		public ColorCorrectionNode TotalBetBonusContainerColor
		{
			get
			{
				return this._total_bet_cont_bonus_cd;
			}
		}

		/// <summary>
		/// Returns the color node that is the parent of TotalBetBonusText's node, not the one on
		/// the outer bonus container.
		/// </summary>
		public ColorCorrectionNode TotalBetTextBonusColor
		{
			get
			{
				return this._tf_total_bet_cont_bonus_cd;
			}
		}

		public ColorCorrectionNode TotalWinBonusContainerColor
		{
			get
			{
				return this._total_win_cont_bonus_cd;
			}
		}

		/// <summary>
		/// Returns the color node directly above TotalWinBonusText's node.
		/// </summary>
		public ColorCorrectionNode TotalWinTextBonusColor
		{
			get
			{
				return this._tf_total_win_cont_cd;
			}
		}

		public ColorCorrectionNode TotalLinesContainerColor
		{
			get
			{
				return this._tf_total_lines_cont_cd;
			}
		}

		public ColorCorrectionNode TotalLinesBackgroundContainerColor
		{
			get
			{
				return this._total_lines_cont_cd;
			}
		}

		/// <summary>
		/// Returns the color node on the outer spins left container, distinct from
		/// SpinsLeftTextColor below.
		/// </summary>
		public ColorCorrectionNode SpinsLeftContainerColor
		{
			get
			{
				return this._spins_left_cont_cd;
			}
		}

		/// <summary>
		/// Returns the color node one level above SpinsLeftText's node.
		/// </summary>
		public ColorCorrectionNode SpinsLeftTextColor
		{
			get
			{
				return this._tf_spins_left_cont_cd;
			}
		}

		/// <summary>
		/// Keyed like BetTierButtons; each value is the btn_tier_N_cd node searched from that
		/// tier's container.
		/// </summary>
		public Dictionary<int, ColorCorrectionNode> BetTierButtonsColors { get; }

		/// <summary>
		/// Keyed like BetTierButtons; each value is the tier_bet_text_cont_cd node searched from
		/// that tier's container.
		/// </summary>
		public Dictionary<int, ColorCorrectionNode> BetTierButtonTextsColors { get; }


		/// <summary>
		/// Each helper pair sends one named event: the plain form calls SendEvent on the node's
		/// StateMachine and returns nothing to wait on, while the _Async form returns the Task from
		/// the base class's SendEventAsync for the same node and event name.
		/// </summary>
		private void Bottom_ui_Regular()
		{
			this._bottom_ui.StateMachine.SendEvent(@"regular");
		}

		private Task Bottom_ui_Regular_Async()
		{
			return this.SendEventAsync(this._bottom_ui, @"regular");
		}


		/// <summary>
		/// The "bonus" counterpart of Bottom_ui_Regular; the two events are sent to the panel
		/// root's state machine.
		/// </summary>
		private void Bottom_ui_Bonus()
		{
			this._bottom_ui.StateMachine.SendEvent(@"bonus");
		}

		private Task Bottom_ui_Bonus_Async()
		{
			return this.SendEventAsync(this._bottom_ui, @"bonus");
		}


		/// <summary>
		/// The four autospin helper pairs send "up", "up2", "dis" and "dis2"; the names must match
		/// the events defined for this button in the scene.
		/// </summary>
		private void Btn_autospin_Up()
		{
			this._btn_autospin.StateMachine.SendEvent(@"up");
		}

		private Task Btn_autospin_Up_Async()
		{
			return this.SendEventAsync(this._btn_autospin, @"up");
		}

		/// <summary>
		/// Sends "up2" to the autospin button, as a separate event name from "up".
		/// </summary>
		private void Btn_autospin_Up2()
		{
			this._btn_autospin.StateMachine.SendEvent(@"up2");
		}

		private Task Btn_autospin_Up2_Async()
		{
			return this.SendEventAsync(this._btn_autospin, @"up2");
		}

		/// <summary>
		/// Sends "dis" to the autospin button; "dis2" follows as a separate event.
		/// </summary>
		private void Btn_autospin_Dis()
		{
			this._btn_autospin.StateMachine.SendEvent(@"dis");
		}

		private Task Btn_autospin_Dis_Async()
		{
			return this.SendEventAsync(this._btn_autospin, @"dis");
		}

		private void Btn_autospin_Dis2()
		{
			this._btn_autospin.StateMachine.SendEvent(@"dis2");
		}

		private Task Btn_autospin_Dis2_Async()
		{
			return this.SendEventAsync(this._btn_autospin, @"dis2");
		}


		/// <summary>
		/// Sends "default" to the total bet text container, the ControlNode field rather than the
		/// background returned by TotalBetBackgroundContainer.
		/// </summary>
		private void Tf_total_bet_cont_Default()
		{
			this._tf_total_bet_cont.StateMachine.SendEvent(@"default");
		}

		private Task Tf_total_bet_cont_Default_Async()
		{
			return this.SendEventAsync(this._tf_total_bet_cont, @"default");
		}

		/// <summary>
		/// Sends "free" to the same container as Tf_total_bet_cont_Default.
		/// </summary>
		private void Tf_total_bet_cont_Free()
		{
			this._tf_total_bet_cont.StateMachine.SendEvent(@"free");
		}

		private Task Tf_total_bet_cont_Free_Async()
		{
			return this.SendEventAsync(this._tf_total_bet_cont, @"free");
		}


		/// <summary>
		/// The paytable button has only two event helpers, "up" and "dis", with no second variants
		/// as on the autospin and bet buttons.
		/// </summary>
		private void Btn_paytable_Up()
		{
			this._btn_paytable.StateMachine.SendEvent(@"up");
		}

		private Task Btn_paytable_Up_Async()
		{
			return this.SendEventAsync(this._btn_paytable, @"up");
		}

		private void Btn_paytable_Dis()
		{
			this._btn_paytable.StateMachine.SendEvent(@"dis");
		}

		private Task Btn_paytable_Dis_Async()
		{
			return this.SendEventAsync(this._btn_paytable, @"dis");
		}


		/// <summary>
		/// The bet info block's three event helpers send "default", "show" and "hide" to its state
		/// machine.
		/// </summary>
		private void Bet_info_Default()
		{
			this._bet_info.StateMachine.SendEvent(@"default");
		}

		private Task Bet_info_Default_Async()
		{
			return this.SendEventAsync(this._bet_info, @"default");
		}

		private void Bet_info_Show()
		{
			this._bet_info.StateMachine.SendEvent(@"show");
		}

		private Task Bet_info_Show_Async()
		{
			return this.SendEventAsync(this._bet_info, @"show");
		}

		/// <summary>
		/// Sends "hide", the one event the payline block has no helper for.
		/// </summary>
		private void Bet_info_Hide()
		{
			this._bet_info.StateMachine.SendEvent(@"hide");
		}

		private Task Bet_info_Hide_Async()
		{
			return this.SendEventAsync(this._bet_info, @"hide");
		}


		/// <summary>
		/// The payline block has "default" and "show" helpers only.
		/// </summary>
		private void Payline_Default()
		{
			this._payline.StateMachine.SendEvent(@"default");
		}

		private Task Payline_Default_Async()
		{
			return this.SendEventAsync(this._payline, @"default");
		}

		private void Payline_Show()
		{
			this._payline.StateMachine.SendEvent(@"show");
		}

		private Task Payline_Show_Async()
		{
			return this.SendEventAsync(this._payline, @"show");
		}


		/// <summary>
		/// From here through tier 5 the helpers repeat per tier: "up" and "dim" for the tier
		/// button, four states for the jackpot node, "default" and "show" for the badge container,
		/// and the jackpot's four plus "show_badge" for the bounding rect.
		/// </summary>
		private void Btn_tier_1_cont_btn_tier_Up()
		{
			this._btn_tier_1_cont_btn_tier.StateMachine.SendEvent(@"up");
		}

		private Task Btn_tier_1_cont_btn_tier_Up_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier, @"up");
		}

		/// <summary>
		/// Sends "dim" to the tier 1 button; the tier buttons use "dim" where the other buttons use
		/// "dis".
		/// </summary>
		private void Btn_tier_1_cont_btn_tier_Dim()
		{
			this._btn_tier_1_cont_btn_tier.StateMachine.SendEvent(@"dim");
		}

		private Task Btn_tier_1_cont_btn_tier_Dim_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier, @"dim");
		}


		/// <summary>
		/// Jackpot helpers for tier 1 send "default", "noteligible", "eligible" and "super" to the
		/// node searched from the tier 1 button.
		/// </summary>
		private void Btn_tier_1_cont_btn_tier_jackpot_Default()
		{
			this._btn_tier_1_cont_btn_tier_jackpot.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_1_cont_btn_tier_jackpot_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_jackpot, @"default");
		}

		private void Btn_tier_1_cont_btn_tier_jackpot_Noteligible()
		{
			this._btn_tier_1_cont_btn_tier_jackpot.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_1_cont_btn_tier_jackpot_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_jackpot, @"noteligible");
		}

		private void Btn_tier_1_cont_btn_tier_jackpot_Eligible()
		{
			this._btn_tier_1_cont_btn_tier_jackpot.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_1_cont_btn_tier_jackpot_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_jackpot, @"eligible");
		}

		private void Btn_tier_1_cont_btn_tier_jackpot_Super()
		{
			this._btn_tier_1_cont_btn_tier_jackpot.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_1_cont_btn_tier_jackpot_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_jackpot, @"super");
		}


		/// <summary>
		/// Badge container helpers for tier 1; only "default" and "show" exist for this node.
		/// </summary>
		private void Btn_tier_1_cont_btn_tier_badge_cont_Default()
		{
			this._btn_tier_1_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_1_cont_btn_tier_badge_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_badge_cont, @"default");
		}

		private void Btn_tier_1_cont_btn_tier_badge_cont_Show()
		{
			this._btn_tier_1_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_1_cont_btn_tier_badge_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_badge_cont, @"show");
		}


		/// <summary>
		/// Bounding rect helpers for tier 1 take the same four names as the jackpot node plus
		/// "show_badge".
		/// </summary>
		private void Btn_tier_1_cont_btn_tier_bounding_rect_Default()
		{
			this._btn_tier_1_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_1_cont_btn_tier_bounding_rect_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_bounding_rect, @"default");
		}

		private void Btn_tier_1_cont_btn_tier_bounding_rect_Noteligible()
		{
			this._btn_tier_1_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_1_cont_btn_tier_bounding_rect_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_bounding_rect, @"noteligible");
		}

		private void Btn_tier_1_cont_btn_tier_bounding_rect_Eligible()
		{
			this._btn_tier_1_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_1_cont_btn_tier_bounding_rect_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_bounding_rect, @"eligible");
		}

		private void Btn_tier_1_cont_btn_tier_bounding_rect_Super()
		{
			this._btn_tier_1_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_1_cont_btn_tier_bounding_rect_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_bounding_rect, @"super");
		}

		/// <summary>
		/// The event name "show_badge" is written with an underscore, while the method name is
		/// ShowBadge.
		/// </summary>
		private void Btn_tier_1_cont_btn_tier_bounding_rect_ShowBadge()
		{
			this._btn_tier_1_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"show_badge");
		}

		private Task Btn_tier_1_cont_btn_tier_bounding_rect_ShowBadge_Async()
		{
			return this.SendEventAsync(this._btn_tier_1_cont_btn_tier_bounding_rect, @"show_badge");
		}


		/// <summary>
		/// Tier 2 helpers, the same set of events as tier 1 sent to tier 2's own nodes.
		/// </summary>
		private void Btn_tier_2_cont_btn_tier_Up()
		{
			this._btn_tier_2_cont_btn_tier.StateMachine.SendEvent(@"up");
		}

		private Task Btn_tier_2_cont_btn_tier_Up_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier, @"up");
		}

		private void Btn_tier_2_cont_btn_tier_Dim()
		{
			this._btn_tier_2_cont_btn_tier.StateMachine.SendEvent(@"dim");
		}

		private Task Btn_tier_2_cont_btn_tier_Dim_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier, @"dim");
		}


		private void Btn_tier_2_cont_btn_tier_jackpot_Default()
		{
			this._btn_tier_2_cont_btn_tier_jackpot.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_2_cont_btn_tier_jackpot_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_jackpot, @"default");
		}

		private void Btn_tier_2_cont_btn_tier_jackpot_Noteligible()
		{
			this._btn_tier_2_cont_btn_tier_jackpot.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_2_cont_btn_tier_jackpot_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_jackpot, @"noteligible");
		}

		private void Btn_tier_2_cont_btn_tier_jackpot_Eligible()
		{
			this._btn_tier_2_cont_btn_tier_jackpot.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_2_cont_btn_tier_jackpot_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_jackpot, @"eligible");
		}

		private void Btn_tier_2_cont_btn_tier_jackpot_Super()
		{
			this._btn_tier_2_cont_btn_tier_jackpot.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_2_cont_btn_tier_jackpot_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_jackpot, @"super");
		}


		private void Btn_tier_2_cont_btn_tier_badge_cont_Default()
		{
			this._btn_tier_2_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_2_cont_btn_tier_badge_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_badge_cont, @"default");
		}

		private void Btn_tier_2_cont_btn_tier_badge_cont_Show()
		{
			this._btn_tier_2_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_2_cont_btn_tier_badge_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_badge_cont, @"show");
		}


		private void Btn_tier_2_cont_btn_tier_bounding_rect_Default()
		{
			this._btn_tier_2_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_2_cont_btn_tier_bounding_rect_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_bounding_rect, @"default");
		}

		private void Btn_tier_2_cont_btn_tier_bounding_rect_Noteligible()
		{
			this._btn_tier_2_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_2_cont_btn_tier_bounding_rect_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_bounding_rect, @"noteligible");
		}

		private void Btn_tier_2_cont_btn_tier_bounding_rect_Eligible()
		{
			this._btn_tier_2_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_2_cont_btn_tier_bounding_rect_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_bounding_rect, @"eligible");
		}

		private void Btn_tier_2_cont_btn_tier_bounding_rect_Super()
		{
			this._btn_tier_2_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_2_cont_btn_tier_bounding_rect_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_bounding_rect, @"super");
		}

		private void Btn_tier_2_cont_btn_tier_bounding_rect_ShowBadge()
		{
			this._btn_tier_2_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"show_badge");
		}

		private Task Btn_tier_2_cont_btn_tier_bounding_rect_ShowBadge_Async()
		{
			return this.SendEventAsync(this._btn_tier_2_cont_btn_tier_bounding_rect, @"show_badge");
		}


		/// <summary>
		/// Tier 3 helpers, the same set of events as tier 1 sent to tier 3's own nodes.
		/// </summary>
		private void Btn_tier_3_cont_btn_tier_Up()
		{
			this._btn_tier_3_cont_btn_tier.StateMachine.SendEvent(@"up");
		}

		private Task Btn_tier_3_cont_btn_tier_Up_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier, @"up");
		}

		private void Btn_tier_3_cont_btn_tier_Dim()
		{
			this._btn_tier_3_cont_btn_tier.StateMachine.SendEvent(@"dim");
		}

		private Task Btn_tier_3_cont_btn_tier_Dim_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier, @"dim");
		}


		private void Btn_tier_3_cont_btn_tier_jackpot_Default()
		{
			this._btn_tier_3_cont_btn_tier_jackpot.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_3_cont_btn_tier_jackpot_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_jackpot, @"default");
		}

		private void Btn_tier_3_cont_btn_tier_jackpot_Noteligible()
		{
			this._btn_tier_3_cont_btn_tier_jackpot.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_3_cont_btn_tier_jackpot_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_jackpot, @"noteligible");
		}

		private void Btn_tier_3_cont_btn_tier_jackpot_Eligible()
		{
			this._btn_tier_3_cont_btn_tier_jackpot.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_3_cont_btn_tier_jackpot_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_jackpot, @"eligible");
		}

		private void Btn_tier_3_cont_btn_tier_jackpot_Super()
		{
			this._btn_tier_3_cont_btn_tier_jackpot.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_3_cont_btn_tier_jackpot_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_jackpot, @"super");
		}


		private void Btn_tier_3_cont_btn_tier_badge_cont_Default()
		{
			this._btn_tier_3_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_3_cont_btn_tier_badge_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_badge_cont, @"default");
		}

		private void Btn_tier_3_cont_btn_tier_badge_cont_Show()
		{
			this._btn_tier_3_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_3_cont_btn_tier_badge_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_badge_cont, @"show");
		}


		private void Btn_tier_3_cont_btn_tier_bounding_rect_Default()
		{
			this._btn_tier_3_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_3_cont_btn_tier_bounding_rect_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_bounding_rect, @"default");
		}

		private void Btn_tier_3_cont_btn_tier_bounding_rect_Noteligible()
		{
			this._btn_tier_3_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_3_cont_btn_tier_bounding_rect_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_bounding_rect, @"noteligible");
		}

		private void Btn_tier_3_cont_btn_tier_bounding_rect_Eligible()
		{
			this._btn_tier_3_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_3_cont_btn_tier_bounding_rect_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_bounding_rect, @"eligible");
		}

		private void Btn_tier_3_cont_btn_tier_bounding_rect_Super()
		{
			this._btn_tier_3_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_3_cont_btn_tier_bounding_rect_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_bounding_rect, @"super");
		}

		private void Btn_tier_3_cont_btn_tier_bounding_rect_ShowBadge()
		{
			this._btn_tier_3_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"show_badge");
		}

		private Task Btn_tier_3_cont_btn_tier_bounding_rect_ShowBadge_Async()
		{
			return this.SendEventAsync(this._btn_tier_3_cont_btn_tier_bounding_rect, @"show_badge");
		}


		/// <summary>
		/// Tier 4 helpers; the button, jackpot, badge and bounding rect events match tier 1, and an
		/// instruction container pair follows.
		/// </summary>
		private void Btn_tier_4_cont_btn_tier_Up()
		{
			this._btn_tier_4_cont_btn_tier.StateMachine.SendEvent(@"up");
		}

		private Task Btn_tier_4_cont_btn_tier_Up_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier, @"up");
		}

		private void Btn_tier_4_cont_btn_tier_Dim()
		{
			this._btn_tier_4_cont_btn_tier.StateMachine.SendEvent(@"dim");
		}

		private Task Btn_tier_4_cont_btn_tier_Dim_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier, @"dim");
		}


		private void Btn_tier_4_cont_btn_tier_jackpot_Default()
		{
			this._btn_tier_4_cont_btn_tier_jackpot.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_4_cont_btn_tier_jackpot_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_jackpot, @"default");
		}

		private void Btn_tier_4_cont_btn_tier_jackpot_Noteligible()
		{
			this._btn_tier_4_cont_btn_tier_jackpot.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_4_cont_btn_tier_jackpot_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_jackpot, @"noteligible");
		}

		private void Btn_tier_4_cont_btn_tier_jackpot_Eligible()
		{
			this._btn_tier_4_cont_btn_tier_jackpot.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_4_cont_btn_tier_jackpot_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_jackpot, @"eligible");
		}

		private void Btn_tier_4_cont_btn_tier_jackpot_Super()
		{
			this._btn_tier_4_cont_btn_tier_jackpot.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_4_cont_btn_tier_jackpot_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_jackpot, @"super");
		}


		private void Btn_tier_4_cont_btn_tier_badge_cont_Default()
		{
			this._btn_tier_4_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_4_cont_btn_tier_badge_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_badge_cont, @"default");
		}

		private void Btn_tier_4_cont_btn_tier_badge_cont_Show()
		{
			this._btn_tier_4_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_4_cont_btn_tier_badge_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_badge_cont, @"show");
		}


		private void Btn_tier_4_cont_btn_tier_bounding_rect_Default()
		{
			this._btn_tier_4_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_4_cont_btn_tier_bounding_rect_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_bounding_rect, @"default");
		}

		private void Btn_tier_4_cont_btn_tier_bounding_rect_Noteligible()
		{
			this._btn_tier_4_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_4_cont_btn_tier_bounding_rect_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_bounding_rect, @"noteligible");
		}

		private void Btn_tier_4_cont_btn_tier_bounding_rect_Eligible()
		{
			this._btn_tier_4_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_4_cont_btn_tier_bounding_rect_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_bounding_rect, @"eligible");
		}

		private void Btn_tier_4_cont_btn_tier_bounding_rect_Super()
		{
			this._btn_tier_4_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_4_cont_btn_tier_bounding_rect_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_bounding_rect, @"super");
		}

		private void Btn_tier_4_cont_btn_tier_bounding_rect_ShowBadge()
		{
			this._btn_tier_4_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"show_badge");
		}

		private Task Btn_tier_4_cont_btn_tier_bounding_rect_ShowBadge_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_btn_tier_bounding_rect, @"show_badge");
		}


		/// <summary>
		/// Instruction container helpers exist only for tiers 4 and 5 and send "default" and
		/// "show".
		/// </summary>
		private void Btn_tier_4_cont_instruction_cont_Default()
		{
			this._btn_tier_4_cont_instruction_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_4_cont_instruction_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_instruction_cont, @"default");
		}

		private void Btn_tier_4_cont_instruction_cont_Show()
		{
			this._btn_tier_4_cont_instruction_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_4_cont_instruction_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_4_cont_instruction_cont, @"show");
		}


		/// <summary>
		/// Tier 5 helpers, the same set as tier 4, including the instruction container pair.
		/// </summary>
		private void Btn_tier_5_cont_btn_tier_Up()
		{
			this._btn_tier_5_cont_btn_tier.StateMachine.SendEvent(@"up");
		}

		private Task Btn_tier_5_cont_btn_tier_Up_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier, @"up");
		}

		private void Btn_tier_5_cont_btn_tier_Dim()
		{
			this._btn_tier_5_cont_btn_tier.StateMachine.SendEvent(@"dim");
		}

		private Task Btn_tier_5_cont_btn_tier_Dim_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier, @"dim");
		}


		private void Btn_tier_5_cont_btn_tier_jackpot_Default()
		{
			this._btn_tier_5_cont_btn_tier_jackpot.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_5_cont_btn_tier_jackpot_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_jackpot, @"default");
		}

		private void Btn_tier_5_cont_btn_tier_jackpot_Noteligible()
		{
			this._btn_tier_5_cont_btn_tier_jackpot.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_5_cont_btn_tier_jackpot_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_jackpot, @"noteligible");
		}

		private void Btn_tier_5_cont_btn_tier_jackpot_Eligible()
		{
			this._btn_tier_5_cont_btn_tier_jackpot.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_5_cont_btn_tier_jackpot_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_jackpot, @"eligible");
		}

		private void Btn_tier_5_cont_btn_tier_jackpot_Super()
		{
			this._btn_tier_5_cont_btn_tier_jackpot.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_5_cont_btn_tier_jackpot_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_jackpot, @"super");
		}


		private void Btn_tier_5_cont_btn_tier_badge_cont_Default()
		{
			this._btn_tier_5_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_5_cont_btn_tier_badge_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_badge_cont, @"default");
		}

		private void Btn_tier_5_cont_btn_tier_badge_cont_Show()
		{
			this._btn_tier_5_cont_btn_tier_badge_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_5_cont_btn_tier_badge_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_badge_cont, @"show");
		}


		private void Btn_tier_5_cont_btn_tier_bounding_rect_Default()
		{
			this._btn_tier_5_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_5_cont_btn_tier_bounding_rect_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_bounding_rect, @"default");
		}

		private void Btn_tier_5_cont_btn_tier_bounding_rect_Noteligible()
		{
			this._btn_tier_5_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"noteligible");
		}

		private Task Btn_tier_5_cont_btn_tier_bounding_rect_Noteligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_bounding_rect, @"noteligible");
		}

		private void Btn_tier_5_cont_btn_tier_bounding_rect_Eligible()
		{
			this._btn_tier_5_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"eligible");
		}

		private Task Btn_tier_5_cont_btn_tier_bounding_rect_Eligible_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_bounding_rect, @"eligible");
		}

		private void Btn_tier_5_cont_btn_tier_bounding_rect_Super()
		{
			this._btn_tier_5_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"super");
		}

		private Task Btn_tier_5_cont_btn_tier_bounding_rect_Super_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_bounding_rect, @"super");
		}

		private void Btn_tier_5_cont_btn_tier_bounding_rect_ShowBadge()
		{
			this._btn_tier_5_cont_btn_tier_bounding_rect.StateMachine.SendEvent(@"show_badge");
		}

		private Task Btn_tier_5_cont_btn_tier_bounding_rect_ShowBadge_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_btn_tier_bounding_rect, @"show_badge");
		}


		/// <summary>
		/// Instruction container helpers for tier 5, targeting tier 5's own instruction_cont.
		/// </summary>
		private void Btn_tier_5_cont_instruction_cont_Default()
		{
			this._btn_tier_5_cont_instruction_cont.StateMachine.SendEvent(@"default");
		}

		private Task Btn_tier_5_cont_instruction_cont_Default_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_instruction_cont, @"default");
		}

		private void Btn_tier_5_cont_instruction_cont_Show()
		{
			this._btn_tier_5_cont_instruction_cont.StateMachine.SendEvent(@"show");
		}

		private Task Btn_tier_5_cont_instruction_cont_Show_Async()
		{
			return this.SendEventAsync(this._btn_tier_5_cont_instruction_cont, @"show");
		}


		/// <summary>
		/// Bet button helpers send "up", "dis", "up2" and "dis2", the same four names the autospin
		/// button uses.
		/// </summary>
		private void Btn_bet_Up()
		{
			this._btn_bet.StateMachine.SendEvent(@"up");
		}

		private Task Btn_bet_Up_Async()
		{
			return this.SendEventAsync(this._btn_bet, @"up");
		}

		private void Btn_bet_Dis()
		{
			this._btn_bet.StateMachine.SendEvent(@"dis");
		}

		private Task Btn_bet_Dis_Async()
		{
			return this.SendEventAsync(this._btn_bet, @"dis");
		}

		/// <summary>
		/// Sends "up2" to the bet button, a separate event from "up".
		/// </summary>
		private void Btn_bet_Up2()
		{
			this._btn_bet.StateMachine.SendEvent(@"up2");
		}

		private Task Btn_bet_Up2_Async()
		{
			return this.SendEventAsync(this._btn_bet, @"up2");
		}

		private void Btn_bet_Dis2()
		{
			this._btn_bet.StateMachine.SendEvent(@"dis2");
		}

		private Task Btn_bet_Dis2_Async()
		{
			return this.SendEventAsync(this._btn_bet, @"dis2");
		}


		/// <summary>
		/// Assigns every private field by id in dependency order: each lookup runs on a node
		/// assigned by an earlier line, so moving a line above the one that sets its parent would
		/// search from an unassigned field; base.InitializeComponents runs only after all
		/// assignments.
		/// </summary>
		protected override void InitializeComponents()
		{
			// The only lookup made from _rootNode; every later search starts from this node or a
			// descendant assigned below.
			this._bottom_ui = this._rootNode.FindById<ControlNode>(@"bottom_ui");
			// First-level children of the panel root, each searched from _bottom_ui.
			this._btn_autospin = this._bottom_ui.FindById<ButtonNode>(@"btn_autospin");
			this._total_bet_cont = this._bottom_ui.FindById<ContainerNode>(@"total_bet_cont");
			this._tf_total_bet_cont = this._bottom_ui.FindById<ControlNode>(@"tf_total_bet_cont");
			this._total_lines_cont = this._bottom_ui.FindById<ContainerNode>(@"total_lines_cont");
			this._tf_total_lines_cont = this._bottom_ui.FindById<ContainerNode>(@"tf_total_lines_cont");
			this._btn_paytable = this._bottom_ui.FindById<ButtonNode>(@"btn_paytable");
			this._bet_info = this._bottom_ui.FindById<ControlNode>(@"bet_info");
			this._payline = this._bottom_ui.FindById<ControlNode>(@"payline");
			this._btn_custom_spin_placeholder = this._bottom_ui.FindById<ContainerNode>(@"btn_custom_spin_placeholder");
			this._tier_bet_cont = this._bottom_ui.FindById<ContainerNode>(@"tier_bet_cont");
			this._btn_bet = this._bottom_ui.FindById<ButtonNode>(@"btn_bet");
			this._spins_left_cont = this._bottom_ui.FindById<ContainerNode>(@"spins_left_cont");
			this._total_bet_cont_bonus = this._bottom_ui.FindById<ContainerNode>(@"total_bet_cont_bonus");
			this._total_win_cont_bonus = this._bottom_ui.FindById<ContainerNode>(@"total_win_cont_bonus");
			// Second level: color nodes, texts, the progress bar and inner containers, each
			// searched from a first-level node assigned above.
			this._btn_autospin_cd = this._btn_autospin.FindById<ColorCorrectionNode>(@"btn_autospin_cd");
			this._total_bet_cont_cd = this._total_bet_cont.FindById<ColorCorrectionNode>(@"total_bet_cont_cd");
			this._tf_total_bet_cont_cd = this._tf_total_bet_cont.FindById<ColorCorrectionNode>(@"tf_total_bet_cont_cd");
			this._total_lines_cont_cd = this._total_lines_cont.FindById<ColorCorrectionNode>(@"total_lines_cont_cd");
			this._tf_total_lines_cont_cd = this._tf_total_lines_cont.FindById<ColorCorrectionNode>(@"tf_total_lines_cont_cd");
			this._btn_paytable_cd = this._btn_paytable.FindById<ColorCorrectionNode>(@"btn_paytable_cd");
			this._tf_bet_info = this._bet_info.FindById<BitmapTextNode>(@"tf_bet_info");
			this._tf_payline = this._payline.FindById<BitmapTextNode>(@"tf_payline");
			// Progress bar searched from _tier_bet_cont; the five tier containers below are
			// searched from it.
			this._progress = this._tier_bet_cont.FindById<ProgressBarNode>(@"progress");
			this._btn_bet_cd = this._btn_bet.FindById<ColorCorrectionNode>(@"btn_bet_cd");
			this._tf_bet = this._btn_bet.FindById<BitmapTextNode>(@"tf_bet");
			this._spins_left_cont_cd = this._spins_left_cont.FindById<ColorCorrectionNode>(@"spins_left_cont_cd");
			this._tf_spins_left_cont = this._spins_left_cont.FindById<ContainerNode>(@"tf_spins_left_cont");
			this._total_bet_cont_bonus_cd = this._total_bet_cont_bonus.FindById<ColorCorrectionNode>(@"total_bet_cont_bonus_cd");
			this._tf_total_bet_cont_bonus = this._total_bet_cont_bonus.FindById<ContainerNode>(@"tf_total_bet_cont_bonus");
			this._total_win_cont_bonus_cd = this._total_win_cont_bonus.FindById<ColorCorrectionNode>(@"total_win_cont_bonus_cd");
			this._tf_total_win_cont = this._total_win_cont_bonus.FindById<ContainerNode>(@"tf_total_win_cont");
			// The three button sounds use the same id, so the node each search starts from is what
			// separates them.
			this._btn_autospin_mc_sfxButtonSound = this._btn_autospin.FindById<SoundNode>(@"mc_sfxButtonSound");
			this._btn_paytable_mc_sfxButtonSound = this._btn_paytable.FindById<SoundNode>(@"mc_sfxButtonSound");
			this._btn_bet_mc_sfxButtonSound = this._btn_bet.FindById<SoundNode>(@"mc_sfxButtonSound");
			// Regular total bet text, searched from the color node assigned at the second level,
			// not from the text container itself.
			this._tf_total_bet = this._tf_total_bet_cont_cd.FindById<BitmapTextNode>(@"tf_total_bet");
			this._tf_total_lines = this._tf_total_lines_cont_cd.FindById<BitmapTextNode>(@"tf_total_lines");
			// Tier containers found by fixed ids 1 to 5, independent of the betting manager's
			// FirstBetIndex used by the constructor's scan.
			this._btn_tier_1_cont = this._progress.FindById<ContainerNode>(@"btn_tier_1_cont");
			this._btn_tier_2_cont = this._progress.FindById<ContainerNode>(@"btn_tier_2_cont");
			this._btn_tier_3_cont = this._progress.FindById<ContainerNode>(@"btn_tier_3_cont");
			this._btn_tier_4_cont = this._progress.FindById<ContainerNode>(@"btn_tier_4_cont");
			this._btn_tier_5_cont = this._progress.FindById<ContainerNode>(@"btn_tier_5_cont");
			// Color nodes inside the spins left, bonus total bet and bonus total win text
			// containers; the three texts below are searched from these.
			this._tf_spins_left_cont_cd = this._tf_spins_left_cont.FindById<ColorCorrectionNode>(@"tf_spins_left_cont_cd");
			this._tf_total_bet_cont_bonus_cd = this._tf_total_bet_cont_bonus.FindById<ColorCorrectionNode>(@"tf_total_bet_cont_bonus_cd");
			this._tf_total_win_cont_cd = this._tf_total_win_cont.FindById<ColorCorrectionNode>(@"tf_total_win_cont_cd");
			this._tf_spins_left = this._tf_spins_left_cont_cd.FindById<BitmapTextNode>(@"tf_spins_left");
			// Same id as _tf_total_bet, told apart by starting from the bonus color node.
			this._tf_total_bet_cont_bonus_cd_tf_total_bet = this._tf_total_bet_cont_bonus_cd.FindById<BitmapTextNode>(@"tf_total_bet");
			this._tf_total_win = this._tf_total_win_cont_cd.FindById<BitmapTextNode>(@"tf_total_win");
			// Each tier's button has the id "btn_tier"; the search must start from that tier's
			// container to get the right one.
			this._btn_tier_1_cont_btn_tier = this._btn_tier_1_cont.FindById<ButtonNode>(@"btn_tier");
			this._btn_tier_2_cont_btn_tier = this._btn_tier_2_cont.FindById<ButtonNode>(@"btn_tier");
			this._btn_tier_3_cont_btn_tier = this._btn_tier_3_cont.FindById<ButtonNode>(@"btn_tier");
			this._btn_tier_4_cont_btn_tier = this._btn_tier_4_cont.FindById<ButtonNode>(@"btn_tier");
			this._btn_tier_5_cont_btn_tier = this._btn_tier_5_cont.FindById<ButtonNode>(@"btn_tier");
			// Only tiers 4 and 5 get an instruction container lookup.
			this._btn_tier_4_cont_instruction_cont = this._btn_tier_4_cont.FindById<ControlNode>(@"instruction_cont");
			this._btn_tier_5_cont_instruction_cont = this._btn_tier_5_cont.FindById<ControlNode>(@"instruction_cont");
			// Color node ids include the tier number and are searched from each tier button.
			this._btn_tier_1_cd = this._btn_tier_1_cont_btn_tier.FindById<ColorCorrectionNode>(@"btn_tier_1_cd");
			this._btn_tier_2_cd = this._btn_tier_2_cont_btn_tier.FindById<ColorCorrectionNode>(@"btn_tier_2_cd");
			this._btn_tier_3_cd = this._btn_tier_3_cont_btn_tier.FindById<ColorCorrectionNode>(@"btn_tier_3_cd");
			this._btn_tier_4_cd = this._btn_tier_4_cont_btn_tier.FindById<ColorCorrectionNode>(@"btn_tier_4_cd");
			this._btn_tier_5_cd = this._btn_tier_5_cont_btn_tier.FindById<ColorCorrectionNode>(@"btn_tier_5_cd");
			// From here, each tier's jackpot, badge, text container, bet text, bounding rect and
			// sound are all searched from that tier's button.
			this._btn_tier_1_cont_btn_tier_jackpot = this._btn_tier_1_cont_btn_tier.FindById<ControlNode>(@"jackpot");
			this._btn_tier_2_cont_btn_tier_jackpot = this._btn_tier_2_cont_btn_tier.FindById<ControlNode>(@"jackpot");
			this._btn_tier_3_cont_btn_tier_jackpot = this._btn_tier_3_cont_btn_tier.FindById<ControlNode>(@"jackpot");
			this._btn_tier_4_cont_btn_tier_jackpot = this._btn_tier_4_cont_btn_tier.FindById<ControlNode>(@"jackpot");
			this._btn_tier_5_cont_btn_tier_jackpot = this._btn_tier_5_cont_btn_tier.FindById<ControlNode>(@"jackpot");
			this._btn_tier_1_cont_btn_tier_badge_cont = this._btn_tier_1_cont_btn_tier.FindById<ControlNode>(@"badge_cont");
			this._btn_tier_2_cont_btn_tier_badge_cont = this._btn_tier_2_cont_btn_tier.FindById<ControlNode>(@"badge_cont");
			this._btn_tier_3_cont_btn_tier_badge_cont = this._btn_tier_3_cont_btn_tier.FindById<ControlNode>(@"badge_cont");
			this._btn_tier_4_cont_btn_tier_badge_cont = this._btn_tier_4_cont_btn_tier.FindById<ControlNode>(@"badge_cont");
			this._btn_tier_5_cont_btn_tier_badge_cont = this._btn_tier_5_cont_btn_tier.FindById<ControlNode>(@"badge_cont");
			this._btn_tier_1_cont_btn_tier_tier_bet_text_cont = this._btn_tier_1_cont_btn_tier.FindById<ContainerNode>(@"tier_bet_text_cont");
			this._btn_tier_2_cont_btn_tier_tier_bet_text_cont = this._btn_tier_2_cont_btn_tier.FindById<ContainerNode>(@"tier_bet_text_cont");
			this._btn_tier_3_cont_btn_tier_tier_bet_text_cont = this._btn_tier_3_cont_btn_tier.FindById<ContainerNode>(@"tier_bet_text_cont");
			this._btn_tier_4_cont_btn_tier_tier_bet_text_cont = this._btn_tier_4_cont_btn_tier.FindById<ContainerNode>(@"tier_bet_text_cont");
			this._btn_tier_5_cont_btn_tier_tier_bet_text_cont = this._btn_tier_5_cont_btn_tier.FindById<ContainerNode>(@"tier_bet_text_cont");
			this._btn_tier_1_cont_btn_tier_tf_bet = this._btn_tier_1_cont_btn_tier.FindById<BitmapTextNode>(@"tf_bet");
			this._btn_tier_2_cont_btn_tier_tf_bet = this._btn_tier_2_cont_btn_tier.FindById<BitmapTextNode>(@"tf_bet");
			this._btn_tier_3_cont_btn_tier_tf_bet = this._btn_tier_3_cont_btn_tier.FindById<BitmapTextNode>(@"tf_bet");
			this._btn_tier_4_cont_btn_tier_tf_bet = this._btn_tier_4_cont_btn_tier.FindById<BitmapTextNode>(@"tf_bet");
			this._btn_tier_5_cont_btn_tier_tf_bet = this._btn_tier_5_cont_btn_tier.FindById<BitmapTextNode>(@"tf_bet");
			this._btn_tier_1_cont_btn_tier_bounding_rect = this._btn_tier_1_cont_btn_tier.FindById<ControlNode>(@"bounding_rect");
			this._btn_tier_2_cont_btn_tier_bounding_rect = this._btn_tier_2_cont_btn_tier.FindById<ControlNode>(@"bounding_rect");
			this._btn_tier_3_cont_btn_tier_bounding_rect = this._btn_tier_3_cont_btn_tier.FindById<ControlNode>(@"bounding_rect");
			this._btn_tier_4_cont_btn_tier_bounding_rect = this._btn_tier_4_cont_btn_tier.FindById<ControlNode>(@"bounding_rect");
			this._btn_tier_5_cont_btn_tier_bounding_rect = this._btn_tier_5_cont_btn_tier.FindById<ControlNode>(@"bounding_rect");
			this._btn_tier_1_cont_btn_tier_mc_sfxButtonSound = this._btn_tier_1_cont_btn_tier.FindById<SoundNode>(@"mc_sfxButtonSound");
			this._btn_tier_2_cont_btn_tier_mc_sfxButtonSound = this._btn_tier_2_cont_btn_tier.FindById<SoundNode>(@"mc_sfxButtonSound");
			this._btn_tier_3_cont_btn_tier_mc_sfxButtonSound = this._btn_tier_3_cont_btn_tier.FindById<SoundNode>(@"mc_sfxButtonSound");
			this._btn_tier_4_cont_btn_tier_mc_sfxButtonSound = this._btn_tier_4_cont_btn_tier.FindById<SoundNode>(@"mc_sfxButtonSound");
			this._btn_tier_5_cont_btn_tier_mc_sfxButtonSound = this._btn_tier_5_cont_btn_tier.FindById<SoundNode>(@"mc_sfxButtonSound");
			// The custom_bet_instruction nodes are searched from the two instruction containers
			// assigned above.
			this._btn_tier_4_cont_instruction_cont_custom_bet_instruction = this._btn_tier_4_cont_instruction_cont.FindById<ContainerNode>(@"custom_bet_instruction");
			this._btn_tier_5_cont_instruction_cont_custom_bet_instruction = this._btn_tier_5_cont_instruction_cont.FindById<ContainerNode>(@"custom_bet_instruction");
			// Third level under each tier: the badge searched from badge_cont, the color node from
			// the text container, and rect_source from the bounding rect.
			this._btn_tier_1_cont_btn_tier_badge_cont_badge = this._btn_tier_1_cont_btn_tier_badge_cont.FindById<ContainerNode>(@"badge");
			this._btn_tier_2_cont_btn_tier_badge_cont_badge = this._btn_tier_2_cont_btn_tier_badge_cont.FindById<ContainerNode>(@"badge");
			this._btn_tier_3_cont_btn_tier_badge_cont_badge = this._btn_tier_3_cont_btn_tier_badge_cont.FindById<ContainerNode>(@"badge");
			this._btn_tier_4_cont_btn_tier_badge_cont_badge = this._btn_tier_4_cont_btn_tier_badge_cont.FindById<ContainerNode>(@"badge");
			this._btn_tier_5_cont_btn_tier_badge_cont_badge = this._btn_tier_5_cont_btn_tier_badge_cont.FindById<ContainerNode>(@"badge");
			this._btn_tier_1_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd = this._btn_tier_1_cont_btn_tier_tier_bet_text_cont.FindById<ColorCorrectionNode>(@"tier_bet_text_cont_cd");
			this._btn_tier_2_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd = this._btn_tier_2_cont_btn_tier_tier_bet_text_cont.FindById<ColorCorrectionNode>(@"tier_bet_text_cont_cd");
			this._btn_tier_3_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd = this._btn_tier_3_cont_btn_tier_tier_bet_text_cont.FindById<ColorCorrectionNode>(@"tier_bet_text_cont_cd");
			this._btn_tier_4_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd = this._btn_tier_4_cont_btn_tier_tier_bet_text_cont.FindById<ColorCorrectionNode>(@"tier_bet_text_cont_cd");
			this._btn_tier_5_cont_btn_tier_tier_bet_text_cont_tier_bet_text_cont_cd = this._btn_tier_5_cont_btn_tier_tier_bet_text_cont.FindById<ColorCorrectionNode>(@"tier_bet_text_cont_cd");
			this._btn_tier_1_cont_btn_tier_bounding_rect_rect_source = this._btn_tier_1_cont_btn_tier_bounding_rect.FindById<ContainerNode>(@"rect_source");
			this._btn_tier_2_cont_btn_tier_bounding_rect_rect_source = this._btn_tier_2_cont_btn_tier_bounding_rect.FindById<ContainerNode>(@"rect_source");
			this._btn_tier_3_cont_btn_tier_bounding_rect_rect_source = this._btn_tier_3_cont_btn_tier_bounding_rect.FindById<ContainerNode>(@"rect_source");
			this._btn_tier_4_cont_btn_tier_bounding_rect_rect_source = this._btn_tier_4_cont_btn_tier_bounding_rect.FindById<ContainerNode>(@"rect_source");
			this._btn_tier_5_cont_btn_tier_bounding_rect_rect_source = this._btn_tier_5_cont_btn_tier_bounding_rect.FindById<ContainerNode>(@"rect_source");
			// Called last, so anything the base does at this point runs with every field above
			// already assigned.
			base.InitializeComponents();
		}
	}
}
