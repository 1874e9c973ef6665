/*
 * Declares conversions from transfer objects into the mini-game, map and round models, given the
 * current progress.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal interface ICatchAndFireDynamicToStaticModelConverter
    {
        CatchAndFireMiniGameModel ConvertMiniGameModel(
            CatchAndFireMiniGameDto miniGame,
            CatchAndFireMapDto currentMap,
            int currentProgress);

        CatchAndFireMapModel ConvertMapModel(CatchAndFireMapDto map);

        /// <summary>
        /// Progress is a float here but an int in ConvertMiniGameModel; the side-widget models
        /// arrive already built, together with whether the round widget is active.
        /// </summary>
        CatchAndFireRoundModel ConvertRoundModel(
            CatchAndFireMapDto mapDto,
            IReadOnlyList<CatchAndFirePreRoundSideWidgetModel> widgetModels,
            float currentProgress,
            bool isRoundWidgetActive);
    }
}
