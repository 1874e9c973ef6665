/*
 * Runs a popup where the player picks duplicate stickers to spend on a crafting spin, and returns
 * the picks as a list of stickers with negative amounts. OnInitialize builds the popup and one
 * view model per duplicate entry, laid out in pages of two rows by four columns. OnStart then
 * shows the popup and waits for it to close. Each plus or minus click changes that view model's
 * selected amount and moves the shared running rarity total. That total drives the progress bar,
 * the spin button and the exceeded state. A spin over the required rarity first asks for
 * confirmation in a second popup; a close with true completes the controller, and any other close
 * cancels it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Crafting.Views;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.UI.ShowingBehavior;
using Core;
using Core.Utils;

namespace BB.Features.Albums.Common.Layout.Crafting.Controllers
{
  internal class SelectStickersPopupController : ControllerWithResultBase<IReadOnlyList<AlbumSticker>>
  {
    private const int ColumnsPerPage = 4;
    private const int RowsPerPage = 2;

    private readonly Parameters _parameters;
    private readonly AlbumSession _albumSession;
    private readonly IUiFactory _uiFactory;
    private readonly IAlbumResourcesPathResolver _albumResourcesPathResolver;
    private readonly IShowPopupCommand _showPopupCommand;
    private readonly IAlbumTextProvider _albumTextProvider;
    private readonly IStickerViewModelsFactory _stickerViewModelsFactory;
    private readonly IOverlayFactory _overlayFactory;
    private readonly IAlbumFacade _albumFacade;
    private readonly IAlbumBindingFactory _albumBindingFactory;

    private readonly IAlbumCraftingCommonSounds _commonSounds;
    /// <summary>
    /// Rarity total the selection must reach, copied once from the crafting data at construction.
    /// </summary>
    private readonly int _rarityToSpinRequired;

    private ISelectStickersPopup _popup;
    private SelectStickerViewModel[] _viewModels;
    /// <summary>
    /// Running sum of the rarity of every selected unit; it starts at zero and only
    /// HandleRarityToSpin changes it.
    /// </summary>
    private int _rarityToSpin;

    public SelectStickersPopupController(
      Parameters parameters,
      AlbumSession albumSession,
      IUiFactory uiFactory,
      IAlbumResourcesPathResolver albumResourcesPathResolver,
      IShowPopupCommand showPopupCommand,
      IAlbumTextProvider albumTextProvider,
      IStickerViewModelsFactory stickerViewModelsFactory,
      IOverlayFactory overlayFactory,
      IAlbumFacade albumFacade,
      IAlbumBindingFactory albumBindingFactory)
    {
      _parameters = parameters;
      _uiFactory = uiFactory;
      _albumResourcesPathResolver = albumResourcesPathResolver;
      _showPopupCommand = showPopupCommand;
      _albumTextProvider = albumTextProvider;
      _stickerViewModelsFactory = stickerViewModelsFactory;
      _overlayFactory = overlayFactory;
      _albumFacade = albumFacade;
      _albumBindingFactory = albumBindingFactory;
      _albumSession = albumSession;

      _commonSounds = _parameters.CommonSounds;
      _rarityToSpinRequired = _parameters.CraftingData.rarity_to_spin;
    }

    /// <summary>
    /// Swapping the array moves the click subscriptions with it, so handlers are never attached
    /// twice, and setting null, as OnDispose does, detaches them all.
    /// </summary>
    private SelectStickerViewModel[] ViewModels
    {
      get => _viewModels;
      set
      {
        // Unsubscribe from the previous view models.
        if(_viewModels != null)
        {
          foreach(var viewModel in _viewModels)
          {
            viewModel.IncreaseClicked -= OnIncreaseClicked;
            viewModel.DecreaseClicked -= OnDecreaseClicked;
          }
        }

        _viewModels = value;

        // Subscribe to the new ones.
        if(_viewModels != null)
        {
          foreach(var viewModel in _viewModels)
          {
            viewModel.IncreaseClicked += OnIncreaseClicked;
            viewModel.DecreaseClicked += OnDecreaseClicked;
          }
        }
      }
    }

    protected override void OnInitialize()
    {
      InitializePopup();
    }

    protected override async void OnStart()
    {
      _popup.SpinClicked += OnSpinClicked;
      _popup.Closing += OnClosing;

      // Waits until the popup closes; OnSpinClicked is what closes it with true.
      var result = await _showPopupCommand.ShowPopupAsync(this, _popup, ShowingBehaviors.DefaultNoTapOutside);

      if(result.IsCompleted && result.Result)
      {
        // Get stickers to spin.
        var minus = ViewModels
          .Where(m => m.SelectedAmount > 0)
          .Select(AsAlbumSticker)
          .ToList();

        Complete(minus);
      }
      else
      {
        Cancel();
      }
    }

    protected override void OnStop()
    {
      _popup.SpinClicked -= OnSpinClicked;
      _popup.Closing -= OnClosing;
    }

    protected override void OnDispose()
    {
      _popup.Dispose();
      ViewModels = null;
    }

    /// <summary>
    /// Shared by this popup and the exceeded-rarity popup: it plays the close sound only when a
    /// popup is cancelled or closed with false, never when it is closed with true.
    /// </summary>
    private void OnClosing(OperationResult<bool> operationResult)
    {
      if(operationResult.IsCancelled || (operationResult.IsCompleted && !operationResult.Result))
      {
        _commonSounds.PlayPopupCloseSound();
      }
    }

    private async void OnSpinClicked()
    {
      // There are three cases. Over the requirement asks for confirmation first, exactly on it
      // closes at once, and under it does nothing, which matches the spin button that
      // HandleRarityToSpin disables then.
      if(_rarityToSpin > _rarityToSpinRequired)
      {
        // The token and child context are taken before the overlay appears; the using block keeps
        // the overlay up until the confirmation popup returns.
        var token = StopToken;
        var childViewContext = ViewContext.CreateChild();

        using(_overlayFactory.Show(ViewContext, OverlaySettings.LightFadeOverlay))
        {
          var result = await ShowRarityExceededPopupAsync(childViewContext, token);
          if(result.IsCompleted && result.Result)
          {
            _popup.DoClose(true);
          }
        }
      }
      else if(_rarityToSpin == _rarityToSpinRequired)
      {
        _popup.DoClose(true);
      }
    }

    /// <summary>
    /// The amount is the negated pick, so 2 selected becomes -2; the id and new flag come from the
    /// base model.
    /// </summary>
    private static AlbumSticker AsAlbumSticker(SelectStickerViewModel viewModel)
    {
      return new AlbumSticker
      {
        sticker_id = viewModel.BaseModel.Id,
        amount = -(int)viewModel.SelectedAmount,
        is_new = viewModel.BaseModel.IsNew
      };
    }

    private void OnDecreaseClicked(SelectStickerViewModel viewModel)
    {
      viewModel.SelectedAmount--;

      // The order matters: the flags are refreshed while _rarityToSpin still holds the old total,
      // which is why HandleIncreaseDecrease adds the adjustment itself before HandleRarityToSpin
      // moves the total.
      HandleIncreaseDecrease(-viewModel.BaseModel.Rarity);
      HandleRarityToSpin(-viewModel.BaseModel.Rarity);
    }

    private void OnIncreaseClicked(SelectStickerViewModel viewModel)
    {
      viewModel.SelectedAmount++;

      HandleIncreaseDecrease(viewModel.BaseModel.Rarity);
      HandleRarityToSpin(viewModel.BaseModel.Rarity);
    }

    private async Task<OperationResult<bool>> ShowRarityExceededPopupAsync(IViewContext viewContext, CancellationToken token)
    {
      var albumId = _albumSession.AlbumId;
      var path = _albumResourcesPathResolver.GetExceededRarityPopupPath(albumId);

      // The popup is created on a background thread and can be cancelled through the token; if
      // creation does not complete, a result built without a value is returned.
      var popupResult = await AsyncOps.TryOnBackgroundThread(() => _uiFactory.Create<IExceededRarityPopup>(path), token);
      if(popupResult.IsCompleted)
      {
        // The using block disposes the exceeded popup once it has been shown and closed.
        using(var popup = popupResult.Result)
        {
          popup.Closing += OnClosing;
          // Shows the required amount, not the current selection.
          popup.RarityToSpin = _rarityToSpinRequired;

          return await _showPopupCommand.ShowPopupAsync(popup, viewContext, token, ShowingBehaviors.DefaultNoTapOutside);
        }
      }

      return new OperationResult<bool>();
    }

    private void HandleIncreaseDecrease(int rarityAdjustment)
    {
      foreach(var viewModel in ViewModels)
      {
        // Every flag is true while the new total stays below the requirement; with required 10, a
        // current total of 8 and an adjustment of +2, the sum is 10, so all flags become false.
        viewModel.EnoughRarity = (_rarityToSpin + rarityAdjustment) < _rarityToSpinRequired;
      }
    }

    private void HandleRarityToSpin(int rarityAdjustment)
    {
      _rarityToSpin += rarityAdjustment;

      // Shows what remains unselected: with total_rarity 30 and 12 selected, the popup shows 18.
      _popup.TotalRarity = _parameters.CraftingData.total_rarity - _rarityToSpin;
      _popup.RarityToSpin = _rarityToSpin;

      // Progress is clamped at 1: with required 10, a total of 4 gives 0.4 and a total of 12 gives
      // 1.
      var progress = Math.Min(1f, (float)_rarityToSpin / _rarityToSpinRequired);
      _popup.Progress = progress;
      _popup.SpinButtonEnabled = _rarityToSpin >= _rarityToSpinRequired;

      var rarityToSpinExceeded = _rarityToSpin > _rarityToSpinRequired;
      _popup.RarityToSpinExceeded = rarityToSpinExceeded;

      // The exceeded state takes priority over direction, so removing a sticker while still over
      // the requirement plays the exceeded sound; a zero adjustment counts as a decrease.
      if(rarityToSpinExceeded)
      {
        _commonSounds.PlayRarityExceeded();
      }
      else if(rarityAdjustment > 0)
      {
        _commonSounds.PlayProgressIncrease();
      }
      else
      {
        _commonSounds.PlayProgressDecrease();
      }
      _popup.InvalidateDataModel();
    }

    private void InitializePopup()
    {
      var albumId = _albumSession.AlbumId;
      var path = _albumResourcesPathResolver.GetSelectStickersPopupPath(albumId);

      _popup = _uiFactory.Create<ISelectStickersPopup>(path);

      ViewModels = CreateSelectStickerModels();
      // The table pages the view models two rows by four columns, and the binding is created for
      // one page of eight cells. The popup opens on the table's middle page.
      var table = new SelectStickerTableModel(ViewModels, RowsPerPage, ColumnsPerPage);
      _popup.InitializeStickersTable(table, _albumBindingFactory.CreateSelectSticker(RowsPerPage * ColumnsPerPage), RowsPerPage, ColumnsPerPage);
      _popup.SetPage(table.MidPage);

      _popup.TotalRarity = _parameters.CraftingData.total_rarity;
      _popup.RarityToSpinRequired = _rarityToSpinRequired;
      _popup.RarityToSpin = 0;
      // Paging is needed only when the stickers overflow one page: 9 entries enable navigation and
      // 8 do not.
      _popup.NavigationEnabled = _parameters.CraftingData.sticker_duplicates.Length > RowsPerPage * ColumnsPerPage;
    }

    private SelectStickerViewModel[] CreateSelectStickerModels()
    {
      var stickerDuplicates = _parameters.CraftingData.sticker_duplicates;
      var result = new SelectStickerViewModel[stickerDuplicates.Length];

      // One view model per duplicate entry, in the same order; the base model's Amount gets the
      // owned count, and amount_for_crafting is passed alongside it.
      for(int i = 0; i < stickerDuplicates.Length; i++)
      {
        var sticker = stickerDuplicates[i];
        var stickerViewModel = _stickerViewModelsFactory.Create(_albumSession.AlbumId, sticker.sticker_id);
        stickerViewModel.Amount = sticker.amount;
        result[i] = new SelectStickerViewModel(stickerViewModel, sticker.amount_for_crafting);
      }

      return result;
    }

    /// <summary>
    /// Holds the crafting response, which supplies the stickers and rarity limits, and the sound
    /// set used for feedback.
    /// </summary>
    public class Parameters
    {
      public readonly GetCraftingDataResponse CraftingData;
      public readonly IAlbumCraftingCommonSounds CommonSounds;

      public Parameters(GetCraftingDataResponse craftingData, IAlbumCraftingCommonSounds commonSounds)
      {
        CraftingData = craftingData;
        CommonSounds = commonSounds;
      }
    }
  }
}
