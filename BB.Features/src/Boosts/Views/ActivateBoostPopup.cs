/*
 * Binds the activate-boost scene resource to a control. InitializeComponents looks up the named
 * nodes, and the wrappers drive the state machines of the buttons and the content placeholder. The
 * placeholder starts in its "global" state and switches to "city" once any component is added
 * under the postcard image placeholder. SubHeaderText is write-only and goes straight to the
 * sub-header text node.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Boosts.Views {
  [SceneResource("builtin/features/popups/shared/activate_boost", "scene.object")]
  public class ActivateBoostPopup : UiControl, IActivateBoostPopup {
    /// <summary>
    /// All node fields are filled by InitializeComponents through id lookup.
    /// </summary>
    private ButtonNode _button_Later;
    private ButtonNode _button_Activate;
    private ControlNode _content_placeholder;
    private BitmapTextNode _subheader_txt;
    private ContainerNode _complex_boostContainer;
    private ContainerNode _complex_postcardContainer;
    private ContainerNode _imageLoader_boostIcon;
    private ContainerNode _imageLoader_postcard;
    private ContainerNode _imageLoader_boostIcon_mc_placeholder;
    private ContainerNode _imageLoader_postcard_mc_placeholder;

    /// <summary>
    /// The postcard placeholder field is used here, so the base constructor must already have
    /// filled the node fields; otherwise the subscription hits a null field.
    /// </summary>
    public ActivateBoostPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
        : base(rootNode, contentManager) {
      rootNode.TransformModel.Position = Vector2D.Zero;
      _imageLoader_postcard_mc_placeholder.ComponentAdded += OnPostcardNodeAdded;
      Content_placeholder_Global();
    }

    /// <summary>
    /// Unsubscribes so the placeholder node no longer holds a callback into a disposed popup.
    /// </summary>
    protected override void OnDispose() {
      base.OnDispose();
      _imageLoader_postcard_mc_placeholder.ComponentAdded -= OnPostcardNodeAdded;
    }

    /// <summary>
    /// Any component added to the postcard placeholder flips the content to the city layout.
    /// </summary>
    private void OnPostcardNodeAdded(AbstractNode abstractNode) => Content_placeholder_City();

    public string SubHeaderText {
      set => _subheader_txt.SetText(value);
    }

    /// <summary>
    /// Each wrapper pair sends one state-machine event, either directly or through SendEventAsync,
    /// which returns a Task.
    /// </summary>
    private void Button_Later_Up() => _button_Later.StateMachine.SendEvent("up");

    private Task Button_Later_Up_Async() => SendEventAsync(_button_Later, "up");

    private void Button_Activate_Up() => _button_Activate.StateMachine.SendEvent("up");

    private Task Button_Activate_Up_Async() => SendEventAsync(_button_Activate, "up");

    private void Content_placeholder_City() => _content_placeholder.StateMachine.SendEvent("city");

    private Task Content_placeholder_City_Async() => SendEventAsync(_content_placeholder, "city");

    private void Content_placeholder_Global() => _content_placeholder.StateMachine.SendEvent("global");

    private Task Content_placeholder_Global_Async() => SendEventAsync(_content_placeholder, "global");

    /// <summary>
    /// Parents are looked up before their children, because nested nodes are searched under their
    /// container. Both placeholders have the id "mc_placeholder" and are told apart only by being
    /// searched under different image loaders. base.InitializeComponents runs after the fields are
    /// set.
    /// </summary>
    protected override void InitializeComponents() {
      _button_Later = _rootNode.FindById<ButtonNode>("button_Later");
      _button_Activate = _rootNode.FindById<ButtonNode>("button_Activate");
      _content_placeholder = _rootNode.FindById<ControlNode>("content_placeholder");
      _subheader_txt = _rootNode.FindById<BitmapTextNode>("subheader_txt");
      _complex_boostContainer = _content_placeholder.FindById<ContainerNode>("complex_boostContainer");
      _complex_postcardContainer = _content_placeholder.FindById<ContainerNode>("complex_postcardContainer");
      _imageLoader_boostIcon = _complex_boostContainer.FindById<ContainerNode>("imageLoader_boostIcon");
      _imageLoader_postcard = _complex_postcardContainer.FindById<ContainerNode>("imageLoader_postcard");
      _imageLoader_boostIcon_mc_placeholder = _imageLoader_boostIcon.FindById<ContainerNode>("mc_placeholder");
      _imageLoader_postcard_mc_placeholder = _imageLoader_postcard.FindById<ContainerNode>("mc_placeholder");
      base.InitializeComponents();
    }
  }
}
