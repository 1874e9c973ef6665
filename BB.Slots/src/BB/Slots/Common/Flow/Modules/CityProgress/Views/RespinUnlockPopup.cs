/*
 * Shows a popup about a city's respin unlock. The caller fills the city name, two levels and up to
 * five tier bets through WithParams, and a click on the continue button closes the popup with
 * Unit.Nothing. InitializeComponents binds the scene nodes by id, the constructor subscribes Close
 * to the button's click and sets the title, and OnDispose removes that subscription before the
 * base disposal. Continue_btn_Up and its async form push an "up" event into the button's state
 * machine.
 */
namespace BB.Slots.Common.Flow.Modules.CityProgress.Views
{
    using BB.Assets;
    using BB.Features.Communication.StaticData;
    using BB.Controllers;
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

    /// <summary>
    /// Same layout as the next-level popup, but loaded from the unlock scene object.
    /// </summary>
    [SceneResource("builtin/slots/popups/respin", "respin_unlock.object")]
    public class RespinUnlockPopup : PopupWithFrame<Unit>, IRespinUnlockPopup
    {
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

        public RespinUnlockPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory) : base(rootNode, contentManager, uiFactory)
        {
            // _continue_btn is assigned only in InitializeComponents, so this line needs that
            // method to have run during base construction, or it throws on a null field.
            _continue_btn.Clicked += Close;
            // The title is localized text entry 22, the same entry the next-level popup uses.
            Title = LanguageManager.GetText(22);
        }

        /// <summary>
        /// Ids tier_bet_0 to tier_bet_4 exist in the scene, so at most five bets can be shown;
        /// tiers beyond the array length keep their scene text.
        /// </summary>
        public IRespinUnlockPopup WithParams(string cityName, int currentLevel, int infoLevel, int[] tierBets)
        {
            _popup_title.SetText(cityName);
            _title_level_txt.SetText(currentLevel.ToString(CultureInfo.InvariantCulture));
            _info_level_txt.SetText(infoLevel.ToString(CultureInfo.InvariantCulture));

            // A null array throws here; an empty array changes no tier text.
            for (int i = 0; i < tierBets.Length; i++)
            {
                // Invariant culture prints the bet without locale separators, so 2500 is shown as
                // "2500".
                Content.FindById<AbstractTextRendererNode>($"tier_bet_{i}").SetText(tierBets[i].ToString(CultureInfo.InvariantCulture));
            }

            // Returning the popup lets the caller chain further calls after setting the
            // parameters.
            return this;
        }

        protected override void OnDispose()
        {
            // The handler added in the constructor is removed so a disposed popup cannot be closed
            // by a late click.
            _continue_btn.Clicked -= Close;
            base.OnDispose();
        }

        private void Close()
        {
            // The popup's result type is Unit, so closing reports no data, only that it was
            // dismissed.
            DoClose(Unit.Nothing);
        }

        private void Continue_btn_Up()
        {
            _continue_btn.StateMachine.SendEvent("up");
        }

        private Task Continue_btn_Up_Async()
        {
            // Unlike the synchronous form, this returns a task the caller can await until the
            // event has been handled.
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
            // The sound node is searched under the button, not the root, so its id only has to be
            // found inside the button.
            _mc_sfxButtonSound = _continue_btn.FindById<SoundNode>("mc_sfxButtonSound");
            // The base initialization runs only after every field above is bound.
            base.InitializeComponents();
        }
        #endregion
    }
}
