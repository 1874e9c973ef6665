/*
 * Daub rules for cards while dynamic pattern mode is active. The strategy applies whenever the
 * info provider reports active. It stores the power-up given to the applicability check, so
 * CanDaub, called later, can restrict QuickPick. Daub presses toggle cells; valid daubs collect
 * mods and then apply XP. An invalid daub made by a user click stays visible for a configured
 * fake-daub time and is then reverted. That time comes from the round asset config, which is
 * loaded once and cached.
 */
using System;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Features.PowerUps.Models;
using BB.Features.ResourceConfig;
using BB.MonosyneExt.Utils;
using Monosyne;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Utils;
using XLog;

namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
	internal class DynamicPatternDaubStrategy : IDaubStrategy
	{
		private readonly IDynamicPatternInfoProvider _dynamicPatternInfoProvider;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IDynamicPatternPathResolver _pathResolver;

		/// <summary>
		/// Written only by IsStrategyApplicable, so CanDaub depends on that call coming first.
		/// </summary>
		private PowerUpType _appliedPowerUpType;
		private DynamicPatternRoundAssetConfigModel _roundAssetConfigModel;

		public DynamicPatternDaubStrategy(IDynamicPatternInfoProvider dynamicPatternInfoProvider,
		                                  IResourceConfigLoader resourceConfigLoader,
		                                  IDynamicPatternPathResolver pathResolver)
		{
			_dynamicPatternInfoProvider = dynamicPatternInfoProvider;
			_resourceConfigLoader = resourceConfigLoader;
			_pathResolver = pathResolver;
		}

		public DaubStrategyPriority Priority => DaubStrategyPriority.DynamicPattern;

		public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
		{
			_appliedPowerUpType = powerupType;
			return _dynamicPatternInfoProvider.IsActive;
		}
		
		public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
		{
			// && binds before ||: any power-up other than QuickPick allows the daub, while
			// QuickPick allows it only for a wild daub press on an undaubed cell.
			return _appliedPowerUpType != PowerUpType.QuickPick ||
			       initiator == CellPressInitiator.WildDaubPowerUp && !cell.IsDaubed;
		}

		public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
		{
			var freeSpaceEnabled = cell.Mods.Any(m => m.Type == BingoModifiers.FreeSpace);
			// True for an undaubed cell, or when the press comes from auto daub, free space or
			// grace; a user click on a daubed cell passes false.
			var dontReverseDaub = !cell.IsDaubed || initiator.In(CellPressInitiator.AutoDaubFeature, CellPressInitiator.FreeSpace, CellPressInitiator.Grace);

			cell.SetDaubState(dontReverseDaub, freeSpaceEnabled);
		}

		public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
		{
			// A daub is valid only if the cell is daubed and also marked valid.
			return cell.IsValidDaubed && cell.IsDaubed;
		}

		public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
		{
			await cell.CollectActiveModsAnimatedAsync(token);
			cell.ApplyXp();
		}

		public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
		{
			// Only user clicks on daubed cells get the delayed revert; other initiators leave an
			// invalid daub as it is.
			if (cell.IsDaubed && initiator == CellPressInitiator.UserClick)
			{
				var fakeDaubDuration = await GetFakeDaubDurationAsync(token);

				// A cancelled config load returns 0, and this check leaves before any wait.
				if (token.IsCancellationRequested)
					return;

				try
				{
					await GameTimer.Wait(fakeDaubDuration, cell.View.FramePulse, token);
				}
				catch (OperationCanceledException) when (token.IsCancellationRequested)
				{
					//ignored
				}

				// The cell may have become valid or been undaubed during the wait, so the state is
				// checked again. Only a daub that is still invalid goes back through
				// ProcessDaubClick, where a user click on a daubed cell passes false.
				if (!token.IsCancellationRequested &&
				    cell.IsDaubed && !cell.IsValidDaubed)
				{
					ProcessDaubClick(cell, initiator);
				}
			}
		}

		public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
		{
			// Daub sounds play for every cell and initiator.
			return true;
		}

		private async Task<int> GetFakeDaubDurationAsync(CancellationToken token)
		{
			// The config is cached after its first successful load; a cancelled load leaves the
			// field null, so the next call tries again.
			if (_roundAssetConfigModel == null)
			{
				var getConfigResult =
					await _resourceConfigLoader.GetConfigAsync<DynamicPatternRoundAssetConfigModel>(
						_pathResolver.GetRoundAssetConfigPath(), token);

				if (getConfigResult.IsCancelled)
					return 0;

				_roundAssetConfigModel = getConfigResult.Result;
			}

			return _roundAssetConfigModel.fakeDaubDurationMs;
		}

	}
}
