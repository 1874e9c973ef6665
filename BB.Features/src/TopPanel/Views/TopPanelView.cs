/*
 * Binds the top panel layout to code. The constructor looks up named placeholder nodes under
 * "placeholder_main" and exposes each one's inner "container" for widgets to attach to. Three
 * state holders drive the background, the piggy icon and the VIP logo. Callers change the panel
 * only by switching those holders to named states or by toggling the coins placeholder's layout
 * visibility.
 */
using System.Linq;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using JetBrains.Annotations;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.TopPanel.Views
{
  [UsedImplicitly]
  public class TopPanelView : UiControl, ITopPanelView
  {
    private readonly IControlComponentHolder _backgroundStates;
    private readonly IControlComponentHolder _piggyStates;
    private readonly IControlComponentHolder _vipLogoStates;
    private readonly BoundsLayoutElementNode _coinsPlaceholder;

    /// <summary>
    /// Each placeholder is a BoundsLayoutElementNode holding a child with id "container"; the
    /// experience container is found under "experience_placeholder". Only the coins layout element
    /// is kept as a field, because SetCoinsWidgetVisibility toggles it later.
    /// </summary>
    public TopPanelView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      var root = _rootNode.FindByIdAndVerify<ControlNode>("placeholder_main");
      var rewards = root.FindByIdAndVerify<BoundsLayoutElementNode>("rewards_placeholder");
      var piggy = root.FindByIdAndVerify<BoundsLayoutElementNode>("piggy_placeholder");
      var powerUp = root.FindByIdAndVerify<BoundsLayoutElementNode>("boosts_placeholder");
      var powerUps = root.FindByIdAndVerify<BoundsLayoutElementNode>("power_placeholder");
      var credits = root.FindByIdAndVerify<BoundsLayoutElementNode>("credits_placeholder");
      _coinsPlaceholder = root.FindByIdAndVerify<BoundsLayoutElementNode>("coins_placeholder");
      var friend = root.FindByIdAndVerify<BoundsLayoutElementNode>("experience_placeholder");

      OneRewardPlaceholder = rewards.FindByIdAndVerify<ContainerNode>("container");
      PiggyPlaceholder = piggy.FindByIdAndVerify<ContainerNode>("container");
      BoostPlaceholder = powerUp.FindByIdAndVerify<ContainerNode>("container");
      PowerUpsPlaceholder = powerUps.FindByIdAndVerify<ContainerNode>("container");
      CreditsPlaceholder = credits.FindByIdAndVerify<ContainerNode>("container");
      CoinsPlaceholder = _coinsPlaceholder.FindByIdAndVerify<ContainerNode>("container");
      ExperiencePlaceholder = friend.FindByIdAndVerify<ContainerNode>("container");
      _backgroundStates = root.FindByIdAndVerify<IControlComponentHolder>("bg_states");
      _piggyStates = root.FindByIdAndVerify<IControlComponentHolder>("piggy_states");
      _vipLogoStates = root.FindByIdAndVerify<IControlComponentHolder>("vip_logo_states");
    }

    /// <summary>
    /// Both flags check the VIP logo state machine's active states by id. If neither "shown" nor
    /// "hidden" is active, both read false.
    /// </summary>
    public bool IsVipLogoShown =>
      _vipLogoStates
        .StateMachine
        .GetActiveStates()
        .Any(s => s.Id == "shown");

    public bool IsVipLogoHidden =>
      _vipLogoStates
        .StateMachine
        .GetActiveStates()
        .Any(s => s.Id == "hidden");
    public ContainerNode ExperiencePlaceholder { get; }
    public ContainerNode CoinsPlaceholder { get; }
    public ContainerNode CreditsPlaceholder { get; }
    public ContainerNode PowerUpsPlaceholder { get; }
    public ContainerNode BoostPlaceholder { get; }
    public ContainerNode OneRewardPlaceholder { get; }
    public ContainerNode PiggyPlaceholder { get; }

    /// <summary>
    /// Toggles the layout element that wraps the coins container, not the container itself.
    /// </summary>
    public void SetCoinsWidgetVisibility(bool visible)
    {
      _coinsPlaceholder.SetLayoutElementVisibility(visible);
    }

    /// <summary>
    /// The background, piggy and VIP methods only request a named state on their holder; nothing
    /// here checks which state is currently active.
    /// </summary>
    public void MoveIn()
    {
      _backgroundStates.ToState("appearance");
    }

    public void MoveOut()
    {
      _backgroundStates.ToState("disappearance");
    }

    public void HideBackground()
    {
      _backgroundStates.ToState("empty");
    }

    public void ShowPiggyIcon()
    {
      _piggyStates.ToState("shown");
    }

    public void HidePiggyIcon()
    {
      _piggyStates.ToState("hidden");
    }

    public void ShowVipLogo()
    {
      _vipLogoStates.ToState("show");
    }

    public void HideVipLogo()
    {
      _vipLogoStates.ToState("hide");
    }
  }
}
