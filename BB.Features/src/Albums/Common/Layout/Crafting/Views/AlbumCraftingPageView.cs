/*
 * Crafting page view that finds its buttons, texts and wheel nodes under the root, forwards button
 * clicks as events and builds the special event banner and magic wheel sub-views. It drives the
 * start button and wheel assets through named states. A fade node added under the wheel shadow is
 * animated by FadeOut and reset when the returned handle is disposed.
 */
using System;
using System.Linq;
using BB.Features.Albums.Common.Layout.Infra;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Albums.Common.Layout.Crafting.Views {
  public class AlbumCraftingPageView : AlbumPageViewBase, IAlbumCraftingPageView {
    private const Single FadeTimeInMs = 1_000f;
    private const Single FadeTarget = 0.33f;

    private readonly ControlNode _wheelAssets;
    private readonly ButtonNode _startButton;
    private readonly AbstractTextRendererNode _tooltip;
    private readonly AbstractTextRendererNode _nextSpinInText;

    private readonly Animation<Single> _fadeAnimation;
    private readonly FadeNode _fadeNode;

    public AlbumCraftingPageView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager) {
      // Borrows the frame pulse of the first component holder in the tree; First throws if the
      // tree has none.
      FramePulse = _rootNode.FindByType<IControlComponentHolder>().First().FramePulse;

      var closeButton = _rootNode.FindById<ButtonNode>("close_btn");
      closeButton.Clicked += RaiseCloseClicked;

      var backButton = _rootNode.FindById<ButtonNode>("back_btn");
      backButton.Clicked += () => BackClicked();

      _wheelAssets = _rootNode.FindById<ControlNode>("wheel_asset");
      _tooltip = _rootNode.FindById<AbstractTextRendererNode>("txt");
      _nextSpinInText = _rootNode.FindById<AbstractTextRendererNode>("txt_time");
      _startButton = _wheelAssets.FindById<ButtonNode>("btn_start");
      _startButton.Clicked += () => StartClicked();

      var rulesButton = _wheelAssets.FindById<ButtonNode>("btn_rules");
      rulesButton.Clicked += () => RulesClicked();

      var specialEventBanner = _wheelAssets.FindById<ControlNode>("special_event_banner");
      SpecialEventBanner = new SpecialEventBannerView(specialEventBanner);

      var wheelNode = _wheelAssets.FindById<ControlNode>("wheel");
      MagicWheel = new MagicWheelView(wheelNode);

      var shadow = _wheelAssets.FindById<ContainerNode>("shadow");
      // The fade node starts at zero and disabled, so it has no effect until FadeOut enables it.
      _fadeNode = new FadeNode(_wheelAssets.Game, 0f) {Id = "Album Crafting Fade", FadeEnabled = false};
      shadow.AddChild(_fadeNode);

      // Linear ramp from 0 by 0.33 over 1000 ms, so the fade ends at 0.33; each update writes the
      // value into the fade node.
      _fadeAnimation = new AnimationBuilder<Single>()
        .Initial(0)
        .Delta(FadeTarget)
        .Duration(FadeTimeInMs)
        .Easing(Tweens.Linear)
        .FramePulse(_wheelAssets.FramePulse)
        .Build();

      _fadeAnimation.Updated += v => _fadeNode.Fade = v;
      AddOwnership(_fadeAnimation);
    }

    public IFramePulse FramePulse { get; }
    public ISpecialEventBannerView SpecialEventBanner { get; }
    public IMagicWheelView MagicWheel { get; }

    public IDisposable FadeOut() {
      _fadeNode.FadeEnabled = true;
      _fadeAnimation.Start();

      // Disposing the handle sets the fade back to zero and disables the node, undoing the FadeOut
      // effect.
      return new DisposableSource(() => {
        _fadeNode.Fade = 0;
        _fadeNode.FadeEnabled = false;
      });
    }

    public String TooltipText {
      set => _tooltip.SetText(value);
    }

    public String NextSpinIn {
      set => _nextSpinInText.SetText(value);
    }

    /// <summary>
    /// Appear, DisableStart, EnableStart and HideStart each move a node to one named state, which
    /// its asset must define.
    /// </summary>
    public void Appear() {
      _wheelAssets.ToState("fade_in");
    }

    public void DisableStart(Boolean withTimer) {
      var state = withTimer ? "dis_next" : "dis_start";
      _startButton.ToState(state);
    }

    public void EnableStart() {
      _startButton.ToState("up");
    }

    public void HideStart() {
      _startButton.ToState("hide");
    }

    /// <summary>
    /// Empty default handlers let the click lambdas invoke these events without null checks.
    /// </summary>
    public event Action BackClicked = () => { };
    public event Action StartClicked = () => { };
    public event Action RulesClicked = () => { };
  }
}
