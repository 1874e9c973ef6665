/*
 * Drives the wheel progress meter on the round summary screen. It resolves named scene nodes,
 * picks one of four tier-colored progress bars, and exposes the bar's value, its fill position and
 * state-machine events to callers. InitializeComponents must run before any other method, because
 * every field it sets is read by the rest. An InitProgress overload then has to run before
 * SetProgress, CalculateProgressCoordinates or GetProgress, since it sets _activeProgress and
 * _progressSize, which those methods depend on. Visual changes are events sent to each node's
 * state machine, either fire-and-forget or awaitable through SendEventAsync.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.City.Tiers;
using BB.Features.RoundResults.View.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using BB.MonosyneExt;
using BB.Bingo.Room.Round.Common;
using JetBrains.Annotations;
using ContentSystem.Scenes;
using XLog;

namespace BB.Bingo.RoomModules.WheelOfOffers.RoundSummary.Views
{
    [SceneResource("builtin/bingo/round_summary", "wheel_progress.object")]
    public class ProgressMeterView : UiControl, IWheelProgressRoundSummaryComponent
    {
        /// <summary>
        /// The bar chosen by InitProgress. It stays null until one of the overloads runs.
        /// </summary>
        private ProgressBarNode _activeProgress;
        /// <summary>
        /// Size of the chosen bar's loading_bar nine-patch. It is the full-width reference for
        /// turning a value into an x offset.
        /// </summary>
        private Size _progressSize;

        private ControlNode _wheel_progress;
        private ControlNode _progress_bg;
        private ControlNode _progress_color;
        private BitmapTextNode _progress_text;
        private SoundNode _mc_sfxRoundSummary_CollectionItemAdded;
        private ProgressBarNode _progress_gold;
        private ProgressBarNode _progress_silver;
        private ProgressBarNode _progress_bronze;
        private ProgressBarNode _progress_diamond;
        private NinePatchNode _progress_gold_loading_bar;
        private NinePatchNode _progress_silver_loading_bar;
        private NinePatchNode _progress_bronze_loading_bar;
        private NinePatchNode _progress_diamond_loading_bar;
        public ProgressMeterView(
            ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public void InitProgress(ITier tier)
        {
            // Tier numbers 1 to 4 map to bronze, silver, gold and diamond. Any other number
            // matches no case, so the bar and size keep whatever they held before, while the title
            // text below is still set.
            switch (tier.Number)
            {
                case 1:
                    _activeProgress = _progress_bronze;
                    _progressSize = _progress_bronze_loading_bar.BoundingRect.Size();
                    Progress_color_Bronze();
                    break;
                case 2:
                    _activeProgress = _progress_silver;
                    _progressSize = _progress_silver_loading_bar.BoundingRect.Size();
                    Progress_color_Silver();
                    break;
                case 3:
                    _activeProgress = _progress_gold;
                    _progressSize = _progress_gold_loading_bar.BoundingRect.Size();
                    Progress_color_Gold();
                    break;
                case 4:
                    _activeProgress = _progress_diamond;
                    _progressSize = _progress_diamond_loading_bar.BoundingRect.Size();
                    Progress_color_Diamond();
                    break;
            }

            // The tier name prefixes the title. For example, a tier named Gold gives "Gold
            // Duplicate Items".
            string titleText = string.Format("{0} Duplicate Items", tier.Name);

            _progress_text.SetText(titleText);

        }

        /// <summary>
        /// Used when the city has a single collection. It picks the gold bar and a title without a
        /// tier name.
        /// </summary>
        public void InitProgress()
        {
            _activeProgress = _progress_gold;
            _progressSize = _progress_gold_loading_bar.BoundingRect.Size();
            Progress_color_Gold();

            _progress_text.SetText("Duplicate Items");
        }

        public void SetProgress(float min, float current, float max)
        {
            // The values pass straight to the bar's numeric model. The factory sends a 0 to 100
            // range, which CalculateProgressCoordinates relies on.
            _activeProgress.Numeric.SetValues(min, current, max);
        }

        /// <summary>
        /// Returns the world position of the current fill end: the bar's origin shifted right by
        /// the value's share of a 100 scale. For example, a width of 200 and a value of 30 give an
        /// offset of 200 * 30 / 100 = 60. It divides by 100 rather than by Numeric.Max, so it
        /// assumes the 0 to 100 range.
        /// </summary>
        public Vector2D CalculateProgressCoordinates()
        {
            return _activeProgress.TransformModel.WorldTransform.Position +
                new Vector2D(_progressSize.Width * _activeProgress.Numeric.Value / 100f, 0);
        }

        /// <summary>
        /// Exposes the active bar so that WheelOfOffersProgressAnimator can read its values and
        /// animate it directly.
        /// </summary>
        public ProgressBarNode GetProgress()
        {
            return _activeProgress;
        }

        public void Blink()
        {
            Progress_bg_Blink();
        }

        public void Show()
        {
            Wheel_progress_Appear();
        }

        public void Hide()
        {
            Wheel_progress_Hide();
        }

        #region "WheelProgress animations"

        private void Wheel_progress_Default()
        {
            _wheel_progress.StateMachine.SendEvent("default");
        }

        /// <summary>
        /// Each _Async variant sends the same event as its sync twin, through SendEventAsync, and
        /// returns a Task the caller can await.
        /// </summary>
        private Task Wheel_progress_Default_Async()
        {
            return SendEventAsync(_wheel_progress, "default");
        }

        private void Wheel_progress_Empty()
        {
            _wheel_progress.StateMachine.SendEvent("empty");
        }

        private Task Wheel_progress_Empty_Async()
        {
            return SendEventAsync(_wheel_progress, "empty");
        }

        private void Wheel_progress_Appear()
        {
            _wheel_progress.StateMachine.SendEvent("appear");
        }

        private Task Wheel_progress_Appear_Async()
        {
            return SendEventAsync(_wheel_progress, "appear");
        }

        private void Wheel_progress_Hide()
        {
            _wheel_progress.StateMachine.SendEvent("hide");
        }

        private Task Wheel_progress_Hide_Async()
        {
            return SendEventAsync(_wheel_progress, "hide");
        }

        #endregion

        #region "Progress_bg animations"

        private void Progress_bg_Default()
        {
            _progress_bg.StateMachine.SendEvent("default");
        }

        private Task Progress_bg_Default_Async()
        {
            return SendEventAsync(_progress_bg, "default");
        }

        private void Progress_bg_Blink()
        {
            _progress_bg.StateMachine.SendEvent("blink");
        }

        private Task Progress_bg_Blink_Async()
        {
            return SendEventAsync(_progress_bg, "blink");
        }

        #endregion

        #region "Progress_color animations"

        private void Progress_color_Gold()
        {
            _progress_color.StateMachine.SendEvent("gold");
        }

        private Task Progress_color_Gold_Async()
        {
            return SendEventAsync(_progress_color, "gold");
        }

        private void Progress_color_Silver()
        {
            _progress_color.StateMachine.SendEvent("silver");
        }

        private Task Progress_color_Silver_Async()
        {
            return SendEventAsync(_progress_color, "silver");
        }

        private void Progress_color_Bronze()
        {
            _progress_color.StateMachine.SendEvent("bronze");
        }

        private Task Progress_color_Bronze_Async()
        {
            return SendEventAsync(_progress_color, "bronze");
        }

        private void Progress_color_Diamond()
        {
            _progress_color.StateMachine.SendEvent("diamond");
        }

        private Task Progress_color_Diamond_Async()
        {
            return SendEventAsync(_progress_color, "diamond");
        }

        #endregion

        /// <summary>
        /// Each lookup searches inside a node found by an earlier line, so these lines must keep
        /// this order. The four loading_bar lookups share one id and are told apart only by their
        /// parent bar.
        /// </summary>
        protected override void InitializeComponents()
        {
            _wheel_progress = _rootNode.FindById<ControlNode>("wheel_progress");
            _progress_bg = _wheel_progress.FindById<ControlNode>("progress_bg");
            _progress_color = _wheel_progress.FindById<ControlNode>("progress_color");
            _progress_text = _wheel_progress.FindById<BitmapTextNode>("progress_text");
            _mc_sfxRoundSummary_CollectionItemAdded = _progress_bg.FindById<SoundNode>("mc_sfxRoundSummary_CollectionItemAdded");
            _progress_gold = _progress_color.FindById<ProgressBarNode>("progress_gold");
            _progress_silver = _progress_color.FindById<ProgressBarNode>("progress_silver");
            _progress_bronze = _progress_color.FindById<ProgressBarNode>("progress_bronze");
            _progress_diamond = _progress_color.FindById<ProgressBarNode>("progress_diamond");
            _progress_gold_loading_bar = _progress_gold.FindById<NinePatchNode>("loading_bar");
            _progress_silver_loading_bar = _progress_silver.FindById<NinePatchNode>("loading_bar");
            _progress_bronze_loading_bar = _progress_bronze.FindById<NinePatchNode>("loading_bar");
            _progress_diamond_loading_bar = _progress_diamond.FindById<NinePatchNode>("loading_bar");
            base.InitializeComponents();
        }
    }
}
