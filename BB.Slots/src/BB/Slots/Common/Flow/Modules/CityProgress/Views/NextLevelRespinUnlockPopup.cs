/*
 * A popup from a scene resource showing a city name, a current level, an info level and a row of
 * tier bet values. The continue button closes it and resolves it with Unit.Nothing.
 * InitializeComponents binds the fields to scene nodes by id. The constructor body subscribes to
 * _continue_btn, so it relies on that binding having happened during base construction.
 */
namespace BB.Slots.Common.Flow.Modules.CityProgress.Views
{
    using BB.Assets;
    using BB.Features.Communication.StaticData;
    using BB.Features.Views.Generic;
    using BB.MonosyneExt;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;
    using PackageAttributes;
    using System.Globalization;
    using System.Threading.Tasks;

    [SceneResource("builtin/slots/popups/respin", "respin_next.object")]
    public class NextLevelRespinUnlockPopup : PopupWithFrame<Unit>, INextLevelRespinUnlockPopup
    {
        /// <summary>
        /// Scene nodes bound by id in InitializeComponents; the five tier_bet fields match the ids
        /// that WithParams looks up by index.
        /// </summary>
        private ButtonNode _continue_btn;
        private BitmapTextNode _info_level_txt;
        
        private BitmapTextNode _popup_title;
        
        private BitmapTextNode _title_level_txt;

        private MultilineBitmapTextNode _tier_bet_0;

        private MultilineBitmapTextNode _tier_bet_1;

        private MultilineBitmapTextNode _tier_bet_2;

        private MultilineBitmapTextNode _tier_bet_3;

        private MultilineBitmapTextNode _tier_bet_4;

        private SoundNode _mc_sfxButtonSound;

        public NextLevelRespinUnlockPopup(ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            // Removed again in OnDispose so the disposed popup is no longer reachable through the
            // button.
            _continue_btn.Clicked += Close;
            // The title is localized text looked up by id, not a literal string.
            Title = LanguageManager.GetText(22);
        }

        /// <summary>
        /// Fills in the texts and returns the same instance so it can be chained, for example
        /// before the popup is shown. Numbers use the invariant culture so their digits do not
        /// depend on the device locale.
        /// </summary>
        public INextLevelRespinUnlockPopup WithParams(string cityName, int currentLevel, int infoLevel, int[] tierBets)
        {
            _popup_title.SetText(cityName);
            _title_level_txt.SetText(currentLevel.ToString(CultureInfo.InvariantCulture));
            _info_level_txt.SetText(infoLevel.ToString(CultureInfo.InvariantCulture));

            // Nodes are looked up by index on each call; e.g. tierBets {100, 250} sets tier_bet_0
            // to "100" and tier_bet_1 to "250", while the other tier nodes keep their current
            // text.
            for (int i = 0; i < tierBets.Length; i++)
            {
                Content.FindById<AbstractTextRendererNode>($"tier_bet_{i}").SetText(tierBets[i].ToString(CultureInfo.InvariantCulture));
            }

            return this;
        }

        /// <summary>
        /// Detaches the click handler before the base class disposes the rest of the popup.
        /// </summary>
        protected override void OnDispose()
        {
            _continue_btn.Clicked -= Close;
            base.OnDispose();
        }

        private void Close()
        {
            DoClose(Unit.Nothing);
        }

        /// <summary>
        /// Sends "up" straight to the button's state machine; the async variant below goes through
        /// SendEventAsync and returns a task for the transition.
        /// </summary>
        private void Continue_btn_Up()
        {
            _continue_btn.StateMachine.SendEvent("up");
        }

        private Task Continue_btn_Up_Async()
        {
            return SendEventAsync(_continue_btn, "up");
        }
        #region Generated Code
        protected override void InitializeComponents()
        {
            _continue_btn = _rootNode.FindById<ButtonNode>("continue_btn");
            _info_level_txt = _rootNode.FindById<BitmapTextNode>("info_level_txt");
            _popup_title = _rootNode.FindById<BitmapTextNode>("popup_title");
            _title_level_txt = _rootNode.FindById<BitmapTextNode>("title_level_txt");
            _tier_bet_0 = _rootNode.FindById<MultilineBitmapTextNode>("tier_bet_0");
            _tier_bet_1 = _rootNode.FindById<MultilineBitmapTextNode>("tier_bet_1");
            _tier_bet_2 = _rootNode.FindById<MultilineBitmapTextNode>("tier_bet_2");
            _tier_bet_3 = _rootNode.FindById<MultilineBitmapTextNode>("tier_bet_3");
            _tier_bet_4 = _rootNode.FindById<MultilineBitmapTextNode>("tier_bet_4");
            // The sound node is searched under the continue button, not under the root.
            _mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // Runs after this class's own fields are bound, then lets the base class bind its own.
            base.InitializeComponents();
        }
        #endregion
    }
}
