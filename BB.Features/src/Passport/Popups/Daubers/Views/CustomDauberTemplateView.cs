/*
 * Renders one dauber cell for a paged table. The constructor detaches the background and dauber
 * placeholder from the button, so the cell exposes three separately drawn nodes. It also hosts a
 * remotely loaded dauber image inside a shadow-and-glow effect. SetData then tints that effect,
 * sets the image path, picks one button state from the model's flags and fills the matching text.
 * The constructor body uses fields that only InitializeComponents assigns, so that method has to
 * have run during base construction.
 */
using System.Collections.Generic;
using PackageAttributes;
using BB.Assets;
using BB.Assets.Download;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using System.Threading.Tasks;
using BB.Features.Infra;
using BB.Features.Passport.Popups.Daubers.Models;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne.Css.Value.Enums;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using MonosyneExtenison;

namespace BB.Features.Passport.Popups.Daubers.Views
{
    [SceneResource("external/features/passport/popups/daubers", "dauber_template.object")]
    public class CustomDauberTemplateView : UiControl, ICustomDauberTemplateView, IDataView<CustomDauberViewModel>, IScrollItem
    {
        /// <summary>
        /// The three nodes in the order built by the constructor: background, dauber placeholder,
        /// then the root with the button.
        /// </summary>
        public IReadOnlyList<GameComponent> Views => _views;
        public Size ItemSize => Content.BoundingRect.Size();

        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly ShadowAndGlowEffectNode _shadowAndGlowEffectNode;
        private CustomDauberViewModel _viewModel;

        private ButtonNode _dauber_button;
        private ColorCorrectionNode _bg;
        private ContainerNode _placeholder_dauber;
        private SoundNode _mc_sfxToggleClickSound;
        private SoundNode _mc_sfxBuyCollection;
        private BitmapTextNode _txt_purchase;
        private BitmapTextNode _text_level_num;
        private MultilineBitmapTextNode _text_dauber_title;

        public CustomDauberTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            // Detaching keeps each node at its on-screen position. The three nodes can then be
            // drawn as separate views: background at order 0, dauber at 1 and button root at 2 on
            // top. The text nodes live under _bg, so they move with it.
            _bg.RemoveFromParentSavingPosition();
            _placeholder_dauber.RemoveFromParentSavingPosition();

            _bg.DrawOrder = 0;
            _placeholder_dauber.DrawOrder = 1;
            _rootNode.DrawOrder = 2;

            _views = new AbstractNode[]
            {
                _bg,
                _placeholder_dauber,
                _rootNode
            };

            // The image node copies the placeholder's bounding rect once, here; later changes to
            // the placeholder do not resize it.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = _placeholder_dauber.BoundingRect
            };

            _shadowAndGlowEffectNode = new ShadowAndGlowEffectNode(Game);
            _shadowAndGlowEffectNode.SetView(_remoteResourceNode);

            // The image is both the effect's view and an object the effect owns. The effect, not
            // the image, is what gets added under the placeholder.
            _shadowAndGlowEffectNode.AddOwnership(_remoteResourceNode);
            _placeholder_dauber.AddChild(_shadowAndGlowEffectNode);

            // The handler reads whichever model the last SetData call stored, so SetData must run
            // before the button can be clicked.
            _dauber_button.Clicked += () =>
            {
                _viewModel.DoClick();
            };
        }

        public void SetData(CustomDauberViewModel model, int tag = 0)
        {
            _viewModel = model;
            // A pooled cell may be reused for another dauber, so every field shown here is
            // overwritten on each call.
            _shadowAndGlowEffectNode.TemplateColor = _viewModel.Color;
            _remoteResourceNode.Path = model.ResourcePath;

            // The flags are checked in priority order: active, then available, then buyable, then
            // locked. Only the buyable branch writes the price and only the locked branch writes
            // the level. For example, IsActive false, IsAvailable false, CanBuy true and Price 500
            // gives state "up1" and text "500".
            if (_viewModel.IsActive)
            {
                Dauber_button_Active();
            }
            else if (_viewModel.IsAvailable)
            {
                Dauber_button_Up();
            }
            else if (_viewModel.CanBuy)
            {
                Dauber_button_Up1();
                _txt_purchase.SetText(_viewModel.Price.ToString());
            }
            else
            {
                Dauber_button_Locked();
                _text_level_num.SetText($"Level {_viewModel.LevelRequired}");
            }
                

            // The title is set in every branch, after the state event.
            _text_dauber_title.SetText(_viewModel.Name);
        }

        /// <summary>
        /// After the constructor detached _bg and _placeholder_dauber, they no longer sit under the
        /// root node, so they are disposed here on their own before the base cleanup.
        /// </summary>
        protected override void OnDispose()
        {
            _bg.Dispose();
            _placeholder_dauber.Dispose();

            base.OnDispose();
        }

        /// <summary>
        /// Each state has a pair of methods that send the same event name to the button's state
        /// machine. One sends it directly, and the other goes through SendEventAsync and returns
        /// its Task.
        /// </summary>
        private void Dauber_button_Up()
        {
            _dauber_button.StateMachine.SendEvent("up");
        }

        private Task Dauber_button_Up_Async()
        {
            return SendEventAsync(_dauber_button, "up");
        }

        private void Dauber_button_Up1()
        {
            _dauber_button.StateMachine.SendEvent("up1");
        }

        private Task Dauber_button_Up1_Async()
        {
            return SendEventAsync(_dauber_button, "up1");
        }

        private void Dauber_button_Locked()
        {
            _dauber_button.StateMachine.SendEvent("locked");
        }

        private Task Dauber_button_Locked_Async()
        {
            return SendEventAsync(_dauber_button, "locked");
        }

        private void Dauber_button_Active()
        {
            _dauber_button.StateMachine.SendEvent("active");
        }

        private Task Dauber_button_Active_Async()
        {
            return SendEventAsync(_dauber_button, "active");
        }

        /// <summary>
        /// The texts are looked up under _bg, not under the button, and _bg is resolved before
        /// them. They therefore stay with the background when it is detached.
        /// </summary>
        protected override void InitializeComponents()
        {
            _dauber_button = _rootNode.FindById<ButtonNode>("dauber_button");
            _bg = _dauber_button.FindById<ColorCorrectionNode>("bg");
            _placeholder_dauber = _dauber_button.FindById<ContainerNode>("placeholder_dauber");
            _mc_sfxToggleClickSound = _dauber_button.FindById<SoundNode>("mc_sfxToggleClickSound");
            _mc_sfxBuyCollection = _dauber_button.FindById<SoundNode>("mc_sfxBuyCollection");
            _txt_purchase = _bg.FindById<BitmapTextNode>("txt_purchase");
            _text_level_num = _bg.FindById<BitmapTextNode>("text_level_num");
            _text_dauber_title = _bg.FindById<MultilineBitmapTextNode>("text_dauber_title");
            base.InitializeComponents();
        }
    }
}
