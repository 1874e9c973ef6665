/*
 * Renders one avatar frame cell from an AvatarFrameViewModel. The remote frame image loads into
 * the placeholder, the name goes into the title text, and the button is put in the selected, up or
 * locked state. The constructor pulls the background and placeholder out of the button and keeps
 * them as separate views drawn beneath the root, with the remote image wrapped in a
 * shadow-and-glow effect. Button clicks go to whichever view model SetData assigned last, so one
 * cell can be reused for different models.
 */
namespace BB.Features.Inventory.AvatarFrames.Views
{
    using System.Collections.Generic;
    using BB.Assets;
    using BB.Assets.Download;
    using BB.Features.Inventory.AvatarFrames.Models;
    using BB.Features.Resources.Remote;
    using BB.MonosyneExt;
    using BB.UI.ModelView;
    using BB.Utils;
    using Monosyne;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    [SceneResource("builtin/features/inventory/inventory", "avatar_frames_template.object")]
    public class AvatarFrameTemplateView : UiControl, IAvatarFrameTemplateView
    {
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private AvatarFrameViewModel _viewModel;
        private ButtonNode _frame_button;
        private ColorCorrectionNode _bg;
        private ColorCorrectionNode _placeholder_frame;
        private SoundNode _mc_sfxToggleClickSound;
        private MultilineTtfTextNode _text_frame_title;

        public AvatarFrameTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader)
            : base(rootNode, contentManager)
        {
            // The nodes found by InitializeComponents are already set when this body runs. They
            // are lifted out of the button while keeping their on-screen position.
            _bg.RemoveFromParentSavingPosition();
            _placeholder_frame.RemoveFromParentSavingPosition();
            // Draw orders 0, 1 and 2 stack the background below the frame placeholder, and the
            // placeholder below the root node that holds the button.
            _bg.DrawOrder = 0;
            _placeholder_frame.DrawOrder = 1;
            _rootNode.DrawOrder = 2;

            // Exposed through Views, listed in the same order as their draw orders.
            _views = new AbstractNode[]
            {
                _bg,
                _placeholder_frame,
                _rootNode,
            };

            // The remote image gets the placeholder's bounds, so the loaded frame fills the
            // placeholder area.
            var remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true)
            {
                BoundingRect = _placeholder_frame.BoundingRect,
            };
            _remoteResourceNode = remoteResourceNode;

            var shadowAndGlowEffectNode = new ShadowAndGlowEffectNode(Game);
            shadowAndGlowEffectNode.SetView(_remoteResourceNode);
            // The effect node takes ownership of the remote image node and is itself added as a
            // child of the placeholder.
            shadowAndGlowEffectNode.AddOwnership(_remoteResourceNode);
            _placeholder_frame.AddChild(shadowAndGlowEffectNode);

            // _viewModel is read at click time, so the click goes to whichever model SetData
            // assigned most recently.
            _frame_button.Clicked += () => _viewModel.DoClick();
        }

        public IReadOnlyList<GameComponent> Views => _views;

        public Size ItemSize => Content.BoundingRect.Size();

        /// <summary>
        /// Active wins over available: an active frame shows as selected even if it is not
        /// available. Only frames that are neither active nor available are locked.
        /// </summary>
        public void SetData(AvatarFrameViewModel model, int tag = 0)
        {
            _viewModel = model;

            _remoteResourceNode.Path = _viewModel.ResourcePath;
            _text_frame_title.SetText(_viewModel.Name);

            if (_viewModel.IsActive)
            {
                Frame_button_Selected();
            }
            else if (_viewModel.IsAvailable)
            {
                Frame_button_Up();
            }
            else
            {
                Frame_button_Locked();
            }
        }

        /// <summary>
        /// The background and placeholder were detached from the root, so they are disposed here
        /// explicitly before the base disposal.
        /// </summary>
        protected override void OnDispose()
        {
            _bg.Dispose();
            _placeholder_frame.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// The lookups follow the scene hierarchy: the background, placeholder and sound sit inside
        /// the button, and the title text sits inside the background.
        /// </summary>
        protected override void InitializeComponents()
        {
            _frame_button = _rootNode.FindById<ButtonNode>("frame_button");
            _bg = _frame_button.FindById<ColorCorrectionNode>("bg");
            _placeholder_frame = _frame_button.FindById<ColorCorrectionNode>("placeholder_frame");
            _mc_sfxToggleClickSound = _frame_button.FindById<SoundNode>("mc_sfxToggleClickSound");
            _text_frame_title = _bg.FindById<MultilineTtfTextNode>("text_frame_title");
            base.InitializeComponents();
        }

        /// <summary>
        /// These state names have to match states defined on the button in the scene resource.
        /// </summary>
        private void Frame_button_Up()
        {
            _frame_button.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Frame_button_Up_Async()
        {
            return SendEventAsync(_frame_button, "up");
        }

        private void Frame_button_Locked()
        {
            _frame_button.StateMachine.SendEvent("locked");
        }

        private System.Threading.Tasks.Task Frame_button_Locked_Async()
        {
            return SendEventAsync(_frame_button, "locked");
        }

        private void Frame_button_Selected()
        {
            _frame_button.StateMachine.SendEvent("selected");
        }

        private System.Threading.Tasks.Task Frame_button_Selected_Async()
        {
            return SendEventAsync(_frame_button, "selected");
        }
    }
}
