/*
 * Popup shown when the player becomes a tournament participant, built from a scene resource whose
 * nodes are looked up by id. InitializeComponents binds the named nodes. The constructor then
 * wires the OK and close buttons to end the popup with different results. A builder fills each
 * placeholder with views through the Set...ViewFactory methods. The sounds view must be supplied
 * before the popup shows, because OnShowing plays the pop-up sound through it. The back button is
 * ignored.
 */
using BB.Assets;
using BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using BB.Features.PlayerTournament.Common.ViewBuilding.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Collections.Generic;

namespace BB.Features.PlayerTournament.Views
{
    [SceneResource("external/features/tournament/popups", "participant.object")]
    internal class BecameParticipantTournamentPopup
        : Popup<BecameParticipantPopupResult>,
          IBecameParticipantTournamentPopup
    {
        private ITournamentSoundsView _soundsView;

        private ControlNode                             _back;
        private ControlNode                             _plate_back;
        private ControlNode                             _anim_logo;
        private TtfTextNode                             _description_txt_1;
        private TtfTextNode                             _description_txt_0;
        private TtfTextNode                             _header;
        private ControlNode                             _item_ph;
        private ButtonNode                              _ok_btn;
        private ControlNode                             _star_anim;
        private ButtonNode                              _close_btn;
        private ContainerNode                           _logo_ph;
        private ColorCorrectionNode                     _btn_ph;
        private ColorCorrectionNode                     _close_btn_ph;
        private IReadOnlyCollection<RenderStatesNode>   _star_anim_item_ph;

        /// <summary>
        /// The button fields are assigned only in InitializeComponents, so they must already be
        /// bound when this body runs. OK resolves to ShowLeaderBoard and close resolves to Close.
        /// </summary>
        public BecameParticipantTournamentPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            IgnoreBackButton();

            HandleCloseButton(_ok_btn,    BecameParticipantPopupResult.ShowLeaderBoard);
            HandleCloseButton(_close_btn, BecameParticipantPopupResult.Close);
        }

        /// <summary>
        /// Always requests the Simple popup background and places it under the back node.
        /// </summary>
        public void SetPopupBackgroundViewFactory(Func<TournamentPopupType, IContentView> viewFactory)
        {
            _back.AddChild(viewFactory(TournamentPopupType.Simple));
        }

        public void SetPopupContentBackgroundViewFactory(Func<TournamentPopupContentType, IContentView> viewFactory)
        {
            _plate_back.AddChild(viewFactory(TournamentPopupContentType.GlowBackground));
        }

        /// <summary>
        /// The factory receives the placeholder's current bounding size, so the reward view can be
        /// sized to the slot it is added to.
        /// </summary>
        public void SetTournamentRewardViewFactory(Func<Size, IContentView> viewFactory)
        {
            _item_ph.AddChild(viewFactory(_item_ph.BoundingRect.Size()));
        }
        
        /// <summary>
        /// After the SeeMyRank view is added, the OK button's touch area is set to that view's
        /// bounds, so taps register over the visible custom button.
        /// </summary>
        public void SetCustomButtonViewFactory(Func<TournamentButtonType, IContentView> viewFactory)
        {
            var buttonView = viewFactory(TournamentButtonType.SeeMyRank);

            _btn_ph.AddChild(buttonView);
            
            _ok_btn.TouchableArea = buttonView.Content.BoundingRect;
        }

        public void SetLogoViewFactory(Func<IContentView> viewFactory)
        {
            _logo_ph.AddChild(viewFactory());
        }

        /// <summary>
        /// Calls the factory once per star item placeholder, so each gets its own particle view; an
        /// empty collection adds nothing.
        /// </summary>
        public void SetParticleViewFactory(Func<IContentView> viewFactory)
        {
            foreach (RenderStatesNode starItem in _star_anim_item_ph)
            {
                starItem.AddChild(viewFactory());
            }
        }

        /// <summary>
        /// Must run before the popup shows, since OnShowing uses _soundsView without a null check.
        /// </summary>
        public void SetSoundsViewFactory(Func<ITournamentSoundsView> viewFactory)
        {
            _soundsView = viewFactory();

            AddOwnership(_soundsView);
        }

        public void SetCloseButtonViewFactory(Func<IContentView> viewFactory)
        {
            _close_btn_ph.AddChild(viewFactory());
        }

        protected override void OnShowing()
        {
            _soundsView.PlaySound("tournament_pop_up");
        }

        /// <summary>
        /// Parents are bound before the children looked up inside them: anim_logo before logo_ph,
        /// ok_btn before btn_ph, close_btn before close_btn_ph, and star_anim before its items. The
        /// star items share the id item_ph with _item_ph but are searched only under star_anim, and
        /// all matches are kept. The base call runs last, after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _back               = _rootNode.FindById<ControlNode>("back");
            _plate_back         = _rootNode.FindById<ControlNode>("plate_back");
            _anim_logo          = _rootNode.FindById<ControlNode>("anim_logo");
            _description_txt_1  = _rootNode.FindById<TtfTextNode>("description_txt_1");
            _description_txt_0  = _rootNode.FindById<TtfTextNode>("description_txt_0");
            _header             = _rootNode.FindById<TtfTextNode>("header");
            _item_ph            = _rootNode.FindById<ControlNode>("item_ph");
            _ok_btn             = _rootNode.FindById<ButtonNode>("ok_btn");
            _star_anim          = _rootNode.FindById<ControlNode>("star_anim");
            _close_btn          = _rootNode.FindById<ButtonNode>("close_btn");
            _logo_ph            = _anim_logo.FindById<ContainerNode>("logo_ph");
            _btn_ph             = _ok_btn.FindById<ColorCorrectionNode>("btn_ph");
            _close_btn_ph       = _close_btn.FindById<ColorCorrectionNode>("close_btn_ph");
            _star_anim_item_ph  = _star_anim.FindAllById<RenderStatesNode>("item_ph");

            base.InitializeComponents();
        }
    }
}
