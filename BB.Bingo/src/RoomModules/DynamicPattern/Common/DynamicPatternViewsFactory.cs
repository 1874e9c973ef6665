/*
 * Loads the dynamic-pattern views from the paths the path resolver gives. Each load goes through
 * the resource command with default download settings and the caller's token. Most methods return
 * the command's result unchanged. The stats view is loaded as its concrete type and then wrapped
 * again as a content view. Preview cards are loaded once per card through TransactionsFacade and
 * then filled with that card's cells and the number of finish squares required, which relies on
 * the info provider already holding an InfoModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
  internal class DynamicPatternViewsFactory : IDynamicPatternViewsFactory
  {
    private readonly ICreateResourceCommand _createResourceCommand;
    private readonly IDynamicPatternPathResolver _pathResolver;
    private readonly IDynamicPatternInfoProvider _dynamicPatternInfoProvider;
    
    public DynamicPatternViewsFactory(ICreateResourceCommand createResourceCommand, IDynamicPatternPathResolver pathResolver, IDynamicPatternInfoProvider dynamicPatternInfoProvider)
    {
      _createResourceCommand = createResourceCommand;
      _pathResolver = pathResolver;
      _dynamicPatternInfoProvider = dynamicPatternInfoProvider;
    }
    
    public Task<OperationResult<IDynamicPatternCharacterView>> CreateCharacterViewAsync(CancellationToken token) 
      => _createResourceCommand.ExecuteAsync<IDynamicPatternCharacterView>(_pathResolver.GetCharacterViewPath(), DownloadSettings.Default, token);

    /// <summary>
    /// Loads the concrete RemoteResourceContentView and copies its result into an IContentView
    /// result. An incomplete load becomes an empty result, so nothing but a completed view is
    /// passed on.
    /// </summary>
    public async Task<OperationResult<IContentView>> CreateStatsPatternsViewAsync(CancellationToken token)
    {
      var remoteResourceContentViewOp = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_pathResolver.GetStatsPatternsViewPath(), DownloadSettings.Default, token);
      return remoteResourceContentViewOp.IsCompleted ? new OperationResult<IContentView>(remoteResourceContentViewOp.Result) : new OperationResult<IContentView>();
    }
      
    public Task<OperationResult<IDynamicPatternCardProgressBarView>> CreateCardProgressBarViewAsync(CancellationToken token) 
      => _createResourceCommand.ExecuteAsync<IDynamicPatternCardProgressBarView>(_pathResolver.GetCardProgressBarViewPath(), DownloadSettings.Default, token);
      
    public Task<OperationResult<IDynamicPatternCardProgressBarFlyItemView>> CreateCardProgressBarFlyItemViewAsync(CancellationToken token) 
      => _createResourceCommand.ExecuteAsync<IDynamicPatternCardProgressBarFlyItemView>(_pathResolver.GetCardProgressBarFlyItemViewPath(), DownloadSettings.Default, token);
      
    /// <summary>
    /// Starts one load per card, each from the same preview path. The loads are wrapped as
    /// functions and combined by CreateAllOrDisposeAsync, and the array result is then exposed
    /// through the interface.
    /// </summary>
    public Task<IOperationResult<IDynamicPatternPreviewCardView[]>> CreatePreviewCardViewsAsync(IReadOnlyList<IBingoCard> cards, CancellationToken token) 
      => TransactionsFacade
        .CreateAllOrDisposeAsync(token, TransactionFacadeHelper.WrapTasksWithFunc(
          cards.Select(c => CreatePreviewCardViewAsync(c, token))))
        .AsInterfaceAsync<IDynamicPatternPreviewCardView[]>();
    
    /// <summary>
    /// Loads one preview view and sets it up for a single card.
    /// </summary>
    private async Task<OperationResult<IDynamicPatternPreviewCardView>> CreatePreviewCardViewAsync(IBingoCard card, CancellationToken token)
    {
      var viewOp = await _createResourceCommand.ExecuteAsync<IDynamicPatternPreviewCardView>(_pathResolver.GetPreviewCardViewPath(), DownloadSettings.Default, token);
      // A failed load comes back cancelled too, so it never reaches the Result access below.
      if (viewOp.IsCancelled)
      {
        return new OperationResult<IDynamicPatternPreviewCardView>();
      }

      var view = viewOp.Result;
      view.SetupCells(card.Cells);
      // Reads InfoModel with no null check, so the provider must be active before preview cards
      // are built.
      view.SetExtraZone(_dynamicPatternInfoProvider.InfoModel.FinishSquaresRequired);
      
      return new OperationResult<IDynamicPatternPreviewCardView>(view);
    }
  }
}
