/*
 * Base controller for one round of a selection game. It builds the round view on initialize, adds
 * it to the canvas on start if the view is attachable, runs either restore or init, then runs
 * play, and completes with the play result. Subclasses supply those steps and call
 * ProcessPickAsync, which sends each pick through the pick processor and records the successful
 * ones. The parameters carry the round index, the restore flag, the slot module, the round model
 * and an imposed round view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Networking.Models;
using BB.Slots.Features.SelectionGames.Models;
using BB.Slots.Features.SelectionGames.Services;
using BB.Slots.Features.SelectionGames.Views;
using Core;

namespace BB.Slots.Features.SelectionGames.Controllers
{
	internal class SelectionRoundParams<TRoundView, TRoundModel>
		where TRoundView : ISelectionRoundView
		where TRoundModel : ISelectionRoundModel
	{
		public int Index;
		public bool IsRestore;
		public SlotModule Module;
		public TRoundModel RoundModel;
		public TRoundView ImposedRoundView;
	}
	internal abstract class SelectionRoundController<TRoundView, TRoundModel, TPickModel> : ControllerWithResultBase<SelectionRoundResultBase>
		where TRoundView : ISelectionRoundView
		where TRoundModel : ISelectionRoundModel
		where TPickModel : ISelectionPickModel
	{
		protected readonly SelectionRoundParams<TRoundView, TRoundModel> Parameters;

		private readonly ISelectionPickProcessor<TPickModel> _pickProcessor;
		/// <summary>
		/// Holds successful picks in the order they were processed; they are read through Picks.
		/// </summary>
		private readonly List<SelectionPick<TPickModel>> _picks;

		protected IReadOnlyList<SelectionPick<TPickModel>> Picks => _picks;
		protected TRoundModel RoundModel => Parameters.RoundModel;
		protected TRoundView RoundView { get; private set; }

		protected SelectionRoundController(SelectionRoundParams<TRoundView, TRoundModel> parameters, ISelectionPickProcessor<TPickModel> pickProcessor)
		{
			Parameters = parameters;
			_pickProcessor = pickProcessor;

			_picks = new List<SelectionPick<TPickModel>>();
		}

		protected abstract TRoundView CreateRoundView();
		protected abstract Task InitAsync();
		protected abstract Task RestoreAsync();
		protected abstract Task<SelectionRoundResultBase> PlayAsync();

		protected sealed override void OnInitialize()
		{
			RoundView = CreateRoundView();
			InitializeInternal();
		}

		protected virtual void InitializeInternal()
		{
		}

		protected sealed override async void OnStart()
		{
			// A view that is not attachable is neither added here nor removed in OnStop.
			if (RoundView.IsAttachable)
			{
				Canvas.AddChild(RoundView);
			}

			if (Parameters.IsRestore)
			{
				await RestoreAsync();
			}
			else
			{
				await InitAsync();
			}

			// If the controller is stopped during restore or init, the start sequence ends without
			// playing or completing.
			if (!IsControllerAlive)
			{
				return;
			}

			var result = await PlayAsync();
			if (!IsControllerAlive)
			{
				return;
			}

			Complete(result);
		}

		protected sealed override void OnStop()
		{
			if (RoundView.IsAttachable)
			{
				Canvas.RemoveChild(RoundView);
			}
		}

		protected sealed override void OnDispose()
		{
			DisposeInternal();
			RoundView.Dispose();
		}

		protected virtual void DisposeInternal()
		{
		}

		protected async Task<OperationResult<SelectionPick<TPickModel>>> ProcessPickAsync(ProcessEventRequestArgs args = null)
		{
			var processingResult = await _pickProcessor.ProcessPickAsync(Parameters.Module, StopToken, args);

			// A pick is recorded only if the processor completed and the controller is still
			// alive. Otherwise an empty result is returned, so callers must check it before using
			// the pick.
			if (processingResult.IsCompleted && IsControllerAlive)
			{
				_picks.Add(processingResult.Result);

				return new OperationResult<SelectionPick<TPickModel>>(processingResult.Result);
			}

			return new OperationResult<SelectionPick<TPickModel>>();
		}
	}
}
