/*
 * Drives the pre-game card purchase popup loaded from a scene resource. InitializeComponents finds
 * each named node by id, and the public methods then switch tabs, fill texts and play transitions
 * by sending string events to those nodes' state machines. The constructor builds action tables
 * for four cards and five tournament lines, which the public methods index into. Clicks on the
 * cards, patterns, badge and continue buttons are re-raised as this class's own events, with the
 * card index attached. Each state helper has a sync form that fires the event directly and an
 * async form that returns the task from SendEventAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Fsm;
using Monosyne.Fsm.Transitions;
using Monosyne.V3.State;
using Monosyne.Scene.Components;
using Monosyne.Scene.Components.Extensions;
using Monosyne.Utils.Extensions;
using Monosyne.Scene.V3.Bodies;
using Monosyne.Utils;
using Monosyne.Content;
using Monosyne.Scene.Particles;
using Monosyne.Scene.V3.Textures;
using Monosyne.Scene.V3.Graphics;
using Monosyne.Renderers;
using Monosyne.RenderStates;
using Monosyne.Scene.V3.Texts;
using Monosyne.V3.Events;
using Monosyne.EventArgs;
using Monosyne.Timers.Bases;
using Monosyne.V3.Scene;
using Monosyne.Math;
using Monosyne.Actions.Default;
using Monosyne.Actions.Fixed2D;
using Monosyne.V3.Utils;
using Monosyne.Components.Texts;
using PackageAttributes;
using BB;
using BB.Assets;
using BB.Bingo.RoomBasis.PreGameRack.BingoPatterns;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Common.Models;
using BB.Features.Badges.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views
{
	/// <summary>
	/// Binds the view to its scene resource; every id passed to FindById in InitializeComponents is
	/// searched for in the node tree loaded from it.
	/// </summary>
	[SceneResource("builtin/bingo/select_cards", "popup#.object")]
	internal class PurchaseCardsView : UiControl, IPurchaseCardsView
	{
		/// <summary>
		/// Node references filled in by InitializeComponents, each found by id under a parent that
		/// is itself one of these fields, or under the root.
		/// </summary>
		private ControlNode _bg_states; private ControlNode _card_states; private ControlNode _mini_card; private ControlNode _second_chance; private ControlNode _second_chance_ph; private ButtonNode _btn; private ControlNode _container_card_0; private ControlNode _container_card_1; private ControlNode _container_card_2; private ControlNode _container_card_3; private SpriteNode _xp_icon; private BitmapTextNode _credit_text; private BitmapTextNode _xp_text; private BitmapTextNode _coins_text; private MultilineBitmapTextNode _patterns_text; private ButtonNode _win_patterns; private BitmapTextNode _new_cost_txt; private MultilineBitmapTextNode _message_txt; private BitmapTextNode _subheader_txt; private ControlNode _tip_box; private BitmapTextNode _bottom_txt; private ButtonNode _badge_btn; private ControlNode _item_0; private ControlNode _item_1; private ControlNode _item_2; private RenderStatesNode _subheader; private RenderStatesNode _minigame_placeholder; private RenderStatesNode _content_monkeyshakesthetree_ph; private RenderStatesNode _content_moleminer_ph; private RenderStatesNode _content_slots_ph; private ButtonNode _continue_btn; private ContainerNode _line_total; private ControlNode _line_4; private ControlNode _line_3; private ControlNode _line_2; private ControlNode _line_1; private ControlNode _line_0; private ControlNode _title_states; private ContainerNode _shadowcard_ph; private BitmapTextNode _second_chance_txt; private ControlNode _btn_states; private SoundNode _mc_sfxButtonSound; private ButtonNode _bundle_card0; private ButtonNode _bundle_card1; private ButtonNode _bundle_card2; private ButtonNode _bundle_card3; private ContainerNode _patterns_placeholder; private ButtonNode _tip_btn; private ContainerNode _badge_placeholder; private BitmapTextNode _events_subheader_txt; private BitmapTextNode _btn_txt; private BitmapTextNode _total_txt; private TtfTextNode2 _title_txt; private BitmapTextNode _counter_txt; private SoundNode _win_patterns_mc_sfxButtonSound; private SoundNode _continue_btn_mc_sfxButtonSound; private MultilineBitmapTextNode _item_0_txt_dsc_1; private MultilineBitmapTextNode _item_1_txt_dsc_1; private MultilineBitmapTextNode _item_2_txt_dsc_1; private RenderStatesNode _item_0_icon_ph; private RenderStatesNode _item_1_icon_ph; private RenderStatesNode _item_2_icon_ph;  private ControlNode _line_total_rewards; private ControlNode _line_4_rewards; private ControlNode _line_3_rewards; private ControlNode _line_2_rewards; private ControlNode _line_1_rewards; private ControlNode _line_0_rewards; private BitmapTextNode _line_4_win_amount_txt; private BitmapTextNode _line_3_win_amount_txt; private BitmapTextNode _line_2_win_amount_txt; private BitmapTextNode _line_1_win_amount_txt; private BitmapTextNode _line_0_win_amount_txt; private ControlNode _line_4_new_icon_states; private ControlNode _line_3_new_icon_states; private ControlNode _line_2_new_icon_states; private ControlNode _line_1_new_icon_states; private ControlNode _line_0_new_icon_states; private MultilineBitmapTextNode _tip_txt;  private ControlNode _bundle_card0_costs; private ControlNode _bundle_card1_costs; private ControlNode _bundle_card2_costs; private ControlNode _bundle_card3_costs; private BitmapTextNode _bundle_card0_costs_credits_text; private BitmapTextNode _bundle_card1_costs_credits_text; private BitmapTextNode _bundle_card2_costs_credits_text; private BitmapTextNode _bundle_card3_costs_credits_text; private BitmapTextNode _bundle_card0_costs_orig_credits_text; private BitmapTextNode _bundle_card1_costs_orig_credits_text; private BitmapTextNode _bundle_card2_costs_orig_credits_text; private BitmapTextNode _bundle_card3_costs_orig_credits_text; 
		/// <summary>
		/// Maps a reward type to five actions, one per tournament line, that switch that line's
		/// rewards node to its coin or credit look. Only Coins and Credits are keys, so
		/// ShowTournamentTab throws KeyNotFoundException for any other RewardType.
		/// </summary>
		private readonly Dictionary<RewardType, Action[]> _tournamentLineScoreTypeActionsMap; 
		/// <summary>
		/// Text renderers of the five win_amount_txt nodes; index i belongs to line_i, matching the
		/// index used by the action arrays below.
		/// </summary>
		private readonly ITextRenderer[] _tournamentlineTexts; 
		/// <summary>
		/// Per-line actions sending "win"; ShowTournamentTab runs entry i when a score exists for
		/// line i.
		/// </summary>
		private readonly Action[] _tournamentlineWinActions;
		/// <summary>
		/// Per-line actions sending "default"; used for lines that have no score.
		/// </summary>
		private readonly Action[] _tournamentlineDefaultActions;
		/// <summary>
		/// Per-line actions turning the "new" icon on; only the line holding the last score gets
		/// this.
		/// </summary>
		private readonly Action[] _newResultShowActions; 
		/// <summary>
		/// Per-line actions turning the "new" icon off; every line except the one holding the last
		/// score gets this.
		/// </summary>
		private readonly Action[] _newResultHideActions; 

		/// <summary>
		/// Style last applied by SetBackgroundStyle. It starts as Default, so a first call with
		/// Default returns early and sends nothing.
		/// </summary>
		private BackgroundStyleType _currentStyle = BackgroundStyleType.Default;
	
		/// <summary>
		/// Enable and disable actions for container_card_0..3, indexed like Cards so EnableCards
		/// and DisableCards can pair Cards[i] with entry i.
		/// </summary>
		private readonly Action[] _enableCardActions;
		private readonly Action[] _disableCardActions;
	
	   /// <summary>
	   /// Each event starts with a no-op handler, so the Invoke calls in the click forwarders never
	   /// run on a null delegate.
	   /// </summary>
	   public event System.Action PatternsButtonClicked = () => { };
		public event Action<int> CardClicked = a => { };

		public event Action BadgeClicked = () => { };

		public event Action ContinueClicked = () => { };

		/// <summary>
		/// Every node field read in this body must already be set by InitializeComponents, which
		/// this body does not call itself.
		/// </summary>
		public PurchaseCardsView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager) 
		{
			// The order fixes each card's index: position i is the value CardClicked reports and
			// the index that PlayChooseCardAnimationAsync, EnableCards and DisableCards use.
			Cards = new[] 
			{
				_bundle_card0, _bundle_card1, _bundle_card2, _bundle_card3
			};
			// Pairs each item's icon placeholder with its description text, in item_0..item_2
			// order.
			EventItems = new[]
			{
				new EventDetailsView(_item_0_icon_ph, _item_0_txt_dsc_1),
				new EventDetailsView(_item_1_icon_ph, _item_1_txt_dsc_1),
				new EventDetailsView(_item_2_icon_ph, _item_2_txt_dsc_1),
			};
		
			// Card clicks are hooked through lambdas that carry the card's index.
			SubscribeCardButtons(Cards);
			// Named handlers are used here so that OnDispose can detach exactly these three
			// subscriptions.
			_win_patterns.Clicked += OnPatternsButtonClicked;
			_badge_btn.Clicked += OnBadgeClicked;
			_continue_btn.Clicked += OnContinueClicked;

			// Keeps the text authored in the scene as the renderer's Format, then clears the
			// visible text. SetLevelText later writes into the same node.
			_message_txt.TextRenderer.Format = _message_txt.GetText();
			_message_txt.SetText(string.Empty);

			var lineScoreMap =
				new Dictionary<RewardType, Action[]>
				{
					{RewardType.Coins, new Action[]{Line_0_rewards_Coin, Line_1_rewards_Coin,  Line_2_rewards_Coin, Line_3_rewards_Coin, Line_4_rewards_Coin}},
					{RewardType.Credits, new Action[]{Line_0_rewards_Credit, Line_1_rewards_Credit,  Line_2_rewards_Credit, Line_3_rewards_Credit, Line_4_rewards_Credit}}
				};
		
			_tournamentLineScoreTypeActionsMap = lineScoreMap;
			// The four line tables below share the same index order as _tournamentlineTexts, so
			// entry i of each always refers to line_i.
			_tournamentlineWinActions = new Action[]{ Line_0_Win, Line_1_Win, Line_2_Win, Line_3_Win, Line_4_Win };
			_tournamentlineDefaultActions = new Action[]{Line_0_Default, Line_1_Default, Line_2_Default, Line_3_Default, Line_4_Default};
			_tournamentlineTexts = new[]{_line_0_win_amount_txt.TextRenderer, _line_1_win_amount_txt.TextRenderer, _line_2_win_amount_txt.TextRenderer, _line_3_win_amount_txt.TextRenderer, _line_4_win_amount_txt.TextRenderer};
			_newResultShowActions = new Action[]{Line_0_new_icon_states_On, Line_1_new_icon_states_On, Line_2_new_icon_states_On, Line_3_new_icon_states_On, Line_4_new_icon_states_On};
			_newResultHideActions = new Action[]{Line_0_new_icon_states_Off, Line_1_new_icon_states_Off, Line_2_new_icon_states_Off, Line_3_new_icon_states_Off, Line_4_new_icon_states_Off};
		
			// Four entries each, matching the length of Cards. EnableCards and DisableCards index
			// these with Cards' loop counter.
			_enableCardActions = new Action[] {Container_card_0_Enable,Container_card_1_Enable,Container_card_2_Enable,Container_card_3_Enable};
			_disableCardActions = new Action[]{Container_card_0_Disable,Container_card_1_Disable,Container_card_2_Disable,Container_card_3_Disable};
		}

		/// <summary>
		/// Three item views in item_0..item_2 order, built once in the constructor.
		/// </summary>
		public EventDetailsView[] EventItems { get; }
		public ButtonNode[] Cards { get; }
		/// <summary>
		/// The following accessors hand out the raw nodes, so other code can attach content or
		/// subscribe to clicks directly.
		/// </summary>
		public ButtonNode BadgeButton => _badge_btn;
		public ContainerNode BadgePlaceholder => _badge_placeholder;
		/// <summary>
		/// _minigame_placeholder is a RenderStatesNode, returned here as a ContainerNode.
		/// </summary>
		public ContainerNode MiniGamePlaceholder => _minigame_placeholder;
		public ContainerNode SecondChanceBadgePlaceholder => _second_chance_ph;
		public MultilineBitmapTextNode TipTextNode => _tip_txt;
		public ButtonNode TipBoxButton => _tip_btn;
		/// <summary>
		/// The info button whose icon is switched through _btn_states and whose visibility is
		/// switched through the Btn_* helpers.
		/// </summary>
		public ButtonNode InfoButton => _btn;
		public ContainerNode PatternsPlaceholder => _patterns_placeholder;

		/// <summary>
		/// Only toggles Content visibility; no state machine receives an event, so the tab and
		/// button states stay as they were.
		/// </summary>
		public void Show()
		{
			Content.Visible = true;
		}

		public void Hide()
		{
			Content.Visible = false;
		}

		/// <summary>
		/// Plays the pick animation on the chosen card and the hide animation on all others at
		/// once. It then sets the mini card to the matching slot.
		/// </summary>
		public async Task PlayChooseCardAnimationAsync(int selectedIndex)
		{
			// The info button is hidden first, so it is not shown during the card animation.
			Btn_Hide();
			var actions = new AbstractIntervalAction[Cards.Length];
			for (var i = 0; i < Cards.Length; i++)
			{
				// Each card gets its own interval action. With selectedIndex 2, card 2 gets "pick"
				// and cards 0, 1 and 3 get "hide". An index outside 0..3 makes every card play
				// "hide".
				actions[i] = Cards[i].ChangeStateAndWait(i == selectedIndex ? "pick" : "hide");
			}

			// Runs all card actions in parallel on the content's frame pulse, and resumes once the
			// whole parallel interval has finished.
			await new ParallelInterval(actions).StartActionAsync(Content.GetFramePulse());
			// Goes to the state with ToState rather than sending an event. The name is one-based:
			// selectedIndex 2 gives "show_card_3".
			_mini_card.ToState($"show_card_{selectedIndex + 1}");
		}

		/// <summary>
		/// Returns the popup to the card-selection layout. It puts the panel in its cards state and
		/// every bundle card in "up", which also undoes the pick and hide from
		/// PlayChooseCardAnimationAsync. It then empties the mini card and resets the info button
		/// to its info icon and up state.
		/// </summary>
		public void Reset()
		{
			Card_states_Cards();
			Bundle_card0_Up();
			Bundle_card1_Up();
			Bundle_card2_Up();
			Bundle_card3_Up();
			Mini_card_Empty();
			
			Btn_states_Info();
			Btn_Up();
		}
		
		/// <summary>
		/// Hides the cards, shows the payouts panel, and swaps the info button to its close icon
		/// through the hide-and-show sequence.
		/// </summary>
		public void ShowNewSegmentInfoTab()
		{
			Card_states_CardsHide();
			Card_states_PayoutsShow();
			ChangeButtonState(Btn_states_Close);
		}

		/// <summary>
		/// Hides the cards and swaps the info button to close, without sending any show event for
		/// the info panel.
		/// </summary>
		public void ShowInformationTab()
		{
			Card_states_CardsHide();
			ChangeButtonState(Btn_states_Close);
		}

		/// <summary>
		/// Returns to the cards view from whichever panel is open. It does nothing while the
		/// "cards" state has not exited.
		/// </summary>
		public void ShowSelectCardsTab()
		{
			// The check on the "cards" state's status keeps a call made while the cards are
			// already up from sending hide events to panels that are not active.
			if (_card_states.StateMachine.FindStateById("cards").Status == StateStatus.Exited)
			{
				// Active panels are checked in the order info, payouts, tournament, and only the
				// first match is handled.
				if (_card_states.StateMachine.GetActiveStates().Any(s => s.Id == "info"))
				{
					// Info and payouts are closed with their own hide events, and the button
					// returns to its info icon through ChangeButtonState.
					Card_states_InfoHide();
					ChangeButtonState(Btn_states_Info);
				} 
				else if (_card_states.StateMachine.GetActiveStates().Any(s => s.Id == "payouts"))
				{
					Card_states_PayoutsHide();
					ChangeButtonState(Btn_states_Info);
				}
				else if (_card_states.StateMachine.GetActiveStates().Any(s => s.Id == "tournament"))
				{
					// The tournament panel is left by sending "cards" directly. The button is
					// reset right away without the hide-and-show sequence, since ShowTournamentTab
					// had emptied it.
					Card_states_Cards();
					Btn_states_Info();
					Btn_Up();	
				} 
			}
		}

		/// <summary>
		/// Disables the badge button before the transition starts, then returns the task of the
		/// "pregame_tips" event so callers can await it.
		/// </summary>
		public Task ShowWaitGameTabAsync()
		{
			_badge_btn.Disabled = true;
			return Card_states_PregameTips_Async();
		}

		public void SetXpText(string text)
		{
			_xp_text.SetText(text);
		}

		public void SetCoinsText(string text)
		{
			_coins_text.SetText(text);
		}

		public void SetCreditsText(string text)
		{
			_credit_text.SetText(text);
		}

		public void SetNewCardCost(string text)
		{
			_new_cost_txt.SetText(text);
		}

		/// <summary>
		/// Writes into _message_txt, whose scene text was kept as the renderer's Format in the
		/// constructor.
		/// </summary>
		public void SetLevelText(string text)
		{
			_message_txt.SetText(text);
		}

		/// <summary>
		/// Pushes PurchaseCardInfo data into the four bundle cards through FillCard, one call per
		/// card with that card's text nodes and costs-state actions. An empty array throws
		/// IndexOutOfRangeException on index 0.
		/// </summary>
		public void FillCards(PurchaseCardInfo[] cardsInfo)
		{
			FillCard(cardsInfo[0], _bundle_card0_costs_orig_credits_text, _bundle_card0_costs_credits_text, Bundle_card0_costs_FreeRound, Bundle_card0_costs_FreeLabel, Bundle_card0_costs_Sale, Bundle_card0_costs_Cost);
			FillCard(cardsInfo[0], _bundle_card1_costs_orig_credits_text, _bundle_card1_costs_credits_text, Bundle_card1_costs_FreeRound, Bundle_card1_costs_FreeLabel, Bundle_card1_costs_Sale, Bundle_card1_costs_Cost);
			FillCard(cardsInfo[0], _bundle_card2_costs_orig_credits_text, _bundle_card2_costs_credits_text, Bundle_card2_costs_FreeRound, Bundle_card2_costs_FreeLabel, Bundle_card2_costs_Sale, Bundle_card2_costs_Cost);
			FillCard(cardsInfo[0], _bundle_card3_costs_orig_credits_text, _bundle_card3_costs_credits_text, Bundle_card3_costs_FreeRound, Bundle_card3_costs_FreeLabel, Bundle_card3_costs_Sale, Bundle_card3_costs_Cost);
		}

		/// <summary>
		/// For each card, sets the button's widget state and sends "enable" to the card's
		/// container, so input and visuals change together.
		/// </summary>
		public void EnableCards()
		{
			for (var i = 0; i < Cards.Length; ++i)
			{
				Cards[i].WidgetState = WidgetState.Enabled;
				_enableCardActions[i]();
			}
		}

		/// <summary>
		/// Mirror of EnableCards: disables each card button and sends "disable" to its container.
		/// </summary>
		public void DisableCards()
		{
			for (var i = 0; i < Cards.Length; ++i)
			{
				Cards[i].WidgetState = WidgetState.Disabled;
				_disableCardActions[i]();
			}
		}

		/// <summary>
		/// Switches the title to its default layout before setting the text, so the tournament
		/// counter layout is not left in place.
		/// </summary>
		public void SetHeaderText(string text)
		{
			Title_states_Default();
			_title_txt.SetText(text);
		}

		/// <summary>
		/// Uses the tournament title layout, which shows counter_txt next to the title. The count
		/// is written as a plain integer string.
		/// </summary>
		public void SetTournamentHeaderText(string text, int count)
		{
			Title_states_TournamentTitle();
			_title_txt.SetText(text);
			_counter_txt.SetText(count.ToString());
		}

		/// <summary>
		/// The same text goes to both subheader nodes, which SetHeaderTextColor also colours
		/// together.
		/// </summary>
		public void SetSubHeaderText(string text)
		{
			_subheader_txt.SetText(text);
			_events_subheader_txt.SetText(text);
		}

		public void SetBottomText(string text)
		{
			_bottom_txt.SetText(text);
		}

		/// <summary>
		/// Applies a background style only when it differs from the last one recorded in
		/// _currentStyle.
		/// </summary>
		public void SetBackgroundStyle(BackgroundStyleType styleType)
		{
			// An unchanged style returns here, so repeated calls send no background events and
			// leave the header colour untouched.
			if (_currentStyle == styleType)
			{
				return;
			}
			
			if (styleType == BackgroundStyleType.Default)
			{
				SetEventStyle();
			}
			else
			{
				SetDefaultStyle();
			}

			// The requested style is recorded whichever branch ran, and the next call compares
			// against it.
			_currentStyle = styleType;
		}

		/// <summary>
		/// Shows the event panel and gives the info button its event-close icon. Unlike
		/// ChangeButtonState, the button is shown right away without first waiting for a hide.
		/// </summary>
		public void ShowEventsInfo()
		{
			Card_states_EventShow();
			Btn_states_EventClose();
			Btn_Show();
		}

		/// <summary>
		/// Hides the event panel and puts the info button back to its info icon, again without the
		/// wait.
		/// </summary>
		public void HideEventsInfo()
		{
			Card_states_EventHide();
			Btn_states_Info();
			Btn_Show();
		}

		/// <summary>
		/// Uses FitText rather than SetText for the patterns text node.
		/// </summary>
		public void SetPatternsText(string patternsText)
		{
			_patterns_text.FitText(patternsText);
		}

		public void ShowTipBox()
		{
			Tip_box_Show();
		}

		public void HideTipBox()
		{
			Tip_box_Hide();
		}

		/// <summary>
		/// Returns the task of the minigame transition so callers can wait for it before touching
		/// the minigame placeholder.
		/// </summary>
		public Task ShowMiniGameAsync()
		{
			return Card_states_MinigameShow_Async();
		}

		public Task HideMiniGameAsync()
		{
			return Card_states_MinigameHide_Async();
		}

		/// <summary>
		/// Fills the five tournament lines from scores, where line i shows scores[i], and writes
		/// the total of all scores.
		/// </summary>
		public void ShowTournamentTab(RewardType scoreType, int[] scores)
		{
			// Empties the info button, since this panel has no info or close action;
			// ShowSelectCardsTab restores the button when leaving it.
			Btn_Empty();
			Card_states_Tournament();
			var textCount = _tournamentlineTexts.Length;
			var scoreCount = scores.Length;
			// Throws KeyNotFoundException for a score type other than Coins or Credits, before any
			// line is touched.
			var actions = _tournamentLineScoreTypeActionsMap[scoreType];
			// Loops over the five text renderers, not over scores. With more than five scores the
			// extra ones get no line but still count in the total.
			for (var i = 0; i < textCount; i++)
			{
				actions[i]();
				if (i < scoreCount)
				{
					// A line with a score plays its win look and shows the value through
					// ToCommaSeparatedString.
					_tournamentlineWinActions[i]();
					_tournamentlineTexts[i].Text = scores[i].ToCommaSeparatedString();
				}
				else
				{
					// Lines past the last score fall back to default and keep whatever text they
					// had before.
					_tournamentlineDefaultActions[i]();
				}

				if (i == scoreCount - 1)
				{
					_newResultShowActions[i]();
				}
				else
				{
					_newResultHideActions[i]();
				}
			}
		
			// The sum covers the whole scores array: for {100, 250} it is 350. An empty array
			// gives 0.
			_total_txt.SetText(scores.Sum().ToCommaSeparatedString());
		}
	
		/// <summary>
		/// Sets the same colour on both subheader texts so they stay matched.
		/// </summary>
		private void SetHeaderTextColor(Color color)
		{
			_subheader_txt.TransformModel.Color = color;
			_events_subheader_txt.TransformModel.Color = color;
		}

		/// <summary>
		/// Detaches the three named handlers attached in the constructor.
		/// </summary>
		protected override void OnDispose()
		{
			_win_patterns.Clicked -= OnPatternsButtonClicked;
			_badge_btn.Clicked -= OnBadgeClicked;
			_continue_btn.Clicked -= OnContinueClicked;
		}
	
		/// <summary>
		/// Attaches one lambda per card that raises CardClicked with the card's index.
		/// </summary>
		private void SubscribeCardButtons(ButtonNode[] cards)
		{
			for (var i = 0; i < cards.Length; i++)
			{
				// The for-loop variable is shared across iterations, so without this copy every
				// handler would read its final value: 4 for four cards.
				var cardIndex = i;
				cards[i].Clicked += () => { CardClicked.Invoke(cardIndex); };
			}
		}

		/// <summary>
		/// Hides the info button, waits for the hide to finish, applies the new icon state, then
		/// shows the button again, so the icon swap happens while the button is hidden. Callers do
		/// not wait for this sequence to complete.
		/// </summary>
		private async void ChangeButtonState(Action state)
		{
			await Btn_Hide_Async();
			state();
			Btn_Show();
		}

		private void OnPatternsButtonClicked()
		{
			PatternsButtonClicked.Invoke();
		}

		/// <summary>
		/// Picks one costs state for a card and writes its two price texts.
		/// </summary>
		private void FillCard(PurchaseCardInfo cardInfo, BitmapTextNode originCostNode, BitmapTextNode costNode, Action freeRound, Action freeLabel, Action sale, Action cost)
		{
			// Checks run in a fixed order: free card, then sale, then zero total, then plain cost.
			// A card that is neither free nor on sale with TotalCost 0 gets "free_label". A free
			// card on sale still gets "free_round".
			if (cardInfo.IsFreeCard)
			{
				freeRound();
			}
			else if (cardInfo.IsSale)
			{
				sale();
			}
			else if (cardInfo.TotalCost == 0)
			{
				freeLabel();
			}
			else
			{
				cost();
			}

			// Both texts are written whichever state was chosen, so a hidden price node still
			// holds the latest values.
			originCostNode.SetText(cardInfo.OriginCost.ToString());
			costNode.SetText(cardInfo.TotalCost.ToString());
		}

		private void OnBadgeClicked()
		{
			BadgeClicked.Invoke();
		}

		private void OnContinueClicked()
		{
			ContinueClicked.Invoke();
		}

		/// <summary>
		/// Sends the event background and colours both subheaders red.
		/// </summary>
		private void SetEventStyle()
		{
			Bg_states_Event();
			SetHeaderTextColor(Monosyne.Color.Red);
		}
		
		/// <summary>
		/// Sets the subheaders to black and picks the background event based on whether the event
		/// background is currently showing.
		/// </summary>
		private void SetDefaultStyle()
		{
			// While the "event" background state is entered, "border" is sent instead of
			// "default". Otherwise the plain default background is requested.
			if (_bg_states.StateMachine.FindStateById("event").Status == StateStatus.Entered)
			{
				Bg_states_Border();
			}
			else
			{
				Bg_states_Default();
			}
			
			SetHeaderTextColor(Color.Black);
		}

		/// <summary>
		/// Background state helpers. Each pair sends the same event to _bg_states, the sync form
		/// directly and the async form through SendEventAsync, whose task can be awaited.
		/// </summary>
		private void Bg_states_Default()
		{
			_bg_states.StateMachine.SendEvent("default");
		}

		private Task Bg_states_Default_Async()
		{
			return SendEventAsync(_bg_states, "default");
		}

		private void Bg_states_Event()
		{
			_bg_states.StateMachine.SendEvent("event");
		}

		private Task Bg_states_Event_Async()
		{
			return SendEventAsync(_bg_states, "event");
		}

		private void Bg_states_Border()
		{
			_bg_states.StateMachine.SendEvent("border");
		}

		private Task Bg_states_Border_Async()
		{
			return SendEventAsync(_bg_states, "border");
		}

		/// <summary>
		/// Card panel state helpers. Panels use separate show, steady and hide events (for example
		/// "info_show", "info", "info_hide"); ShowSelectCardsTab checks active state ids against
		/// the steady names.
		/// </summary>
		private void Card_states_Cards()
		{
			_card_states.StateMachine.SendEvent("cards");
		}

		private Task Card_states_Cards_Async()
		{
			return SendEventAsync(_card_states, "cards");
		}

		private void Card_states_CardsHide()
		{
			_card_states.StateMachine.SendEvent("cards_hide");
		}

		private Task Card_states_CardsHide_Async()
		{
			return SendEventAsync(_card_states, "cards_hide");
		}

		private void Card_states_InfoShow()
		{
			_card_states.StateMachine.SendEvent("info_show");
		}

		private Task Card_states_InfoShow_Async()
		{
			return SendEventAsync(_card_states, "info_show");
		}

		private void Card_states_Info()
		{
			_card_states.StateMachine.SendEvent("info");
		}

		private Task Card_states_Info_Async()
		{
			return SendEventAsync(_card_states, "info");
		}

		private void Card_states_InfoHide()
		{
			_card_states.StateMachine.SendEvent("info_hide");
		}

		private Task Card_states_InfoHide_Async()
		{
			return SendEventAsync(_card_states, "info_hide");
		}

		private void Card_states_CardsShow()
		{
			_card_states.StateMachine.SendEvent("cards_show");
		}

		private Task Card_states_CardsShow_Async()
		{
			return SendEventAsync(_card_states, "cards_show");
		}

		private void Card_states_PregameTips()
		{
			_card_states.StateMachine.SendEvent("pregame_tips");
		}

		private Task Card_states_PregameTips_Async()
		{
			return SendEventAsync(_card_states, "pregame_tips");
		}

		private void Card_states_EventShow()
		{
			_card_states.StateMachine.SendEvent("event_show");
		}

		private Task Card_states_EventShow_Async()
		{
			return SendEventAsync(_card_states, "event_show");
		}

		private void Card_states_Event()
		{
			_card_states.StateMachine.SendEvent("event");
		}

		private Task Card_states_Event_Async()
		{
			return SendEventAsync(_card_states, "event");
		}

		private void Card_states_EventHide()
		{
			_card_states.StateMachine.SendEvent("event_hide");
		}

		private Task Card_states_EventHide_Async()
		{
			return SendEventAsync(_card_states, "event_hide");
		}

		private void Card_states_MinigameShow()
		{
			_card_states.StateMachine.SendEvent("minigame_show");
		}

		private Task Card_states_MinigameShow_Async()
		{
			return SendEventAsync(_card_states, "minigame_show");
		}

		/// <summary>
		/// Sent by HideMiniGameAsync, whose caller receives this task.
		/// </summary>
		private void Card_states_MinigameHide()
		{
			_card_states.StateMachine.SendEvent("minigame_hide");
		}

		private Task Card_states_MinigameHide_Async()
		{
			return SendEventAsync(_card_states, "minigame_hide");
		}

		private void Card_states_PayoutsShow()
		{
			_card_states.StateMachine.SendEvent("payouts_show");
		}

		private Task Card_states_PayoutsShow_Async()
		{
			return SendEventAsync(_card_states, "payouts_show");
		}

		private void Card_states_Payouts()
		{
			_card_states.StateMachine.SendEvent("payouts");
		}

		private Task Card_states_Payouts_Async()
		{
			return SendEventAsync(_card_states, "payouts");
		}

		private void Card_states_PayoutsHide()
		{
			_card_states.StateMachine.SendEvent("payouts_hide");
		}

		private Task Card_states_PayoutsHide_Async()
		{
			return SendEventAsync(_card_states, "payouts_hide");
		}

		/// <summary>
		/// Sent by ShowTournamentTab before the lines are filled; ShowSelectCardsTab checks for the
		/// "tournament" state id when leaving it.
		/// </summary>
		private void Card_states_Tournament()
		{
			_card_states.StateMachine.SendEvent("tournament");
		}

		private Task Card_states_Tournament_Async()
		{
			return SendEventAsync(_card_states, "tournament");
		}

		/// <summary>
		/// Container enable and disable helpers. The sync forms are stored in _enableCardActions
		/// and _disableCardActions at index 0.
		/// </summary>
		private void Container_card_0_Enable()
		{
			_container_card_0.StateMachine.SendEvent("enable");
		}

		private Task Container_card_0_Enable_Async()
		{
			return SendEventAsync(_container_card_0, "enable");
		}

		private void Container_card_0_Disable()
		{
			_container_card_0.StateMachine.SendEvent("disable");
		}

		private Task Container_card_0_Disable_Async()
		{
			return SendEventAsync(_container_card_0, "disable");
		}

		/// <summary>
		/// Bundle card helpers for "up", "hide" and "pick"; Reset uses "up".
		/// PlayChooseCardAnimationAsync uses ChangeStateAndWait with the same "pick" and "hide"
		/// names instead of these.
		/// </summary>
		private void Bundle_card0_Up()
		{
			_bundle_card0.StateMachine.SendEvent("up");
		}

		private Task Bundle_card0_Up_Async()
		{
			return SendEventAsync(_bundle_card0, "up");
		}

		private void Bundle_card0_Hide()
		{
			_bundle_card0.StateMachine.SendEvent("hide");
		}

		private Task Bundle_card0_Hide_Async()
		{
			return SendEventAsync(_bundle_card0, "hide");
		}

		private void Bundle_card0_Pick()
		{
			_bundle_card0.StateMachine.SendEvent("pick");
		}

		private Task Bundle_card0_Pick_Async()
		{
			return SendEventAsync(_bundle_card0, "pick");
		}

		/// <summary>
		/// Costs state helpers for card 0. FillCards passes the sync forms to FillCard as the cost,
		/// free_label, free_round and sale actions.
		/// </summary>
		private void Bundle_card0_costs_Cost()
		{
			_bundle_card0_costs.StateMachine.SendEvent("cost");
		}

		private Task Bundle_card0_costs_Cost_Async()
		{
			return SendEventAsync(_bundle_card0_costs, "cost");
		}

		private void Bundle_card0_costs_FreeLabel()
		{
			_bundle_card0_costs.StateMachine.SendEvent("free_label");
		}

		private Task Bundle_card0_costs_FreeLabel_Async()
		{
			return SendEventAsync(_bundle_card0_costs, "free_label");
		}

		private void Bundle_card0_costs_FreeRound()
		{
			_bundle_card0_costs.StateMachine.SendEvent("free_round");
		}

		private Task Bundle_card0_costs_FreeRound_Async()
		{
			return SendEventAsync(_bundle_card0_costs, "free_round");
		}

		private void Bundle_card0_costs_Sale()
		{
			_bundle_card0_costs.StateMachine.SendEvent("sale");
		}

		private Task Bundle_card0_costs_Sale_Async()
		{
			return SendEventAsync(_bundle_card0_costs, "sale");
		}

		/// <summary>
		/// Same enable and disable pair for container_card_1, stored at index 1 of the card action
		/// arrays.
		/// </summary>
		private void Container_card_1_Enable()
		{
			_container_card_1.StateMachine.SendEvent("enable");
		}

		private Task Container_card_1_Enable_Async()
		{
			return SendEventAsync(_container_card_1, "enable");
		}

		private void Container_card_1_Disable()
		{
			_container_card_1.StateMachine.SendEvent("disable");
		}

		private Task Container_card_1_Disable_Async()
		{
			return SendEventAsync(_container_card_1, "disable");
		}

		private void Bundle_card1_Up()
		{
			_bundle_card1.StateMachine.SendEvent("up");
		}

		private Task Bundle_card1_Up_Async()
		{
			return SendEventAsync(_bundle_card1, "up");
		}

		private void Bundle_card1_Hide()
		{
			_bundle_card1.StateMachine.SendEvent("hide");
		}

		private Task Bundle_card1_Hide_Async()
		{
			return SendEventAsync(_bundle_card1, "hide");
		}

		private void Bundle_card1_Pick()
		{
			_bundle_card1.StateMachine.SendEvent("pick");
		}

		private Task Bundle_card1_Pick_Async()
		{
			return SendEventAsync(_bundle_card1, "pick");
		}

		private void Bundle_card1_costs_Cost()
		{
			_bundle_card1_costs.StateMachine.SendEvent("cost");
		}

		private Task Bundle_card1_costs_Cost_Async()
		{
			return SendEventAsync(_bundle_card1_costs, "cost");
		}

		private void Bundle_card1_costs_FreeLabel()
		{
			_bundle_card1_costs.StateMachine.SendEvent("free_label");
		}

		private Task Bundle_card1_costs_FreeLabel_Async()
		{
			return SendEventAsync(_bundle_card1_costs, "free_label");
		}

		private void Bundle_card1_costs_FreeRound()
		{
			_bundle_card1_costs.StateMachine.SendEvent("free_round");
		}

		private Task Bundle_card1_costs_FreeRound_Async()
		{
			return SendEventAsync(_bundle_card1_costs, "free_round");
		}

		private void Bundle_card1_costs_Sale()
		{
			_bundle_card1_costs.StateMachine.SendEvent("sale");
		}

		private Task Bundle_card1_costs_Sale_Async()
		{
			return SendEventAsync(_bundle_card1_costs, "sale");
		}

		/// <summary>
		/// Same enable and disable pair for container_card_2, stored at index 2.
		/// </summary>
		private void Container_card_2_Enable()
		{
			_container_card_2.StateMachine.SendEvent("enable");
		}

		private Task Container_card_2_Enable_Async()
		{
			return SendEventAsync(_container_card_2, "enable");
		}

		private void Container_card_2_Disable()
		{
			_container_card_2.StateMachine.SendEvent("disable");
		}

		private Task Container_card_2_Disable_Async()
		{
			return SendEventAsync(_container_card_2, "disable");
		}

		private void Bundle_card2_Up()
		{
			_bundle_card2.StateMachine.SendEvent("up");
		}

		private Task Bundle_card2_Up_Async()
		{
			return SendEventAsync(_bundle_card2, "up");
		}

		private void Bundle_card2_Hide()
		{
			_bundle_card2.StateMachine.SendEvent("hide");
		}

		private Task Bundle_card2_Hide_Async()
		{
			return SendEventAsync(_bundle_card2, "hide");
		}

		private void Bundle_card2_Pick()
		{
			_bundle_card2.StateMachine.SendEvent("pick");
		}

		private Task Bundle_card2_Pick_Async()
		{
			return SendEventAsync(_bundle_card2, "pick");
		}

		private void Bundle_card2_costs_Cost()
		{
			_bundle_card2_costs.StateMachine.SendEvent("cost");
		}

		private Task Bundle_card2_costs_Cost_Async()
		{
			return SendEventAsync(_bundle_card2_costs, "cost");
		}

		private void Bundle_card2_costs_FreeLabel()
		{
			_bundle_card2_costs.StateMachine.SendEvent("free_label");
		}

		private Task Bundle_card2_costs_FreeLabel_Async()
		{
			return SendEventAsync(_bundle_card2_costs, "free_label");
		}

		private void Bundle_card2_costs_FreeRound()
		{
			_bundle_card2_costs.StateMachine.SendEvent("free_round");
		}

		private Task Bundle_card2_costs_FreeRound_Async()
		{
			return SendEventAsync(_bundle_card2_costs, "free_round");
		}

		private void Bundle_card2_costs_Sale()
		{
			_bundle_card2_costs.StateMachine.SendEvent("sale");
		}

		private Task Bundle_card2_costs_Sale_Async()
		{
			return SendEventAsync(_bundle_card2_costs, "sale");
		}

		/// <summary>
		/// Same enable and disable pair for container_card_3, stored at index 3.
		/// </summary>
		private void Container_card_3_Enable()
		{
			_container_card_3.StateMachine.SendEvent("enable");
		}

		private Task Container_card_3_Enable_Async()
		{
			return SendEventAsync(_container_card_3, "enable");
		}

		private void Container_card_3_Disable()
		{
			_container_card_3.StateMachine.SendEvent("disable");
		}

		private Task Container_card_3_Disable_Async()
		{
			return SendEventAsync(_container_card_3, "disable");
		}

		private void Bundle_card3_Up()
		{
			_bundle_card3.StateMachine.SendEvent("up");
		}

		private Task Bundle_card3_Up_Async()
		{
			return SendEventAsync(_bundle_card3, "up");
		}

		private void Bundle_card3_Hide()
		{
			_bundle_card3.StateMachine.SendEvent("hide");
		}

		private Task Bundle_card3_Hide_Async()
		{
			return SendEventAsync(_bundle_card3, "hide");
		}

		private void Bundle_card3_Pick()
		{
			_bundle_card3.StateMachine.SendEvent("pick");
		}

		private Task Bundle_card3_Pick_Async()
		{
			return SendEventAsync(_bundle_card3, "pick");
		}

		private void Bundle_card3_costs_Cost()
		{
			_bundle_card3_costs.StateMachine.SendEvent("cost");
		}

		private Task Bundle_card3_costs_Cost_Async()
		{
			return SendEventAsync(_bundle_card3_costs, "cost");
		}

		private void Bundle_card3_costs_FreeLabel()
		{
			_bundle_card3_costs.StateMachine.SendEvent("free_label");
		}

		private Task Bundle_card3_costs_FreeLabel_Async()
		{
			return SendEventAsync(_bundle_card3_costs, "free_label");
		}

		private void Bundle_card3_costs_FreeRound()
		{
			_bundle_card3_costs.StateMachine.SendEvent("free_round");
		}

		private Task Bundle_card3_costs_FreeRound_Async()
		{
			return SendEventAsync(_bundle_card3_costs, "free_round");
		}

		private void Bundle_card3_costs_Sale()
		{
			_bundle_card3_costs.StateMachine.SendEvent("sale");
		}

		private Task Bundle_card3_costs_Sale_Async()
		{
			return SendEventAsync(_bundle_card3_costs, "sale");
		}

		private void Win_patterns_Up()
		{
			_win_patterns.StateMachine.SendEvent("up");
		}

		private Task Win_patterns_Up_Async()
		{
			return SendEventAsync(_win_patterns, "up");
		}

		/// <summary>
		/// Tip box helpers; ShowTipBox and HideTipBox call the sync "show" and "hide" forms.
		/// </summary>
		private void Tip_box_Empty()
		{
			_tip_box.StateMachine.SendEvent("empty");
		}

		private Task Tip_box_Empty_Async()
		{
			return SendEventAsync(_tip_box, "empty");
		}

		private void Tip_box_Show()
		{
			_tip_box.StateMachine.SendEvent("show");
		}

		private Task Tip_box_Show_Async()
		{
			return SendEventAsync(_tip_box, "show");
		}

		private void Tip_box_Hide()
		{
			_tip_box.StateMachine.SendEvent("hide");
		}

		private Task Tip_box_Hide_Async()
		{
			return SendEventAsync(_tip_box, "hide");
		}

		private void Tip_btn_Up()
		{
			_tip_btn.StateMachine.SendEvent("up");
		}

		private Task Tip_btn_Up_Async()
		{
			return SendEventAsync(_tip_btn, "up");
		}

		private void Badge_btn_Up()
		{
			_badge_btn.StateMachine.SendEvent("up");
		}

		private Task Badge_btn_Up_Async()
		{
			return SendEventAsync(_badge_btn, "up");
		}

		/// <summary>
		/// Per-item event helpers for item_0..item_2, using the same event_show, static and
		/// event_hide names as the card panel.
		/// </summary>
		private void Item_0_EventShow()
		{
			_item_0.StateMachine.SendEvent("event_show");
		}

		private Task Item_0_EventShow_Async()
		{
			return SendEventAsync(_item_0, "event_show");
		}

		private void Item_0_Static()
		{
			_item_0.StateMachine.SendEvent("static");
		}

		private Task Item_0_Static_Async()
		{
			return SendEventAsync(_item_0, "static");
		}

		private void Item_0_EventHide()
		{
			_item_0.StateMachine.SendEvent("event_hide");
		}

		private Task Item_0_EventHide_Async()
		{
			return SendEventAsync(_item_0, "event_hide");
		}

		private void Item_1_EventShow()
		{
			_item_1.StateMachine.SendEvent("event_show");
		}

		private Task Item_1_EventShow_Async()
		{
			return SendEventAsync(_item_1, "event_show");
		}

		private void Item_1_Static()
		{
			_item_1.StateMachine.SendEvent("static");
		}

		private Task Item_1_Static_Async()
		{
			return SendEventAsync(_item_1, "static");
		}

		private void Item_1_EventHide()
		{
			_item_1.StateMachine.SendEvent("event_hide");
		}

		private Task Item_1_EventHide_Async()
		{
			return SendEventAsync(_item_1, "event_hide");
		}

		private void Item_2_EventShow()
		{
			_item_2.StateMachine.SendEvent("event_show");
		}

		private Task Item_2_EventShow_Async()
		{
			return SendEventAsync(_item_2, "event_show");
		}

		private void Item_2_Static()
		{
			_item_2.StateMachine.SendEvent("static");
		}

		private Task Item_2_Static_Async()
		{
			return SendEventAsync(_item_2, "static");
		}

		private void Item_2_EventHide()
		{
			_item_2.StateMachine.SendEvent("event_hide");
		}

		private Task Item_2_EventHide_Async()
		{
			return SendEventAsync(_item_2, "event_hide");
		}

		private void Continue_btn_Up()
		{
			_continue_btn.StateMachine.SendEvent("up");
		}

		private Task Continue_btn_Up_Async()
		{
			return SendEventAsync(_continue_btn, "up");
		}

		/// <summary>
		/// Helpers for the total line's rewards node. They send the same coin and credit events
		/// that the per-line helpers below send to each line.
		/// </summary>
		private void Line_total_rewards_Coin()
		{
			_line_total_rewards.StateMachine.SendEvent("coin");
		}

		private Task Line_total_rewards_Coin_Async()
		{
			return SendEventAsync(_line_total_rewards, "coin");
		}

		private void Line_total_rewards_Credit()
		{
			_line_total_rewards.StateMachine.SendEvent("credit");
		}

		private Task Line_total_rewards_Credit_Async()
		{
			return SendEventAsync(_line_total_rewards, "credit");
		}

		/// <summary>
		/// Line helpers, one block per line from 4 down to 0. Their sync forms fill the tournament
		/// tables in the constructor at the index equal to the line number.
		/// </summary>
		private void Line_4_Default()
		{
			_line_4.StateMachine.SendEvent("default");
		}

		private Task Line_4_Default_Async()
		{
			return SendEventAsync(_line_4, "default");
		}

		private void Line_4_Win()
		{
			_line_4.StateMachine.SendEvent("win");
		}

		private Task Line_4_Win_Async()
		{
			return SendEventAsync(_line_4, "win");
		}

		private void Line_4_rewards_Coin()
		{
			_line_4_rewards.StateMachine.SendEvent("coin");
		}

		private Task Line_4_rewards_Coin_Async()
		{
			return SendEventAsync(_line_4_rewards, "coin");
		}

		private void Line_4_rewards_Credit()
		{
			_line_4_rewards.StateMachine.SendEvent("credit");
		}

		private Task Line_4_rewards_Credit_Async()
		{
			return SendEventAsync(_line_4_rewards, "credit");
		}

		private void Line_4_new_icon_states_Off()
		{
			_line_4_new_icon_states.StateMachine.SendEvent("off");
		}

		private Task Line_4_new_icon_states_Off_Async()
		{
			return SendEventAsync(_line_4_new_icon_states, "off");
		}

		private void Line_4_new_icon_states_On()
		{
			_line_4_new_icon_states.StateMachine.SendEvent("on");
		}

		private Task Line_4_new_icon_states_On_Async()
		{
			return SendEventAsync(_line_4_new_icon_states, "on");
		}

		private void Line_3_Default()
		{
			_line_3.StateMachine.SendEvent("default");
		}

		private Task Line_3_Default_Async()
		{
			return SendEventAsync(_line_3, "default");
		}

		private void Line_3_Win()
		{
			_line_3.StateMachine.SendEvent("win");
		}

		private Task Line_3_Win_Async()
		{
			return SendEventAsync(_line_3, "win");
		}

		private void Line_3_rewards_Coin()
		{
			_line_3_rewards.StateMachine.SendEvent("coin");
		}

		private Task Line_3_rewards_Coin_Async()
		{
			return SendEventAsync(_line_3_rewards, "coin");
		}

		private void Line_3_rewards_Credit()
		{
			_line_3_rewards.StateMachine.SendEvent("credit");
		}

		private Task Line_3_rewards_Credit_Async()
		{
			return SendEventAsync(_line_3_rewards, "credit");
		}

		private void Line_3_new_icon_states_Off()
		{
			_line_3_new_icon_states.StateMachine.SendEvent("off");
		}

		private Task Line_3_new_icon_states_Off_Async()
		{
			return SendEventAsync(_line_3_new_icon_states, "off");
		}

		private void Line_3_new_icon_states_On()
		{
			_line_3_new_icon_states.StateMachine.SendEvent("on");
		}

		private Task Line_3_new_icon_states_On_Async()
		{
			return SendEventAsync(_line_3_new_icon_states, "on");
		}

		private void Line_2_Default()
		{
			_line_2.StateMachine.SendEvent("default");
		}

		private Task Line_2_Default_Async()
		{
			return SendEventAsync(_line_2, "default");
		}

		private void Line_2_Win()
		{
			_line_2.StateMachine.SendEvent("win");
		}

		private Task Line_2_Win_Async()
		{
			return SendEventAsync(_line_2, "win");
		}

		private void Line_2_rewards_Coin()
		{
			_line_2_rewards.StateMachine.SendEvent("coin");
		}

		private Task Line_2_rewards_Coin_Async()
		{
			return SendEventAsync(_line_2_rewards, "coin");
		}

		private void Line_2_rewards_Credit()
		{
			_line_2_rewards.StateMachine.SendEvent("credit");
		}

		private Task Line_2_rewards_Credit_Async()
		{
			return SendEventAsync(_line_2_rewards, "credit");
		}

		private void Line_2_new_icon_states_Off()
		{
			_line_2_new_icon_states.StateMachine.SendEvent("off");
		}

		private Task Line_2_new_icon_states_Off_Async()
		{
			return SendEventAsync(_line_2_new_icon_states, "off");
		}

		private void Line_2_new_icon_states_On()
		{
			_line_2_new_icon_states.StateMachine.SendEvent("on");
		}

		private Task Line_2_new_icon_states_On_Async()
		{
			return SendEventAsync(_line_2_new_icon_states, "on");
		}

		private void Line_1_Default()
		{
			_line_1.StateMachine.SendEvent("default");
		}

		private Task Line_1_Default_Async()
		{
			return SendEventAsync(_line_1, "default");
		}

		private void Line_1_Win()
		{
			_line_1.StateMachine.SendEvent("win");
		}

		private Task Line_1_Win_Async()
		{
			return SendEventAsync(_line_1, "win");
		}

		private void Line_1_rewards_Coin()
		{
			_line_1_rewards.StateMachine.SendEvent("coin");
		}

		private Task Line_1_rewards_Coin_Async()
		{
			return SendEventAsync(_line_1_rewards, "coin");
		}

		private void Line_1_rewards_Credit()
		{
			_line_1_rewards.StateMachine.SendEvent("credit");
		}

		private Task Line_1_rewards_Credit_Async()
		{
			return SendEventAsync(_line_1_rewards, "credit");
		}

		private void Line_1_new_icon_states_Off()
		{
			_line_1_new_icon_states.StateMachine.SendEvent("off");
		}

		private Task Line_1_new_icon_states_Off_Async()
		{
			return SendEventAsync(_line_1_new_icon_states, "off");
		}

		private void Line_1_new_icon_states_On()
		{
			_line_1_new_icon_states.StateMachine.SendEvent("on");
		}

		private Task Line_1_new_icon_states_On_Async()
		{
			return SendEventAsync(_line_1_new_icon_states, "on");
		}

		private void Line_0_Default()
		{
			_line_0.StateMachine.SendEvent("default");
		}

		private Task Line_0_Default_Async()
		{
			return SendEventAsync(_line_0, "default");
		}

		private void Line_0_Win()
		{
			_line_0.StateMachine.SendEvent("win");
		}

		private Task Line_0_Win_Async()
		{
			return SendEventAsync(_line_0, "win");
		}

		private void Line_0_rewards_Coin()
		{
			_line_0_rewards.StateMachine.SendEvent("coin");
		}

		private Task Line_0_rewards_Coin_Async()
		{
			return SendEventAsync(_line_0_rewards, "coin");
		}

		private void Line_0_rewards_Credit()
		{
			_line_0_rewards.StateMachine.SendEvent("credit");
		}

		private Task Line_0_rewards_Credit_Async()
		{
			return SendEventAsync(_line_0_rewards, "credit");
		}

		private void Line_0_new_icon_states_Off()
		{
			_line_0_new_icon_states.StateMachine.SendEvent("off");
		}

		private Task Line_0_new_icon_states_Off_Async()
		{
			return SendEventAsync(_line_0_new_icon_states, "off");
		}

		private void Line_0_new_icon_states_On()
		{
			_line_0_new_icon_states.StateMachine.SendEvent("on");
		}

		private Task Line_0_new_icon_states_On_Async()
		{
			return SendEventAsync(_line_0_new_icon_states, "on");
		}

		private void Title_states_Default()
		{
			_title_states.StateMachine.SendEvent("default");
		}

		private Task Title_states_Default_Async()
		{
			return SendEventAsync(_title_states, "default");
		}

		private void Title_states_TournamentTitle()
		{
			_title_states.StateMachine.SendEvent("tournament_title");
		}

		private Task Title_states_TournamentTitle_Async()
		{
			return SendEventAsync(_title_states, "tournament_title");
		}

		/// <summary>
		/// Mini card helpers. The numbers are one-based slots matching the "show_card_N" state that
		/// PlayChooseCardAnimationAsync enters with ToState.
		/// </summary>
		private void Mini_card_Empty()
		{
			_mini_card.StateMachine.SendEvent("empty");
		}

		private Task Mini_card_Empty_Async()
		{
			return SendEventAsync(_mini_card, "empty");
		}

		private void Mini_card_ShowCard1()
		{
			_mini_card.StateMachine.SendEvent("show_card_1");
		}

		private Task Mini_card_ShowCard1_Async()
		{
			return SendEventAsync(_mini_card, "show_card_1");
		}

		private void Mini_card_ShowCard2()
		{
			_mini_card.StateMachine.SendEvent("show_card_2");
		}

		private Task Mini_card_ShowCard2_Async()
		{
			return SendEventAsync(_mini_card, "show_card_2");
		}

		private void Mini_card_ShowCard3()
		{
			_mini_card.StateMachine.SendEvent("show_card_3");
		}

		private Task Mini_card_ShowCard3_Async()
		{
			return SendEventAsync(_mini_card, "show_card_3");
		}

		private void Mini_card_ShowCard4()
		{
			_mini_card.StateMachine.SendEvent("show_card_4");
		}

		private Task Mini_card_ShowCard4_Async()
		{
			return SendEventAsync(_mini_card, "show_card_4");
		}

		/// <summary>
		/// Second chance on and off helpers for the node that holds shadowcard_ph and
		/// second_chance_txt.
		/// </summary>
		private void Second_chance_Off()
		{
			_second_chance.StateMachine.SendEvent("off");
		}

		private Task Second_chance_Off_Async()
		{
			return SendEventAsync(_second_chance, "off");
		}

		private void Second_chance_On()
		{
			_second_chance.StateMachine.SendEvent("on");
		}

		private Task Second_chance_On_Async()
		{
			return SendEventAsync(_second_chance, "on");
		}

		/// <summary>
		/// Info button helpers. "hide" and "show" form the wait-and-swap sequence in
		/// ChangeButtonState, and "empty" is used by ShowTournamentTab.
		/// </summary>
		private void Btn_Up()
		{
			_btn.StateMachine.SendEvent("up");
		}

		private Task Btn_Up_Async()
		{
			return SendEventAsync(_btn, "up");
		}

		private void Btn_Hide()
		{
			_btn.StateMachine.SendEvent("hide");
		}

		private Task Btn_Hide_Async()
		{
			return SendEventAsync(_btn, "hide");
		}

		private void Btn_Show()
		{
			_btn.StateMachine.SendEvent("show");
		}

		private Task Btn_Show_Async()
		{
			return SendEventAsync(_btn, "show");
		}

		private void Btn_Empty()
		{
			_btn.StateMachine.SendEvent("empty");
		}

		private Task Btn_Empty_Async()
		{
			return SendEventAsync(_btn, "empty");
		}

		/// <summary>
		/// Button icon helpers for "info", "close" and "event_close"; ChangeButtonState receives
		/// the sync forms as its state action.
		/// </summary>
		private void Btn_states_Info()
		{
			_btn_states.StateMachine.SendEvent("info");
		}

		private Task Btn_states_Info_Async()
		{
			return SendEventAsync(_btn_states, "info");
		}

		private void Btn_states_Close()
		{
			_btn_states.StateMachine.SendEvent("close");
		}

		private Task Btn_states_Close_Async()
		{
			return SendEventAsync(_btn_states, "close");
		}

		private void Btn_states_EventClose()
		{
			_btn_states.StateMachine.SendEvent("event_close");
		}

		private Task Btn_states_EventClose_Async()
		{
			return SendEventAsync(_btn_states, "event_close");
		}

		/// <summary>
		/// Fills every node field from the scene tree before the constructor body uses them.
		/// </summary>
		protected override void InitializeComponents()
		{
			// Lookups depend on their order: each child search starts from a parent field set
			// earlier in this line, such as _card_states, then _container_card_0, then
			// _bundle_card0, then its costs node. Ids like "rewards", "mc_sfxButtonSound",
			// "icon_ph" and "costs" repeat under several parents, so searching from the right
			// parent is what tells them apart.
			_bg_states = _rootNode.FindById<ControlNode>("bg_states"); _card_states = _rootNode.FindById<ControlNode>("card_states"); _mini_card = _rootNode.FindById<ControlNode>("mini_card"); _second_chance = _rootNode.FindById<ControlNode>("second_chance"); _second_chance_ph = _rootNode.FindById<ControlNode>("second_chance_ph"); _btn = _rootNode.FindById<ButtonNode>("btn"); _container_card_0 = _card_states.FindById<ControlNode>("container_card_0"); _container_card_1 = _card_states.FindById<ControlNode>("container_card_1"); _container_card_2 = _card_states.FindById<ControlNode>("container_card_2"); _container_card_3 = _card_states.FindById<ControlNode>("container_card_3"); _xp_icon = _card_states.FindById<SpriteNode>("xp_icon"); _credit_text = _card_states.FindById<BitmapTextNode>("credit_text"); _xp_text = _card_states.FindById<BitmapTextNode>("xp_text"); _coins_text = _card_states.FindById<BitmapTextNode>("coins_text"); _patterns_text = _card_states.FindById<MultilineBitmapTextNode>("patterns_text"); _win_patterns = _card_states.FindById<ButtonNode>("win_patterns"); _new_cost_txt = _card_states.FindById<BitmapTextNode>("new_cost_txt"); _message_txt = _card_states.FindById<MultilineBitmapTextNode>("message_txt"); _subheader_txt = _card_states.FindById<BitmapTextNode>("subheader_txt"); _tip_box = _card_states.FindById<ControlNode>("tip_box"); _bottom_txt = _card_states.FindById<BitmapTextNode>("bottom_txt"); _badge_btn = _card_states.FindById<ButtonNode>("badge_btn"); _item_0 = _card_states.FindById<ControlNode>("item_0"); _item_1 = _card_states.FindById<ControlNode>("item_1"); _item_2 = _card_states.FindById<ControlNode>("item_2"); _subheader = _card_states.FindById<RenderStatesNode>("subheader"); _minigame_placeholder = _card_states.FindById<RenderStatesNode>("minigame_placeholder"); _content_monkeyshakesthetree_ph = _card_states.FindById<RenderStatesNode>("content_monkeyshakesthetree_ph"); _content_moleminer_ph = _card_states.FindById<RenderStatesNode>("content_moleminer_ph"); _content_slots_ph = _card_states.FindById<RenderStatesNode>("content_slots_ph"); _continue_btn = _card_states.FindById<ButtonNode>("continue_btn"); _line_total = _card_states.FindById<ContainerNode>("line_total"); _line_4 = _card_states.FindById<ControlNode>("line_4"); _line_3 = _card_states.FindById<ControlNode>("line_3"); _line_2 = _card_states.FindById<ControlNode>("line_2"); _line_1 = _card_states.FindById<ControlNode>("line_1"); _line_0 = _card_states.FindById<ControlNode>("line_0"); _title_states = _card_states.FindById<ControlNode>("title_states"); _shadowcard_ph = _second_chance.FindById<ContainerNode>("shadowcard_ph"); _second_chance_txt = _second_chance.FindById<BitmapTextNode>("second_chance_txt"); _btn_states = _btn.FindById<ControlNode>("btn_states"); _mc_sfxButtonSound = _btn.FindById<SoundNode>("mc_sfxButtonSound"); _bundle_card0 = _container_card_0.FindById<ButtonNode>("bundle_card0"); _bundle_card1 = _container_card_1.FindById<ButtonNode>("bundle_card1"); _bundle_card2 = _container_card_2.FindById<ButtonNode>("bundle_card2"); _bundle_card3 = _container_card_3.FindById<ButtonNode>("bundle_card3"); _patterns_placeholder = _win_patterns.FindById<ContainerNode>("patterns_placeholder"); _tip_btn = _tip_box.FindById<ButtonNode>("tip_btn"); _badge_placeholder = _badge_btn.FindById<ContainerNode>("badge_placeholder"); _events_subheader_txt = _subheader.FindById<BitmapTextNode>("events_subheader_txt"); _btn_txt = _continue_btn.FindById<BitmapTextNode>("btn_txt"); _total_txt = _line_total.FindById<BitmapTextNode>("total_txt"); _title_txt = _title_states.FindById<TtfTextNode2>("title_txt"); _counter_txt = _title_states.FindById<BitmapTextNode>("counter_txt"); _win_patterns_mc_sfxButtonSound = _win_patterns.FindById<SoundNode>("mc_sfxButtonSound"); _continue_btn_mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound"); _item_0_txt_dsc_1 = _item_0.FindById<MultilineBitmapTextNode>("txt_dsc_1"); _item_1_txt_dsc_1 = _item_1.FindById<MultilineBitmapTextNode>("txt_dsc_1"); _item_2_txt_dsc_1 = _item_2.FindById<MultilineBitmapTextNode>("txt_dsc_1"); _item_0_icon_ph = _item_0.FindById<RenderStatesNode>("icon_ph"); _item_1_icon_ph = _item_1.FindById<RenderStatesNode>("icon_ph"); _item_2_icon_ph = _item_2.FindById<RenderStatesNode>("icon_ph");  _line_total_rewards = _line_total.FindById<ControlNode>("rewards"); _line_4_rewards = _line_4.FindById<ControlNode>("rewards"); _line_3_rewards = _line_3.FindById<ControlNode>("rewards"); _line_2_rewards = _line_2.FindById<ControlNode>("rewards"); _line_1_rewards = _line_1.FindById<ControlNode>("rewards"); _line_0_rewards = _line_0.FindById<ControlNode>("rewards"); _line_4_win_amount_txt = _line_4.FindById<BitmapTextNode>("win_amount_txt"); _line_3_win_amount_txt = _line_3.FindById<BitmapTextNode>("win_amount_txt"); _line_2_win_amount_txt = _line_2.FindById<BitmapTextNode>("win_amount_txt"); _line_1_win_amount_txt = _line_1.FindById<BitmapTextNode>("win_amount_txt"); _line_0_win_amount_txt = _line_0.FindById<BitmapTextNode>("win_amount_txt"); _line_4_new_icon_states = _line_4.FindById<ControlNode>("new_icon_states"); _line_3_new_icon_states = _line_3.FindById<ControlNode>("new_icon_states"); _line_2_new_icon_states = _line_2.FindById<ControlNode>("new_icon_states"); _line_1_new_icon_states = _line_1.FindById<ControlNode>("new_icon_states"); _line_0_new_icon_states = _line_0.FindById<ControlNode>("new_icon_states"); _tip_txt = _tip_btn.FindById<MultilineBitmapTextNode>("tip_txt");  _bundle_card0_costs = _bundle_card0.FindById<ControlNode>("costs"); _bundle_card1_costs = _bundle_card1.FindById<ControlNode>("costs"); _bundle_card2_costs = _bundle_card2.FindById<ControlNode>("costs"); _bundle_card3_costs = _bundle_card3.FindById<ControlNode>("costs"); _bundle_card0_costs_credits_text = _bundle_card0_costs.FindById<BitmapTextNode>("credits_text"); _bundle_card1_costs_credits_text = _bundle_card1_costs.FindById<BitmapTextNode>("credits_text"); _bundle_card2_costs_credits_text = _bundle_card2_costs.FindById<BitmapTextNode>("credits_text"); _bundle_card3_costs_credits_text = _bundle_card3_costs.FindById<BitmapTextNode>("credits_text"); _bundle_card0_costs_orig_credits_text = _bundle_card0_costs.FindById<BitmapTextNode>("orig_credits_text"); _bundle_card1_costs_orig_credits_text = _bundle_card1_costs.FindById<BitmapTextNode>("orig_credits_text"); _bundle_card2_costs_orig_credits_text = _bundle_card2_costs.FindById<BitmapTextNode>("orig_credits_text"); _bundle_card3_costs_orig_credits_text = _bundle_card3_costs.FindById<BitmapTextNode>("orig_credits_text"); 
			// Base initialization runs only after every field of this class has been assigned.
			base.InitializeComponents();
		}
	}
}
