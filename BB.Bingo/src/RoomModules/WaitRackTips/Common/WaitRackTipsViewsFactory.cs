/*
 * Creates the carousel view and the individual tip views through the resource creation command.
 * Tip view paths come from the path resolver. The tips are built as one batch through
 * TransactionsFacade.CreateAllOrDisposeAsync, with one delegate per tip name.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.WaitRackTips.Views;
using BB.Features.Resources;
using BB.Utils;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
	internal class WaitRackTipsViewsFactory : IWaitRackTipsViewsFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IWaitRackTipsPathResolver _pathResolver;

		public WaitRackTipsViewsFactory(ICreateResourceCommand command,
			IWaitRackTipsPathResolver pathResolver)
		{
			_createResourceCommand = command;
			_pathResolver = pathResolver;
		}
		
		public async Task<IList<IWaitRackTip>> CreateTipsAsync(IList<string> tipNames, CancellationToken token)
		{
			var funcs = new Func<Task<OperationResult<IWaitRackTip>>>[tipNames.Count];
			// Each delegate captures its own tipName, so the path is resolved and the view created
			// only when the facade invokes it.
			tipNames.ForEach((tipName, i) => funcs[i] = () => _createResourceCommand.ExecuteAsync<IWaitRackTip>(_pathResolver.ResolveTipViewPath(tipName), token: token));
			var createViews = await TransactionsFacade.CreateAllOrDisposeAsync(token, funcs);
			// A cancelled batch yields a new empty list instead of the facade's result.
			return createViews.IsCancelled ? new List<IWaitRackTip>() : new List<IWaitRackTip>(createViews.Result);
		}

		public Task<OperationResult<IWaitRackTipsView>> CreateTipsCarouselAsync(string path, CancellationToken token)
		{
			// Returns the raw OperationResult, so the caller checks for cancellation and takes
			// over disposing the created view.
			return _createResourceCommand.ExecuteAsync<IWaitRackTipsView>(path, token: token);
		}
	}
}
