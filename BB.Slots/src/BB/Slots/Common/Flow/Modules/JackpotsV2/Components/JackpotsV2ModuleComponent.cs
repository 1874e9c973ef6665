/*
 * Wires the jackpots module into the slot. It registers the jackpot node in the reels flow and
 * appends the processor that pulls jackpot data from spin results. Progress updates from the data
 * storage are tracked from initialization to disposal, and each one animates the jackpot view from
 * the previous values to the current ones. Bet changes are tracked only between start and stop,
 * and each one redraws the view at once for the new bet.
 */
using System.Linq;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Data;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Nodes;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Processors;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Services;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Components
{
	internal class JackpotsV2ModuleComponent : ModuleComponentBase
	{
		private readonly IBettingManager _bettingManager;

		private readonly IApparatusManager _apparatusManager;

		private readonly IJackpotsV2DataStorage _dataStorage;

		public JackpotsV2ModuleComponent(IReelsFlowRegistrator flowRegistrator, IFlowProcessorsRegistrator processorsRegistrator, IBettingManager bettingManager, IApparatusManager apparatusManager, IJackpotsV2DataStorage dataStorage)
			: base(flowRegistrator, processorsRegistrator)
		{
			_bettingManager = bettingManager;
			_apparatusManager = apparatusManager;
			_dataStorage = dataStorage;
		}

		protected override void InitializeModule()
		{
			base.InitializeModule();
			_dataStorage.ProgressUpdated += OnProgressUpdated;
		}

		protected override void DisposeModule()
		{
			base.DisposeModule();
			_dataStorage.ProgressUpdated -= OnProgressUpdated;
		}

		protected override void RegisterFlow()
		{
			RegisterNode(JackpotsV2Node.TaskSource);
		}

		protected override void RegisterProcessors(IFlowProcessorsRegistrator processorsRegistrator)
		{
			processorsRegistrator.AppendProcessor<JackpotsV2Processor>();
		}

		protected override void StartModule()
		{
			_bettingManager.BetChanged += OnBetChanged;
		}

		protected override void StopModule()
		{
			_bettingManager.BetChanged -= OnBetChanged;
		}

		/// <summary>
		/// Both models are wrapped without win info. The active bet index picks which bet's values
		/// the view animates.
		/// </summary>
		private async void OnProgressUpdated(JackpotsV2Model current, JackpotsV2Model prev)
		{
			if (_dataStorage.HasJackpotsV2 && _apparatusManager.ActiveApparatus.BackGroup.JackpotsV2View != null)
			{
				await _apparatusManager.ActiveApparatus.BackGroup.JackpotsV2View.AnimateJackpotsAsync(new JackpotsV2Data(prev), new JackpotsV2Data(current), _bettingManager.ActiveBet.Index);
			}
		}

		private void OnBetChanged(SpinBet obj)
		{
			// Skips the redraw when the slot has no jackpots, no apparatus is active, or the back
			// group has no jackpot view.
			if (_dataStorage.HasJackpotsV2 && _apparatusManager.IsApparatusActive && _apparatusManager.ActiveApparatus.BackGroup.JackpotsV2View != null)
			{
				// Uses the storage's current info rather than the bet argument. The bet matters
				// here only through ActiveBet.Index.
				JackpotsV2Data newData = new JackpotsV2Data(_dataStorage.CurrentInfo);
				_apparatusManager.ActiveApparatus.BackGroup.JackpotsV2View.UpdateAll(newData, _bettingManager.ActiveBet.Index);
			}
		}
	}
}
