/*
 * Decides and carries out daubing of card cells while hidden items are active, and supports a
 * timed undaub of wrong manual daubs. IsStrategyApplicable stores the power-up type in a field
 * that CanDaub reads later, so it has to run first for each press. ProcessDaubClick sets the daub
 * state and flags wrong manual daubs for undaub. ProcessInvalidDaubAsync waits out the undaub
 * timeout and, if the daub is still wrong, calls ProcessDaubClick again with the same initiator.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card
{
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using BB.Bingo.Room.Common.Mods;
	using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
	using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
	using BB.Bingo.RoomBasis.BingoCards.Common;
	using BB.Bingo.RoomBasis.FakeDaub.Common;
	using BB.Bingo.RoomModules.HiddenItems.Common;
	using BB.Features.PowerUps.Models;
	using BB.Utils;


	internal class HiddenItemsDaubStrategy : IDaubStrategy
	{
		private readonly IFakeDaubInfoProvider				_fakeDaubInfoProvider;
		private readonly IHiddenItemsInfoProvider			_hiddenItemsInfoProvider;

		private PowerUpType									_appliedPowerUpType;



		public DaubStrategyPriority Priority => DaubStrategyPriority.HiddenItems;


		public HiddenItemsDaubStrategy(IFakeDaubInfoProvider fakeDaubInfoProvider, IHiddenItemsInfoProvider hiddenItemsInfoProvider)
		{
			_fakeDaubInfoProvider											= fakeDaubInfoProvider;
			_hiddenItemsInfoProvider										= hiddenItemsInfoProvider;
		}


		public bool IsStrategyApplicable(ICardCell cell, CellPressInitiator initiator, PowerUpType powerupType)
		{
			_appliedPowerUpType												= powerupType;

			return _hiddenItemsInfoProvider.IsActive;
		}


		public bool CanDaub(ICardCell cell, CellPressInitiator initiator)
		{
			// While undaub is active and the current power-up is the wild daub, only a wild daub power-up
			// on an undaubed cell may daub.
			return !_fakeDaubInfoProvider.InfoModel.IsUndaubActive || _appliedPowerUpType != PowerUpType.WildDaub || initiator == CellPressInitiator.WildDaubPowerUp && !cell.IsDaubed;
		}


		public void ProcessDaubClick(ICardCell cell, CellPressInitiator initiator)
		{
			var isFreeModOn													= cell.Mods.Any(m => m.Type == BingoModifiers.FreeSpace);
			// A press on an already daubed cell gives false and takes the daub off, unless it
			// comes from auto-daub, free space or grace, which give true. For example, a daubed
			// cell pressed with Manual gives !true || false, which is false.
			var isActive													= !cell.IsDaubed || initiator.In(CellPressInitiator.AutoDaubFeature, CellPressInitiator.FreeSpace, CellPressInitiator.Grace);

			cell.SetDaubState(isActive, isFreeModOn);

			if (cell.IsDaubed && !cell.IsValidDaubed && initiator == CellPressInitiator.Manual && _fakeDaubInfoProvider.InfoModel.IsUndaubActive)
			{
				cell.IsWaitingForUndaub										= true;
			}
			else
			{
				cell.IsWaitingForUndaub										= false;
			}
		}


		public bool DaubIsValid(ICardCell cell, CellPressInitiator initiator)
		{
			return cell.IsValidDaubed && cell.IsDaubed;
		}


		public async Task ProcessValidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
		{
			await cell.CollectActiveModsAnimatedAsync(token);

			if (token.IsCancellationRequested)
			{
				return;
			}

			cell.ApplyXp();
		}


		public async Task ProcessInvalidDaubAsync(ICardCell cell, CellPressInitiator initiator, CancellationToken token)
		{
			if (_fakeDaubInfoProvider.InfoModel.IsUndaubActive && cell.IsDaubed && initiator == CellPressInitiator.Manual)
			{
				// The wait is paced by the cell view's FramePulse and stops on the token.
				// Afterwards the cell is checked again, because the wait may have been cancelled
				// or the cell changed in the meantime.
				await MonosyneTimer.WaitSafeAsync(_fakeDaubInfoProvider.InfoModel.UndaubTimeoutMs, cell.View.FramePulse, token);

				if (!token.IsCancellationRequested && cell.IsDaubed && !cell.IsValidDaubed)
				{
					ProcessDaubClick(cell, initiator);
				}
			}
		}


		public bool CanPlayDaubSound(ICardCell cell, CellPressInitiator initiator)
		{
			return true;
		}
	}
}
