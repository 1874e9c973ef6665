/*
 * Implements the message popup view over a scene resource. The generated region looks up named
 * nodes in the loaded tree, and the hand-written part fills placeholders with views from factories
 * and forwards the OK button's clicks as ButtonClicked. A glyph text renderer is attached beside
 * the description text at construction and deleted again on dispose. SetCustomButtonViewFactory
 * has to be called before WithButtonType, because WithButtonType builds the button with the stored
 * factory.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.CustomGlyph;
using BB.MonosyneExt;
using BB.Features.PlayerTournament.Common;
using ResourcePathResolver = BB.Features.PlayerTournament.Common.ResourcePathResolver;
using BB.Features.PlayerTournament.Common.RewardGlyphText;
using BB.Features.PlayerTournament.Common.ViewBuilding;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.PlayerTournament.Tabs.NonWinner.Views
{
    /// <summary>
    /// The attribute names the scene package and object file whose node tree this view wraps and
    /// queries by id.
    /// </summary>
    [SceneResource("external/features/tournament/popups", "message_popup.object")]
    class MessageTabView : UiControl, IMessageTabView
    {
        private readonly CustomGlyphTextBlockRendererNode _rewardGlyphTextRendererNode;
        private Func<ResourcePathResolver.TournamentButtonType, IContentView> _buttonViewFactory;

        /// <summary>
        /// Starting with an empty handler lets the OK button callback raise the event without a
        /// null check, even when nothing has subscribed.
        /// </summary>
        public event Action ButtonClicked = () => { };

        public MessageTabView(ContainerNode rootNode, IHierarchicContentManager contentManager, ITournamentRewardGlyphViewProvider tournamentRewardGlyphViewProvider) : base(rootNode, contentManager)
        {
            // The body uses _ok_btn and _description_txt directly, so InitializeComponents must
            // already have found those nodes when this code runs.
            _ok_btn.Clicked += () =>
            {
                ButtonClicked();
            };

            // The renderer is added as a sibling of the description text and kept in a field so
            // OnDispose can remove it.
            _rewardGlyphTextRendererNode = new CustomGlyphTextBlockRendererNode(_description_txt, tournamentRewardGlyphViewProvider);
            _description_txt.AddSibling(_rewardGlyphTextRendererNode);
        }

        public IMessageTabView WithButtonType(ResourcePathResolver.TournamentButtonType buttonType)
        {
            // Invoking a null delegate throws, so the custom button factory must be set before
            // this call.
            var buttonView = _buttonViewFactory(buttonType);
            _btn_ph.AddChild(buttonView);
            // The touch area is sized to the bounding rectangle of the inserted content, so the
            // hit area follows whatever button view the factory returned.
            _ok_btn.TouchableArea = buttonView.Content.BoundingRect;
            return this;
        }

        public void SetPopupBackgroundViewFactory(Func<ResourcePathResolver.TournamentPopupType, IContentView> viewFactory)
        {
            // Only the Simple popup background type is requested from the factory.
            _back.AddChild(viewFactory(ResourcePathResolver.TournamentPopupType.Simple));
        }

        public void SetPopupContentBackgroundViewFactory(Func<ResourcePathResolver.TournamentPopupContentType, IContentView> viewFactory)
        {
        }

        public void SetCustomButtonViewFactory(Func<ResourcePathResolver.TournamentButtonType, IContentView> viewFactory)
        {
            _buttonViewFactory = viewFactory;
        }

        public void SetLogoViewFactory(Func<IContentView> viewFactory)
        {
            _logo_ph.AddChild(viewFactory());
        }

        public void SetParticleViewFactory(Func<IContentView> viewFactory)
        {
            // The factory is called once per item placeholder, so each star item gets its own
            // view. With no placeholders, nothing is added.
            foreach(var containerNode in _star_anim_item_ph)
            {
                containerNode.AddChild(viewFactory());
            }
        }

        protected override void OnDispose()
        {
            // The renderer is deleted before base disposal tears down the rest of the view.
            _description_txt.RemoveSibling(_rewardGlyphTextRendererNode, ComponentRemoveMode.Delete);
            base.OnDispose();
        }

        #region Auto Generated Start

        private ControlNode _back;
        private ControlNode _plate_back;
        private ControlNode _anim_logo;
        private ButtonNode _ok_btn;
        private MultilineTtfTextNode _description_txt;
        private TtfTextNode _header;
        private ControlNode _star_anim;
        private ContainerNode _logo_ph;
        private ColorCorrectionNode _btn_ph;
        private IReadOnlyCollection<ContainerNode> _star_anim_item_ph;

        /// <summary>
        /// Each animation helper sends a named event to a node's state machine. The Async variants
        /// return the task from SendEventAsync instead.
        /// </summary>
        private void Anim_logo_Default()
        {
            _anim_logo.StateMachine.SendEvent("default");
        }

        private Task Anim_logo_Default_Async()
        {
            return SendEventAsync(_anim_logo, "default");
        }

        private void Anim_logo_Anim()
        {
            _anim_logo.StateMachine.SendEvent("anim");
        }

        private Task Anim_logo_Anim_Async()
        {
            return SendEventAsync(_anim_logo, "anim");
        }

        private void Ok_btn_Up()
        {
            _ok_btn.StateMachine.SendEvent("up");
        }

        private Task Ok_btn_Up_Async()
        {
            return SendEventAsync(_ok_btn, "up");
        }

        private void Star_anim_Default()
        {
            _star_anim.StateMachine.SendEvent("default");
        }

        private Task Star_anim_Default_Async()
        {
            return SendEventAsync(_star_anim, "default");
        }

        private void Star_anim_Start()
        {
            _star_anim.StateMachine.SendEvent("start");
        }

        private Task Star_anim_Start_Async()
        {
            return SendEventAsync(_star_anim, "start");
        }

        private void Star_anim_Loop()
        {
            _star_anim.StateMachine.SendEvent("loop");
        }

        private Task Star_anim_Loop_Async()
        {
            return SendEventAsync(_star_anim, "loop");
        }

        protected override void InitializeComponents()
        {
            // Top-level nodes are found from the root first, and the placeholders below are then
            // looked up inside those parents, so this order is required.
            _back = _rootNode.FindById<ControlNode>("back");
            _plate_back = _rootNode.FindById<ControlNode>("plate_back");
            _anim_logo = _rootNode.FindById<ControlNode>("anim_logo");
            _ok_btn = _rootNode.FindById<ButtonNode>("ok_btn");
            _description_txt = _rootNode.FindById<MultilineTtfTextNode>("description_txt");
            _header = _rootNode.FindById<TtfTextNode>("header");
            _star_anim = _rootNode.FindById<ControlNode>("star_anim");

            _logo_ph = _anim_logo.FindById<ContainerNode>("logo_ph");
            _btn_ph = _ok_btn.FindById<ColorCorrectionNode>("btn_ph");
            // FindAllById collects every item_ph under star_anim, and SetParticleViewFactory later
            // iterates over that collection.
            _star_anim_item_ph = _star_anim.FindAllById<ContainerNode>("item_ph");

            base.InitializeComponents();
        }
        #endregion
    }
}
