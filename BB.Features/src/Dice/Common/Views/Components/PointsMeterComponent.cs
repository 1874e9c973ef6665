/*
 * Drives the points meter: the item progress bar, three collect animations and a booster area that
 * can show a promo button or an expiry countdown. SetBoosterBar is the entry point for the booster
 * area. It stores _showPromo, picks the button and progress states through SetButtonState, and
 * then starts or stops _countdownBehavior. The countdown is given this component as its
 * ICountdownView, so the OnStarted, OnUpdated and OnEnded members below serve as its display. The
 * collect methods return actions instead of playing at once, so the caller can order them into its
 * own sequences.
 */
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System;
using System.Timers;
using BB.MonosyneExt;

namespace BB.Features.Dice.Common.Views.Components
{
	internal class PointsMeterComponent : UiControl, IPointsMeterComponent, ICountdownView
	{
		private readonly IControlComponentHolder _buttonStates;
		private readonly IControlComponentHolder _diceStates;
		private readonly IControlComponentHolder _itemStates;
		private readonly IControlComponentHolder _doubleDiceStates;
		private readonly IControlComponentHolder _promoButtonStates;
		private readonly IControlComponentHolder _progressStates;
		private readonly AbstractTextRendererNode _timerTextNode;
		private readonly CountdownBehavior _countdownBehavior;
		private readonly AbstractButtonNode _boosterPromoButton;
		/// <summary>
		/// Kept between calls so that OnEnded, which gets no arguments, can still choose between
		/// the promo and default states.
		/// </summary>
		private bool _showPromo;

		public PointsMeterComponent(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
			rootNode, contentManager)
		{
			_buttonStates = rootNode.FindById<IControlComponentHolder>("btn_cont");
			_timerTextNode = rootNode.FindById<AbstractTextRendererNode>("timer_txt");
			_promoButtonStates = rootNode.FindById<IControlComponentHolder>("booster_btn_cont");
			_diceStates = rootNode.FindById<IControlComponentHolder>("dice_states");
			_itemStates = rootNode.FindById<IControlComponentHolder>("item_states");
			_doubleDiceStates = rootNode.FindById<IControlComponentHolder>("double_dice");
			_progressStates = rootNode.FindById<IControlComponentHolder>("progress_states");
			PointsPlaceholder = rootNode.FindById("item_placeholder");
			BoosterPlaceholder = rootNode.FindById("booster_placeholder");
			ProgressBar = rootNode.FindById<ProgressBarNode>("items_progress");

			_boosterPromoButton = rootNode.FindById<AbstractButtonNode>("booster_btn");
			_boosterPromoButton.Clicked += () => BoosterPromoClicked();

			_countdownBehavior =
				new CountdownBehavior(Game.FramePulse, this, 1000f, 1000f);
		}

		public event Action BoosterPromoClicked = () => { };

		public ProgressBarNode ProgressBar { get; }

		public AbstractNode PointsPlaceholder { get; }

		public AbstractNode BoosterPlaceholder { get; }

		/// <summary>
		/// Re-enabling happens only when the returned handle is disposed, and a second handle does
		/// not delay it.
		/// </summary>
		public IDisposable DisableBoosterButton()
		{
			_boosterPromoButton.Disabled = true;
			return new Core.Utils.Disposable(() => _boosterPromoButton.Disabled = false);
		}

		public void SetBoosterBar(bool showPromo, DateTime? expiration)
		{
			// This must be stored before SetButtonState runs, because SetButtonState reads the
			// field.
			_showPromo = showPromo;
			_promoButtonStates.ToState(showPromo ? "button_on" : "button_off");
			SetButtonState(expiration);
			if (expiration != null)
				_countdownBehavior.Start(expiration.Value);
			else
				_countdownBehavior.Stop();
		}

		public void SetProgress(int value, int maxValue)
		{
			// The minimum is fixed at 0, so value 30 with maxValue 120 fills a quarter of the bar.
			ProgressBar.Numeric.SetValues(0, value, maxValue);
		}

		public AbstractAction GetDiceCollectedAction(bool isDoubleBoosterActivated)
		{
			return _diceStates.ChangeStateAndWait(isDoubleBoosterActivated ? "double_dice" : "collect");
		}

		public AbstractAction GetPointsCollectedAction()
		{
			return _itemStates.ChangeStateAndWait("anim");
		}

		public AbstractAction GetBoosterCollectedAction()
		{
			return _buttonStates.ChangeStateAndWait("item_lands");
		}

		public void OnStarted()
		{
			// This sets "show_timer" whatever _showPromo holds, unlike SetButtonState.
			_doubleDiceStates.ToState("show_timer");
		}

		public void OnUpdated(TimeSpan timeSpan)
		{
			var value = TimeFormatter.ToCountdown(timeSpan);
			_timerTextNode.SetText(value);
		}

		public void OnEnded()
		{
			// Calling with no expiration moves the button to "show_booster" when the promo is on,
			// or to "default" when it is off, and puts progress back to "normal".
			SetButtonState();
		}

		protected override void OnDispose()
		{
			// The countdown is disposed before the base teardown, so it stops before the nodes it
			// updates are released.
			_countdownBehavior.Dispose();
			base.OnDispose();
		}

		private void SetButtonState(DateTime? expiration = null)
		{
			// The three cases are: promo on with an expiry gives "show_timer", promo on without
			// one gives "show_booster", and promo off gives "default" whether or not an expiry
			// exists.
			_doubleDiceStates.ToState(_showPromo ? expiration != null ? "show_timer" : "show_booster" : "default");
			_progressStates.ToState(expiration != null ? "booster" : "normal");
		}
	}
}
