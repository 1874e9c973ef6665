/*
 * Immutable pyramid minigame state: floors of tiles, the player's steps, jackpot data and a time
 * limit. The constructor locates the first jackpot tile through JackpotPosition and reads its
 * credits and coupon rewards. Building a model without a jackpot tile, or with no credits reward
 * on that tile, therefore throws. GetWonTile maps the last step's floor and tile numbers to list
 * indices to return the tile that step landed on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Bingo.RoomModules.Pyramid.Common.Models
{
    internal class PyramidMinigameModel
    {
        public readonly IReadOnlyList<PyramidFloorModel> Floors;
        public readonly IReadOnlyList<PyramidStepModel> Steps;
        public readonly PyramidJackpotModel Jackpot;
        public readonly Int32 TimeLimitMs;
        public RewardModel JackpotCreditsReward { get; }
        public RewardModel JackpotPromoReward { get; }

        /// <summary>
        /// JackpotPosition is computed on first read and then cached; the constructor's read fills
        /// the cache.
        /// </summary>
        private Boolean _jackpotPositionCalculated = false;
        private (Int32 row, Int32 column) _jackpotPosition;
        public (Int32 row, Int32 column) JackpotPosition
        {
            get
            {
                if (!_jackpotPositionCalculated)
                {
                    _jackpotPositionCalculated = true;
                    _jackpotPosition = GetJackpotIndex();
                }
        
                return _jackpotPosition;
            }
        }
        
        public PyramidMinigameModel(
            IReadOnlyList<PyramidFloorModel> floors,
            IReadOnlyList<PyramidStepModel> steps,
            PyramidJackpotModel jackpot,
            Int32 timeLimitMs)
        {
            Floors = floors;
            Steps = steps;
            Jackpot = jackpot;
            TimeLimitMs = timeLimitMs;
            
            // Item1 is the floor index and Item2 the tile index within that floor; both are list
            // positions, not Number values.
            var jackpotTile = Floors[JackpotPosition.Item1].Tiles[JackpotPosition.Item2];

            // First throws when the jackpot tile has no Credits reward, whereas a missing Coupon
            // reward only leaves JackpotPromoReward at its default value.
            JackpotCreditsReward = jackpotTile.CurrentRewards.First(r => r.Type == RewardType.Credits);
            JackpotPromoReward = jackpotTile.CurrentRewards.FirstOrDefault(r => r.Type == RewardType.Coupon);
        }

        public Int32 GetFloorIndexByNumber(Int32 floorNumber) =>
            Floors.IndexOf(model => model.Number == floorNumber);

        /// <summary>
        /// Steps hold numbers, so both are mapped to indices before indexing. For example, a last
        /// step (Floor 3, Tile 2) finds the floor whose Number is 3, then its tile whose Number is
        /// 2. Steps.Last throws when there are no steps.
        /// </summary>
        public PyramidTileModel GetWonTile()
        {
            var lastStep = Steps.Last();
            var floorIndex = GetFloorIndexByNumber(lastStep.Floor);
            var floor = Floors[floorIndex];
            var tileIndex = floor.GetTileIndexByNumber(lastStep.Tile);

            return floor.Tiles[tileIndex];
        }

        /// <summary>
        /// Scans floors and tiles from index 0 and returns the first Jackpot tile it finds; a
        /// jackpot as the second tile of the third floor gives (2, 1).
        /// </summary>
        private (Int32, Int32) GetJackpotIndex()
        {
            for (var floorIndex = 0; floorIndex < Floors.Count; floorIndex++)
            {
                var floor = Floors[floorIndex];
                for (int tileIndex = 0; tileIndex < floor.Tiles.Count; tileIndex++)
                {
                    if (floor.Tiles[tileIndex].Type == PyramidTileTypes.Jackpot)
                    {
                        return (floorIndex, tileIndex);
                    }
                }
            }

            throw new InvalidDataException("Pyramid Jackpot tile doesn't exist!");
        }
    }
}
