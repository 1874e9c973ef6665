/*
 * The popup shown after a collection item is won: it returns true when the player chooses share
 * and false for continue. WithCollectionItem fills the reward view, text and title from the item.
 * The click events let a controller report analytics. InitializeComponents looks up scene nodes by
 * id. The Banner and Button helpers send named events to each node's state machine, either
 * directly or as awaitable tasks.
 */
using BB.Features.Rewards;
using BB.Features.Sharing;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Scroll;
using PackageAttributes;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
namespace BB.Features.Sharing
{
  [SceneResource("builtin/features/popups/shared/collection_item_won", "scene.object")]
  internal class CollectionSharingPopup : BB.Features.Views.Generic.PopupWithFrame<bool>, ICollectionSharingPopup, BB.Assets.IContentViewWithResult<bool>, System.IDisposable
  {
    /// <summary>
    /// Starting with empty handlers lets these events be raised without a null check when nobody
    /// has subscribed.
    /// </summary>
    public event System.Action ExitClicked = () => { };
    public event System.Action ContinueClicked = () => { };
    public event System.Action SharedClicked = () => { };
    
    private readonly IRewardViewFactory _rewardViewFactory;

    private ControlNode _collection_placeholder;
    private ControlNode _banner;
    private ButtonNode _button_continue;
    private ButtonNode _button_share;
    private MultilineTtfTextNode _tf_text;
    private SoundNode _button_continue_mc_sfxButtonSound;
    private SoundNode _button_share_mc_sfxButtonSound;

    public CollectionSharingPopup(
      Monosyne.Scene.V3.ContainerNode rootNode,
      Monosyne.Content.IHierarchicContentManager contentManager,
      BB.Assets.IUiFactory uiFactory,
      IRewardViewFactory rewardViewFactory)
      : base(rootNode, contentManager, uiFactory)
    {
      _rewardViewFactory = rewardViewFactory;
      
      // Uses the button fields set in InitializeComponents, so those lookups must already have
      // run. Each click raises its event before closing, so subscribers see it while the popup is
      // still open.
      this._button_continue.Clicked += () =>
      {
        ContinueClicked();
        DoClose(false);
      };
      this._button_share.Clicked += () =>
      {
        SharedClicked();
        DoClose(true);
      };
    }
    
    /// <summary>
    /// The back button counts as exit for analytics; the close itself is left to the base class.
    /// </summary>
    protected override CancelResult OnBackButton()
    {
      ExitClicked();
      return base.OnBackButton();
    }
    
    public ICollectionSharingPopup WithCollectionItem(BB.Features.Models.Collections.CollectionItem item)
    {
      // The reward view is sized to the placeholder's bounding rectangle so it fills that area.
      var collectionViewContent = _rewardViewFactory.Create(BB.Features.Models.Rewards.RewardType.Collection,
        new Options
        {
          Id = item.Id,
          Size = _collection_placeholder.BoundingRect.Size()
        });
      // With Amount 2 or more the banner is sent "hide"; with Amount 1 it keeps its current state.
      if(item.Amount > 1)
        Banner_Hide();
      _collection_placeholder.AddChild(collectionViewContent);
      _tf_text.SetText(item.Description);
      // For an item named Lamp, the title reads: You won "Lamp".
      Title = $"You won \"{item.Name}\"";
      return this;
    }

    /// <summary>
    /// Each banner and button helper sends one named event to its node's state machine. The Async
    /// variants return the task from SendEventAsync instead.
    /// </summary>
    private void Banner_Default()
    {
      _banner.StateMachine.SendEvent("default");
    }

    private Task Banner_Default_Async()
    {
      return SendEventAsync(_banner, "default");
    }

    private void Banner_Hide()
    {
      _banner.StateMachine.SendEvent("hide");
    }

    private Task Banner_Hide_Async()
    {
      return SendEventAsync(_banner, "hide");
    }

    private void Button_continue_Up()
    {
      _button_continue.StateMachine.SendEvent("up");
    }

    private Task Button_continue_Up_Async()
    {
      return SendEventAsync(_button_continue, "up");
    }

    private void Button_share_Up()
    {
      _button_share.StateMachine.SendEvent("up");
    }

    private Task Button_share_Up_Async()
    {
      return SendEventAsync(_button_share, "up");
    }

    protected override void InitializeComponents()
    {
      _collection_placeholder = _rootNode.FindById<ControlNode>("collection_placeholder");
      _banner = _rootNode.FindById<ControlNode>("banner");
      _button_continue = _rootNode.FindById<ButtonNode>("button_continue");
      _button_share = _rootNode.FindById<ButtonNode>("button_share");
      _tf_text = _rootNode.FindById<MultilineTtfTextNode>("tf_text");
      // Each button has its own sound node with the same id, so each lookup is scoped to its
      // button rather than the root.
      _button_continue_mc_sfxButtonSound = _button_continue.FindById<SoundNode>("mc_sfxButtonSound");
      _button_share_mc_sfxButtonSound = _button_share.FindById<SoundNode>("mc_sfxButtonSound");
      // Base initialization runs only after all node lookups are done.
      base.InitializeComponents();
    }
  }
}
