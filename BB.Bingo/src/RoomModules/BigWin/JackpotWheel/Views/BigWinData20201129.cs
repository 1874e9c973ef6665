/*
 * Holds the jackpot wheel's views and models. These are a fireworks effect, a preloader popup that
 * hosts it, the wheel with its stop button, wedges and digit reels, and a win popup that steps
 * through pages. Every view looks up its scene nodes by id once, in its constructor, and from then
 * on drives them by switching named states. The ids and state names used here must therefore exist
 * in the scene content. In the win popup, the pages share one root and one page index: each page's
 * button moves on to the next page, and on the last page it hides and closes the popup.
 * JackpotWheelConfig holds timing and motion tuning, and JackpotWinPopupViewModel carries the
 * outcome to display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt.Actions;
using Monosyne.Scene.Components;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Actions;
using Monosyne.Utils;
using BB.Controllers;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Bingo.RoomModules.BigWin.Common.Models;

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    /// <summary>
    /// The fireworks do not start on their own. Play switches the particles holder to "play", and
    /// the preloader calls it when its scene raises "show_fireworks".
    /// </summary>
    internal class JackpotWheelFireworksView : UiControl, IJackpotWheelFireworksView
    {
        private readonly IControlComponentHolder _particlesTransition;

        public JackpotWheelFireworksView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _particlesTransition = rootNode.FindById<IControlComponentHolder>("particles_transition");
        }

        public void Play()
        {
            _particlesTransition.ToState("play");
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    internal class JackpotWheelPreloaderView : Popup<Unit>, IJackpotWheelPreloaderView
    {
        private readonly IControlComponentHolder _bigWinStates;
        private readonly ContainerNode _particlesPlaceholder;

        public JackpotWheelPreloaderView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(
            rootNode, contentManager)
        {
            _bigWinStates = rootNode.FindById<IControlComponentHolder>("big_win");
            _particlesPlaceholder = rootNode.FindById<ContainerNode>("particles_ph");
        }

        /// <summary>
        /// Returns the state-change task so callers can await the "play" transition. The token is
        /// passed straight through.
        /// </summary>
        public Task PlayAsync(CancellationToken token)
        {
            return _bigWinStates.ToStateAsync("play", token);
        }

        public Task StopAsync(CancellationToken token)
        {
            return _bigWinStates.ToStateAsync("end_anim", token);
        }

        /// <summary>
        /// The fireworks view becomes a child of the particles placeholder. It is played only when
        /// the "show_fireworks" event reaches that placeholder.
        /// </summary>
        public void AddFireworks(IJackpotWheelFireworksView fireworksView)
        {
            _particlesPlaceholder.AddChild(fireworksView);
            _particlesPlaceholder.AddEventHandler("show_fireworks", _ =>
            {
                fireworksView.Play();
            });
        }

        /// <summary>
        /// The handler is attached to the popup's content and runs whenever that content raises
        /// "jp_wheel_upward".
        /// </summary>
        public void AddUpwardAnimationHandler(Action<Event> handler)
        {
            Content.AddEventHandler("jp_wheel_upward", handler);
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    internal class JackpotWheelReelsComponent : IJackpotWheelReelsComponent
    {
        /// <summary>
        /// The separator is shown once the digit list holds more than three entries, for example
        /// four or more.
        /// </summary>
        private const int NumberOfDigitsToSeparate = 3;

        private readonly AbstractTextRendererNode[] _jackpotDigits;
        private readonly IControlComponentHolder _jackpotAmountSeparator;

        public JackpotWheelReelsComponent(AbstractNode root)
        {
            // Digit nodes are collected through the jackpot_amount_{index} id pattern.
            // SetJackpotAmount writes digit i into node i, so the scene needs at least as many
            // nodes as the longest digit list.
            _jackpotDigits = root.FindByIndexFormat<AbstractTextRendererNode>("jackpot_amount_{0}").ToArray();
            _jackpotAmountSeparator = root.FindById<IControlComponentHolder>("jackpot_amount_separator");
        }

        /// <summary>
        /// Writes each digit from BigWinUtils.GetJackpotDigits into the node at the same position.
        /// The separator is only ever switched to "visible" here and never back, so it stays shown
        /// after any larger amount.
        /// </summary>
        public void SetJackpotAmount(int jackpotAmount)
        {
            var jackpotDigits = BigWinUtils.GetJackpotDigits(jackpotAmount);
            jackpotDigits.ForEach((digit, index) =>
            {
                _jackpotDigits[index].SetText(digit.ToString());
            });
            if (jackpotDigits.Count > NumberOfDigitsToSeparate)
            {
                _jackpotAmountSeparator.ToState("visible");
            }
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views
{
    internal class JackpotWheelView : UiControl, IJackpotWheelView
    {
        private readonly IControlComponentHolder _wheel;
        private readonly ButtonNode _stopBtn;
        private readonly ProgressBarNode _stopBtnProgressBarNode;
        private readonly IControlComponentHolder _lights;
        private readonly IControlComponentHolder _zeppelin;
        private readonly IControlComponentHolder _highlight;

        public IReadOnlyDictionary<int, IJackpotWedgeComponent> Wedges { get; }
        public IJackpotWheelReelsComponent JackpotReels { get; }
        public AbstractNode Circle { get; }
        public IFramePulse FramePulse { get; }

        /// <summary>
        /// Starting with an empty delegate lets the click handler invoke the event without a null
        /// check.
        /// </summary>
        public event Action StopButtonClicked = () => {};

        public JackpotWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            AddOwnership(rootNode.AddDisplayModeChangedBehavior(new ProgressBarValueFromScaleBehavior(
                new[] { 1.0f, 0.0f },
                new[] { 16.0f / 12.0f, 1.5f },
                "scale_pbar")));
            _wheel = rootNode.FindById<IControlComponentHolder>("wheel");
            _highlight = rootNode.FindById<IControlComponentHolder>("highlight");
            Circle = rootNode.FindById<AbstractNode>("circle");

            _stopBtn = rootNode.FindById<ButtonNode>("stop_btn");
            // ClickStop goes through DoClick on this same button, so a programmatic stop and a
            // user's tap both raise StopButtonClicked.
            _stopBtn.Clicked += () =>
            {
                StopButtonClicked();
            };
            _stopBtnProgressBarNode = _stopBtn.FindById<ProgressBarNode>("timer");

            _lights = rootNode.FindById<IControlComponentHolder>("lights");
            _zeppelin = rootNode.FindById<IControlComponentHolder>("zeppelin");

            // Wedges are keyed by the index in their wedge_{index} id. Each wedge is paired with
            // the bulb holder wedge_bulb_{index} that has the same index.
            Wedges = rootNode.GetNodesDictionaryByIndexFormat<ControlNode>("wedge_{0}")
                .ToDictionary(x => x.Key, x => CreateWedgeComponent(x.Key, x.Value));
            JackpotReels = new JackpotWheelReelsComponent(rootNode);
            FramePulse = rootNode.GetFramePulse();
        }

        public void ShowZeppelin()
        {
            _zeppelin.ToState("play");
        }

        public void ShowStartAnimations()
        {
            _wheel.ToState("start");
        }

        /// <summary>
        /// Shows the stop button, then animates its timer bar towards 1 over progressBarDuration,
        /// driven by this view's frame pulse.
        /// </summary>
        public void ShowStopButtonAnimation(int progressBarDuration)
        {
            _stopBtn.ToState("appearance");
            new AnimateProgressBarValueAction(_stopBtnProgressBarNode, 1, progressBarDuration)
                .StartAction(FramePulse);
        }

        public void HideStopButton()
        {
            _stopBtn.ToState("hide");
            _lights.ToState("static");
        }

        public void ClickStop()
        {
            _stopBtn.DoClick();
        }

        /// <summary>
        /// The state name is built from the index, so wedge 3 switches the highlight to "wedge_3",
        /// and that state must exist in the scene.
        /// </summary>
        public void HighlightWedge(int wedgeIndex)
        {
            _highlight.ToState($"wedge_{wedgeIndex}");
        }

        public void ShowWinAnimation()
        {
            _wheel.ToState("win");
        }

        public void ShowJackpotWinAnimation()
        {
            _wheel.ToState("win_jackpot");
        }

        private IJackpotWedgeComponent CreateWedgeComponent(int wedgeIndex, ControlNode wedge)
        {
            return new JackpotWedgeComponent(wedge, _rootNode.FindById<IControlComponentHolder>($"wedge_bulb_{wedgeIndex}"));
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup
{
    /// <summary>
    /// The bigger-prizes page switches the shared popup_state holder to "show_promo" and
    /// "hide_promo". Its close_btn raises CloseButtonClicked, which the win popup uses to move on
    /// or close.
    /// </summary>
    internal class JackpotWheelBiggerPrizesPageComponent : IJackpotWheelPopupPageComponent
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _promoPageModeStates;

        public JackpotWheelBiggerPrizesPageComponent(AbstractNode rootNode)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("popup_state");
            _promoPageModeStates = rootNode.FindById<IControlComponentHolder>("promo_page_mode");
            rootNode.FindById<AbstractButtonNode>("close_btn").Clicked += () =>
            {
                CloseButtonClicked();
            };
        }

        public event Action CloseButtonClicked = () => {};

        public void Show()
        {
            _popupStates.ToState("show_promo");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide_promo");
        }

        /// <summary>
        /// The mode id picks the promo's look by state name, for example 2 gives "mode_2".
        /// </summary>
        public void SetMode(int modeId)
        {
            _promoPageModeStates.ToState($"mode_{modeId}");
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup
{
    /// <summary>
    /// The jackpot-win page puts its own digit reels over the popup content. Its stop_btn acts as
    /// the page's close button.
    /// </summary>
    internal class JackpotWheelJackpotWinPageComponent : IJackpotWheelPopupPageComponent
    {
        private readonly IJackpotWheelReelsComponent _jackpotReels;
        private readonly IControlComponentHolder _popupStates;

        public JackpotWheelJackpotWinPageComponent(AbstractNode rootNode)
        {
            _jackpotReels = new JackpotWheelReelsComponent(rootNode);
            _popupStates = rootNode.FindById<IControlComponentHolder>("popup_state");
            rootNode.FindById<AbstractButtonNode>("stop_btn").Clicked += () =>
            {
                CloseButtonClicked();
            };
        }

        public event Action CloseButtonClicked = () => {};

        public void Show()
        {
            _popupStates.ToState("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        public void SetJackpotAmount(int amount)
        {
            _jackpotReels.SetJackpotAmount(amount);
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup
{
    internal class JackpotWheelSmallWinPageComponent : IJackpotWheelPopupPageComponent
    {
        private readonly AbstractTextRendererNode _amount;
        private readonly AbstractTextRendererNode _maskAmount;
        private readonly IControlComponentHolder _popupStates;

        public JackpotWheelSmallWinPageComponent(AbstractNode rootNode)
        {
            _amount = rootNode.FindById<AbstractTextRendererNode>("win_amount_txt");
            _maskAmount = rootNode.FindById<AbstractTextRendererNode>("mask_win_amount_txt");
            _popupStates = rootNode.FindById<IControlComponentHolder>("popup_state");
            rootNode.FindById<AbstractButtonNode>("stop_btn").Clicked += () =>
            {
                CloseButtonClicked();
            };
        }

        public event Action CloseButtonClicked = () => {};

        public void Show()
        {
            _popupStates.ToState("show");
        }

        public Task HideAsync()
        {
            return _popupStates.ToStateAsync("hide");
        }

        /// <summary>
        /// The same comma-separated text goes into both the amount node and its mask node, so the
        /// two always show an identical value.
        /// </summary>
        public void SetWinAmount(int amount)
        {
            _amount.SetText(amount.ToCommaSeparatedString());
            _maskAmount.SetText(amount.ToCommaSeparatedString());
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Views.WinPopup
{
    /// <summary>
    /// Every page component is built over the same Content root, so all pages find the same nodes
    /// and differ only in the states they set. The page index starts at 0.
    /// </summary>
    internal class JackpotWheelWinPopup : Popup<Unit>, IJackpotWheelWinPopup
    {
        private readonly IControlComponentHolder _modeStates;
        private readonly List<IJackpotWheelPopupPageComponent> _pages;
        private int _currentPageIndex;

        public JackpotWheelWinPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeStates = rootNode.FindById<IControlComponentHolder>("mode");
            _pages = new List<IJackpotWheelPopupPageComponent>();

            IgnoreBackButton();
        }

        /// <summary>
        /// Pages run in the order the Add methods are called. The popup calls Show only when it
        /// advances to a later page.
        /// </summary>
        public void AddSmallWinPage(int amount)
        {
            var smallWin = new JackpotWheelSmallWinPageComponent(Content);
            smallWin.SetWinAmount(amount);
            AddPage(smallWin);
        }

        public void AddBiggerPrizesPage(int modeIndex)
        {
            var biggerPrizes = new JackpotWheelBiggerPrizesPageComponent(Content);
            biggerPrizes.SetMode(modeIndex);
            AddPage(biggerPrizes);
        }

        public void AddJackpotWinPage(int amount)
        {
            var jackpotWin = new JackpotWheelJackpotWinPageComponent(Content);
            jackpotWin.SetJackpotAmount(amount);
            AddPage(jackpotWin);
        }

        public void ToGloriousView()
        {
            _modeStates.ToState("glorious");
        }

        public void ToRoyalView()
        {
            _modeStates.ToState("royal");
        }

        /// <summary>
        /// Unsubscribes from every page before base disposal, so a late button click cannot reach a
        /// disposed popup.
        /// </summary>
        protected override void OnDispose()
        {
            _pages.ForEach(p => p.CloseButtonClicked -= OnCloseButtonClicked);
            base.OnDispose();
        }

        /// <summary>
        /// The step depends on the shared index, not on which page raised the click. Example with
        /// three pages: at index 0 a click shows page 1, a second click shows page 2, and a click
        /// on page 2 awaits its HideAsync and then closes with Unit.Nothing.
        /// </summary>
        private async void OnCloseButtonClicked()
        {
            if (_currentPageIndex + 1 < _pages.Count)
            {
                _currentPageIndex++;
                _pages[_currentPageIndex].Show();
            }
            else
            {
                await _pages[_currentPageIndex].HideAsync();
                DoClose(Unit.Nothing);
            }
        }

        private void AddPage(IJackpotWheelPopupPageComponent page)
        {
            // Subscribing here is what chains pages together, and OnDispose removes these same
            // subscriptions.
            page.CloseButtonClicked += OnCloseButtonClicked;
            _pages.Add(page);
        }
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Models
{
    /// <summary>
    /// Default is one shared instance with public mutable fields, so assigning a field on it
    /// changes the values seen by every holder of Default.
    /// </summary>
    internal class JackpotWheelConfig
    {
        public static readonly JackpotWheelConfig Default = new JackpotWheelConfig
        {
            StartDelayMs = 3000,
            StopDelayMs = 30000,
            AccelerationDuration = 500,
            MaxVelocity = 0.2f,
            MinStoppingSectorsCount = 5,
            AccelerationBezierTimeP1 = 0.2f,
            AccelerationBezierValueP1 = -0.8f,
            AccelerationBezierTimeP2 = 0.5f,
            AccelerationBezierValueP2 = 0,
            SectorStopFraction = 0.3f
        };

        public int StartDelayMs;
        public int StopDelayMs;
        public int AccelerationDuration;
        public float MaxVelocity;
        public int MinStoppingSectorsCount;
        public float AccelerationBezierTimeP1;
        public float AccelerationBezierValueP1;
        public float AccelerationBezierTimeP2;
        public float AccelerationBezierValueP2;
        public float SectorStopFraction;
    }
}

namespace BB.Bingo.RoomModules.BigWin.JackpotWheel.Models
{
    /// <summary>
    /// The constructor's biggerPrizeModeId is stored as BiggerPrizePopupMode, and null means no
    /// mode id was given.
    /// </summary>
    internal class JackpotWinPopupViewModel
    {
        public readonly bool IsJackpot;
        public readonly int Amount;
        public readonly BigWinType Type;
        public readonly int? BiggerPrizePopupMode;

        public JackpotWinPopupViewModel(bool isJackpot, int amount, BigWinType type, int? biggerPrizeModeId)
        {
            IsJackpot = isJackpot;
            Amount = amount;
            Type = type;
            BiggerPrizePopupMode = biggerPrizeModeId;
        }
    }
}
