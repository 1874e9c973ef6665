/*
 * Drives one pickable cell of the Blast board, whose parts are found by node id inside the given
 * root. Setup binds data to the cell, OpenAsync or OpenRevealedAsync reveals it, and Reset hides
 * it and disposes any reward view still attached. A click reaches Clicked only while the cell is
 * touchable. An in-progress flag then blocks further clicks until OpenAsync or ResetOpening clears
 * it. CutRewardView detaches a reward view without disposing it.
 */
using BB.Assets;
using BB.Features.Blast.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Blast.Common.Minigame.Components
{
  internal class CellComponent : ICellComponent
  {
    private readonly AbstractNode _container;
    private readonly IControlComponentHolder _cellStates;
    private readonly IControlComponentHolder _sunStates;
    private readonly ContainerNode _rewardPlaceholder;
    private readonly IControlComponentHolder _itemStates;
    private readonly IControlComponentHolder _itemRevealedStates;

    private BlastCellDataModel _data;
    private IContentView _rewardView;
    private bool _isOpeningIsProgress;

    public event Action Clicked = () => { };

    public CellComponent(ContainerNode rootNode, int index)
    {
      _container = rootNode.FindByIdAndVerify<ControlNode>("item_" + index);
      _cellStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_item");
      _sunStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sun_states");
      _rewardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_ph");
      _itemStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
      _itemRevealedStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item_revealed");

      Content = rootNode;
      rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_item").Clicked += OnButtonClicked;
    }

    /// <summary>
    /// Reads the bound data, so it is valid only between Setup and Reset.
    /// </summary>
    public int Index => _data.Index;
    public ContainerNode Content { get; }
    
    /// <summary>
    /// Touchable means the cell is bound, not yet opened, and has no earlier click still waiting
    /// for its open.
    /// </summary>
    private bool IsTouchable => IsEnabled && !_data.IsOpened && !_isOpeningIsProgress;
    private bool IsEnabled => _data != null;

    public void Setup(BlastCellDataModel data)
    {
      _data = data;

      // The item state name is "item_" followed by the view type's text. Opened cells use the
      // revealed item states and go straight to the revealed look.
      if (_data.IsOpened)
      {
        _itemRevealedStates.ToState("item_" + _data.ViewType);
        ShowRevealedItem();
      }
      else
      {
        _itemStates.ToState("item_" + _data.ViewType);
      }

      _container.Hidden = false;
    }

    public void Reset()
    {
      _container.Hidden = true;
      // Dispose mode destroys the attached reward view. A view already taken with CutRewardView is
      // no longer attached, so it is not disposed here.
      _rewardPlaceholder.RemoveChild(_rewardView, ComponentRemoveMode.Dispose);
      _rewardView = null;
      _isOpeningIsProgress = false;
      _data = null;
      _cellStates.ToState("up");
    }

    public void SetRewardView(IContentView view)
    {
      _rewardView = view;
      _rewardPlaceholder.AddWithScaling(_rewardView, StretchMode.Fit);
    }

    public IContentView CutRewardView()
    {
      IContentView view = _rewardView;

      // Keep mode detaches the view without disposing it, so the caller takes over the returned
      // view.
      _rewardPlaceholder.RemoveChild(_rewardView, ComponentRemoveMode.Keep);
      _rewardView = null;

      return view;
    }

    public Task OpenAsync(BlastPickOutcomeType outcomeType)
    {
      // The D format writes the enum's numeric value, so an outcome whose value is 2 selects
      // skin_2.
      _sunStates.ToState($"skin_{outcomeType:D}");
      _data.IsOpened = true;
      _isOpeningIsProgress = false;

      // Empty outcomes play a separate reveal animation. The returned task is the task of that
      // state change.
      return _cellStates.ToStateAsync(outcomeType == BlastPickOutcomeType.Empty ? "reveal_anim_empty" : "reveal_anim");
    }

    public Task OpenRevealedAsync(BlastPickOutcomeType outcomeType, CancellationToken cancellationToken)
    {
      // Runs as one cancellable flow: set the revealed item skin, await the normal open, then show
      // the revealed look, a last step tied to the outcome not being ExtraPick.
      return new Flow(cancellationToken, nameof(OpenRevealedAsync))
        .WithVoid(() => _itemRevealedStates.ToState("item_" + _data.ViewType))
        .WithTask(() => OpenAsync(outcomeType))
        .WithVoid(ShowRevealedItem, outcomeType != BlastPickOutcomeType.ExtraPick).Run();
    }

    public void Shake()
    {
      if (IsTouchable)
      {
        _cellStates.ToState("shake_anim");
      }
    }

    public void ShowRevealedItem()
    {
      _sunStates.ToState("skin_0");
      _cellStates.ToState("revealed");
    }

    public void ResetOpening() => _isOpeningIsProgress = false;

    private void OnButtonClicked()
    {
      if (IsTouchable)
      {
        _isOpeningIsProgress = true;

        Clicked.Invoke();
      }
    }
  }
}
