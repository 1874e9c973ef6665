/*
 * Builds the complete-puzzle-tier popup together with the narrative view for a given city and
 * tier. Both come from resources and are created through a single transactions-facade call. The
 * narrative is handed to the popup. On cancellation, an empty result is returned instead of a
 * popup.
 */
using BB.Features.Inventory.Popups.Tiers.Puzzles.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Common
{
	public class CompletePuzzleTierFactory : ICompletePuzzleTierFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly ICompleteTierPopupPathResolver _completeTierPopupPathResolver;

		public CompletePuzzleTierFactory(ICreateResourceCommand createResourceCommand, ICompleteTierPopupPathResolver completeTierPopupPathResolver)
		{
			_createResourceCommand = createResourceCommand;
			_completeTierPopupPathResolver = completeTierPopupPathResolver;
		}

		public async Task<IOperationResult<ICompletePuzzleTierPopup>> CreatePopupAsync(int cityId, int tierNumber, CancellationToken token)
		{
			// Both creations run in one CreateAllOrDisposeAsync call with the same token, and the
			// result pairs popup and narrative.
			var result = await BB.UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(() => CreateCompletePopupViewAsync(token), () => CreatePuzzleNarrativeViewAsync(cityId, tierNumber, token), token);
			if (result.IsCancelled)
			{
				// The result is built with no popup, so callers must check it before using a
				// value.
				return new OperationResult<ICompletePuzzleTierPopup>();
			}
			var (popup, narrative) = result.Result;
			// The popup takes over the narrative; CompletePuzzleTierPopup removes and disposes it
			// in OnDispose.
			popup.SetNarrative(narrative);
			return new OperationResult<ICompletePuzzleTierPopup>(popup);
		}

		private Task<IOperationResult<ICompletePuzzleTierPopup>> CreateCompletePopupViewAsync(CancellationToken token)
		{
			// The resolver supplies the path, which is loaded with default download settings and
			// exposed as the popup interface.
			return _createResourceCommand.ExecuteAsync<ICompletePuzzleTierPopup>(_completeTierPopupPathResolver.ResolveCompletePopupPath(), DownloadSettings.Default, token).AsInterfaceAsync<ICompletePuzzleTierPopup>();
		}

		private Task<IOperationResult<IPuzzleNarrativeView>> CreatePuzzleNarrativeViewAsync(int cityId, int number, CancellationToken token)
		{
			var path = _completeTierPopupPathResolver.ResolvePuzzleNarrativePath(cityId, number);
			return _createResourceCommand.ExecuteAsync<IPuzzleNarrativeView>(path, DownloadSettings.Default, token).AsInterfaceAsync<IPuzzleNarrativeView>();
		}
	}
}
