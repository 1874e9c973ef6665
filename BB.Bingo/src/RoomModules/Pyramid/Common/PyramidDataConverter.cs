/*
 * Turns the pyramid DTOs into the models the room reads. ToInfoModel handles the first payload,
 * ToRoundModel the progress bars and collected items, and ToMiniGameModel the floors, tiles, steps
 * and jackpot increments. Each call builds new model objects from its DTO and keeps no state, so
 * the calls can come in any order. Collections keep the DTO order. Nested arrays other than the
 * ones handled with null checks must be present.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.Pyramid.Common.Models;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Pyramid.Common
{
    internal static class PyramidDataConverter
    {
        /// <summary>
        /// Only the skin name and the widget flag are taken; the round and minigame parts of the
        /// same DTO are converted by the other methods.
        /// </summary>
        public static PyramidInfoModel ToInfoModel(PyramidDto dto)
        {
            return new PyramidInfoModel(dto.skinName, dto.showBcsWidget);
        }

        /// <summary>
        /// Collected items and the old progress bar are optional and become null when absent; the
        /// current bar is always converted.
        /// </summary>
        public static PyramidRoundModel ToRoundModel(PyramidDto dto)
        {
            var collected = dto.collected != null ?
                new PyramidCollectedItemsModel(dto.collected.items, dto.collected.value) : null;

            var progressBarOld = dto.progressBarOld != null ?
                ToProgressBar(dto.progressBarOld) : null;

            // The current bar is read without a null check, so every DTO passed here must carry
            // it.
            return new PyramidRoundModel(ToProgressBar(dto.progressBarCurrent), progressBarOld, collected);
        }

        public static PyramidMinigameModel ToMiniGameModel(PyramidMinigameDto dto)
        {
            // The time limit arrives in seconds and is stored in milliseconds, so 30 becomes
            // 30000.
            return new PyramidMinigameModel(ToFloors(dto.floors), ToSteps(dto.steps), ToJackpotModel(dto.jackpot), dto.timeLimit * 1000);
        }

        private static RoundBarModel ToProgressBar(PyramidProgressBarDto dto)
        {
            // Reward lists on the bar are always empty in this conversion.
            return new RoundBarModel(dto.size, dto.progress, new RewardModel[0], new RewardModel[0]);
        }

        /// <summary>
        /// Floors keep the DTO order; their number field is copied, not used for sorting, and each
        /// floor's tiles are converted by ToTiles.
        /// </summary>
        private static IReadOnlyList<PyramidFloorModel> ToFloors(PyramidMinigameFloorDto[] dtos)
        {
            var result = new List<PyramidFloorModel>();

            foreach (var dto in dtos)
            {
                var floor = new PyramidFloorModel(
                    dto.number,
                    ToTiles(dto.tiles));

                result.Add(floor);
            }

            return result;
        }

        private static IReadOnlyList<PyramidTileModel> ToTiles(PyramidMinigameTileDto[] dtos)
        {
            var result = new List<PyramidTileModel>();

            foreach (var dto in dtos)
            {
                var number = dto.number;
                var type = ToTileType(dto.type);
                // Each reward goes through the shared reward converter; the tile's rewards block
                // and its current list must both be present.
                var current = dto.rewards.current.Select(reward => RewardDataConverter.ToModel(reward)).ToArray(dto.rewards.current.Length);
                // Old rewards are optional; current rewards are always expected.
                var old = dto.rewards.old?.Select(reward => RewardDataConverter.ToModel(reward)).ToArray(dto.rewards.old.Length);

                var tile = new PyramidTileModel(number, type, current, old);

                result.Add(tile);
            }

            return result;
        }

        private static PyramidTileTypes ToTileType(int type)
        {
            switch (type)
            {
                case 0: return PyramidTileTypes.Arrow;
                case 1: return PyramidTileTypes.Reward;
                case 2: return PyramidTileTypes.Jackpot;
                case 3: return PyramidTileTypes.Golden;
            }

            // Any type code outside 0 to 3 maps to Undefined rather than throwing.
            return PyramidTileTypes.Undefined;
        }

        /// <summary>
        /// Each step pairs a floor with a tile, in the order the DTO lists them.
        /// </summary>
        private static IReadOnlyList<PyramidStepModel> ToSteps(PyramidMinigameStepDto[] dtos)
        {
            return dtos
                .Select(s => new PyramidStepModel(s.floor, s.tile))
                .ToArray(dtos.Length);
        }

        /// <summary>
        /// Each increment keeps its mode, items and value as given; no totals are computed here.
        /// </summary>
        private static PyramidJackpotModel ToJackpotModel(PyramidMinigameJackpotDto dto)
        {
            return new PyramidJackpotModel(dto.increments
                .Select(s => new PyramidJackpotIncrementItemModel(s.mode, s.items, s.value))
                .ToArray(dto.increments.Length));
        }
    }
}
