/*
 * Popup view summing up the last round: header texts, a remotely loaded postcard, and reward, XP
 * and collection components placed into named placeholders of a scene resource.
 * InitializeComponents finds the scene nodes by id. The constructor then makes the thanks button
 * the closer, puts the popup into its last-round states and attaches the postcard node. Callers
 * fill it through write-only properties and the Add methods. Every added component is kept in one
 * list, so GetComponent can find it later by type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Models.Collections;
using BB.Features.Resources.Remote;
using BB.Features.RoundResults.View.Components;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using ContentSystem;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using XLog;

namespace BB.Features.CityDisconnect.Popups.View
{
  /// <summary>
  /// The node ids looked up in InitializeComponents must exist in this scene resource.
  /// </summary>
  [SceneResource("builtin/features/popups/shared/refund_collections", "scene.object")]
  public class LastRoundResultsPopup : PopupWithFrame<Unit>, ILastRoundResultsPopup
  {
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LastRoundResultsPopup));

    /// <summary>
    /// Holds the postcard image; its Path comes from the PostcardPath setter.
    /// </summary>
    private readonly RemoteResourceNode<RemoteResourceContentView> _postcardNode;
    /// <summary>
    /// Every component added by any Add method, whatever placeholder it went into; GetComponent
    /// searches only this list.
    /// </summary>
    private readonly List<IRoundResultViewComponent> _components;

    #region Scene references

    private ControlNode _refund_popup;
    private ButtonNode _thanks;
    private TtfTextNode _bottom;
    private MultilineTtfTextNode _mid;
    private TtfTextNode _top;
    private ControlNode _refund;
    private ContainerNode _postcard_placeholder;
    private BitmapTextNode _btn_title;
    private SoundNode _mc_sfxButtonSound;
    private BitmapTextNode _credits;
    private ControlNode _cards_tiers;
    private ContainerNode _components_ph;
    private ContainerNode _level_progress_ph;
    private ContainerNode _cards_ph;
    private ContainerNode _cards_6_ph;
    private ContainerNode _cards_9_ph;
    private ContainerNode _cards_12_ph;
    private ContainerNode _puzzle_ph_16;
    private ContainerNode _puzzle_ph_12;
    private ContainerNode _puzzle_ph_9;
    private ContainerNode _puzzle_ph_6;
    private ContainerNode _pz_tiers_ph;
    private ContainerNode _tiers_ph;
    private LinearLayoutGroupNode _components_layout;

    #endregion

    public LastRoundResultsPopup(
      ContainerNode rootNode,
      IHierarchicContentManager contentManager,
      IUiFactory uiFactory,
      IRemoteResourceLoader loader,
      IPopupKeyboardSettings keyboardSettings)
      : base(rootNode, contentManager, uiFactory)
    {
      // The default close button is hidden and the thanks button closes the popup instead. Enter
      // closes it as well when the keyboard settings say so.
      HideCloseButton();
      HandleCloseButton(_thanks);
      _thanks.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);

      // Puts both the popup frame and the refund area into their last-round states before any
      // content is added.
      SetupPopupStates();

      _postcardNode = new RemoteResourceNode<RemoteResourceContentView>(Game, loader, true);
      _postcard_placeholder.AddChild(_postcardNode);

      _components = new List<IRoundResultViewComponent>();
    }

    public string PostcardPath
    {
      set { _postcardNode.Path = value; }
    }

    public string HeaderText
    {
      set { _top.SetText(value); }
    }

    public string SubHeaderText
    {
      set { _mid.SetText(value); }
    }

    /// <summary>
    /// Hides or shows only the top header; the sub header text is not affected.
    /// </summary>
    public bool HeaderVisibility
    {
      set { _top.Visible = value; }
    }

    /// <summary>
    /// Returns the first tracked component assignable to T, in the order the components were added.
    /// When none matches, it logs an error and returns default, which is null for reference types,
    /// so callers must handle a missing result.
    /// </summary>
    public T GetComponent<T>()
      where T : IRoundResultViewComponent
    {
      var component = _components.OfType<T>().FirstOrDefault();

      if (component == null)
      {
        Log.Error("Try get missing element: T!");
      }

      return component;
    }

    public void AddRewardComponents(IEnumerable<IRewardRoundResultViewComponent> components)
    {
      foreach (var component in components)
      {
        AddRewardComponent(component);
      }
    }

    /// <summary>
    /// The component is always tracked. It joins the linear layout, which also takes ownership of
    /// it, only when its content is a BoundsLayoutElementNode. Any other content is tracked but not
    /// placed in the scene here.
    /// </summary>
    private void AddRewardComponent(IRewardRoundResultViewComponent component)
    {
      _components.Add(component);
      var child = component.Content as BoundsLayoutElementNode;
      if (child != null)
      {
        _components_layout.AddLayoutElementAsChild(child);
        _components_layout.AddOwnership(component);
      }
    }

    /// <summary>
    /// The XP view is scaled to fill the level progress placeholder, stretching without keeping its
    /// aspect ratio.
    /// </summary>
    public void AddXpComponent(IRewardRoundResultViewComponent component)
    {
      _components.Add(component);
      _level_progress_ph.AddWithScaling(component, StretchMode.FitInsideIgnoreAspect);
    }

    /// <summary>
    /// A city level slider, when the component has one, goes into the tiers placeholder on its own,
    /// scaled without keeping aspect. The table itself goes into the placeholder chosen by
    /// collection size.
    /// </summary>
    public void AddCollectionComponent(ICollectionsTableRoundResultViewComponent component, CollectionSize collectionSize)
    {
      _components.Add(component);

      ICityLevelSliderView cityLevelsView;
      if (component.TryGetCityLevelsSliderBarView(out cityLevelsView))
      {
        _tiers_ph.AddWithScaling(cityLevelsView, StretchMode.FitInsideIgnoreAspect);
      }

      GetPlaceholder(collectionSize).AddChild(component);
    }

    /// <summary>
    /// Lets callers size collection content to the same placeholder AddCollectionComponent will use
    /// for that size.
    /// </summary>
    public Size GetCollectionPlaceholderSize(CollectionSize size)
    {
      return GetPlaceholder(size).BoundingRect.Size();
    }

    public void ShowTiersSwitcherHolder()
    {
      Cards_tiers_Tiers();
    }

    public void HideTiersSwitcherHolder()
    {
      Cards_tiers_Default();
    }

    /// <summary>
    /// The id is built from the count, so 9 looks up puzzle_ph_9. A count with no matching node,
    /// such as 10, falls back to cards_ph.
    /// </summary>
    public ContainerNode GetCollectionPuzzlePlaceholder(int itemsCount)
    {
      var node = _cards_tiers.FindById<ContainerNode>($"puzzle_ph_{itemsCount}");
      
      return node ?? _cards_ph;
    }

    /// <summary>
    /// Small, SmallByTier and any unlisted size share the six-card placeholder. FasterProgression
    /// uses the nine-card placeholder and Big uses the twelve-card one.
    /// </summary>
    private ContainerNode GetPlaceholder(CollectionSize size)
    {
      switch (size)
      {
        case CollectionSize.Small:
          return _cards_6_ph;
        case CollectionSize.SmallByTier:
          return _cards_6_ph;
        case CollectionSize.FasterProgression:
          return _cards_9_ph;
        case CollectionSize.Big:
          return _cards_12_ph;
        default:
          return _cards_6_ph;
      }
    }

    private void SetupPopupStates()
    {
      Refund_popup_LastRound();
      Refund_Lastround();
    }

    #region Animation states

    /// <summary>
    /// Each state has a pair of helpers that send the same named event to one node's state machine.
    /// The plain one sends it directly, and the _Async one goes through SendEventAsync and returns
    /// its task.
    /// </summary>
    private void Refund_popup_Regular()
    {
      _refund_popup.StateMachine.SendEvent("regular");
    }

    private Task Refund_popup_Regular_Async()
    {
      return SendEventAsync(_refund_popup, "regular");
    }

    private void Refund_popup_Collection()
    {
      _refund_popup.StateMachine.SendEvent("collection");
    }

    private Task Refund_popup_Collection_Async()
    {
      return SendEventAsync(_refund_popup, "collection");
    }

    private void Refund_popup_LastRound()
    {
      _refund_popup.StateMachine.SendEvent("last_round");
    }

    private Task Refund_popup_LastRound_Async()
    {
      return SendEventAsync(_refund_popup, "last_round");
    }

    private void Thanks_Up()
    {
      _thanks.StateMachine.SendEvent("up");
    }

    private Task Thanks_Up_Async()
    {
      return SendEventAsync(_thanks, "up");
    }

    private void Refund_Credits()
    {
      _refund.StateMachine.SendEvent("credits");
    }

    private Task Refund_Credits_Async()
    {
      return SendEventAsync(_refund, "credits");
    }

    private void Refund_Freeround()
    {
      _refund.StateMachine.SendEvent("freeround");
    }

    private Task Refund_Freeround_Async()
    {
      return SendEventAsync(_refund, "freeround");
    }

    private void Refund_CreditsFreeround()
    {
      _refund.StateMachine.SendEvent("credits_freeround");
    }

    private Task Refund_CreditsFreeround_Async()
    {
      return SendEventAsync(_refund, "credits_freeround");
    }

    private void Refund_CreditsFreeroundCollections()
    {
      _refund.StateMachine.SendEvent("credits_freeround_collections");
    }

    private Task Refund_CreditsFreeroundCollections_Async()
    {
      return SendEventAsync(_refund, "credits_freeround_collections");
    }

    private void Refund_CreditsCollections()
    {
      _refund.StateMachine.SendEvent("credits_collections");
    }

    private Task Refund_CreditsCollections_Async()
    {
      return SendEventAsync(_refund, "credits_collections");
    }

    private void Refund_FreeroundCollections()
    {
      _refund.StateMachine.SendEvent("freeround_collections");
    }

    private Task Refund_FreeroundCollections_Async()
    {
      return SendEventAsync(_refund, "freeround_collections");
    }

    private void Refund_Lastround()
    {
      _refund.StateMachine.SendEvent("lastround");
    }

    private Task Refund_Lastround_Async()
    {
      return SendEventAsync(_refund, "lastround");
    }

    /// <summary>
    /// Default and tiers are the two states of the cards area, switched by HideTiersSwitcherHolder
    /// and ShowTiersSwitcherHolder.
    /// </summary>
    private void Cards_tiers_Default()
    {
      _cards_tiers.StateMachine.SendEvent("default");
    }

    private Task Cards_tiers_Default_Async()
    {
      return SendEventAsync(_cards_tiers, "default");
    }

    private void Cards_tiers_Tiers()
    {
      _cards_tiers.StateMachine.SendEvent("tiers");
    }

    private Task Cards_tiers_Tiers_Async()
    {
      return SendEventAsync(_cards_tiers, "tiers");
    }

    #endregion

    /// <summary>
    /// Child nodes are searched under their scene parent rather than the root: refund_popup, then
    /// thanks and refund inside it, then cards_tiers inside refund. The constructor body uses
    /// _thanks, _refund_popup and _postcard_placeholder at once, so these lookups must already have
    /// run when it starts.
    /// </summary>
    protected override void InitializeComponents()
    {
      _refund_popup = _rootNode.FindById<ControlNode>("refund_popup");
      _thanks = _refund_popup.FindById<ButtonNode>("thanks");
      _bottom = _refund_popup.FindById<TtfTextNode>("bottom");
      _mid = _refund_popup.FindById<MultilineTtfTextNode>("mid");
      _top = _refund_popup.FindById<TtfTextNode>("top");
      _refund = _refund_popup.FindById<ControlNode>("refund");
      _postcard_placeholder = _refund_popup.FindById<ContainerNode>("postcard_placeholder");
      _btn_title = _thanks.FindById<BitmapTextNode>("btn_title");
      _mc_sfxButtonSound = _thanks.FindById<SoundNode>("mc_sfxButtonSound");
      _credits = _refund.FindById<BitmapTextNode>("credits");
      _cards_tiers = _refund.FindById<ControlNode>("cards_tiers");
      _components_ph = _refund.FindById<ContainerNode>("components_ph");
      _level_progress_ph = _refund.FindById<ContainerNode>("level_progress_ph");
      _cards_ph = _cards_tiers.FindById<ContainerNode>("cards_ph");
      _cards_6_ph = _cards_tiers.FindById<ContainerNode>("cards_6_ph");
      _cards_9_ph = _cards_tiers.FindById<ContainerNode>("cards_9_ph");
      _cards_12_ph = _cards_tiers.FindById<ContainerNode>("cards_12_ph");
      _puzzle_ph_16 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_16");
      _puzzle_ph_12 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_12");
      _puzzle_ph_9 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_9");
      _puzzle_ph_6 = _cards_tiers.FindById<ContainerNode>("puzzle_ph_6");
      _pz_tiers_ph = _cards_tiers.FindById<ContainerNode>("pz_tiers_ph");
      _tiers_ph = _cards_tiers.FindById<ContainerNode>("tiers_ph");
      // Reward components from AddRewardComponents are placed in this layout, which sits inside
      // components_ph.
      _components_layout = _components_ph.FindById<LinearLayoutGroupNode>("components_layout");

      base.InitializeComponents();
    }
  }
}
