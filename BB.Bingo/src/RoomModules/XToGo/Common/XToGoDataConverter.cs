/*
 * Maps server DTOs to X-to-go models: one DTO type yields an info model holding just its skin
 * name, and a DTO type of the same simple name yields a cards model with one card per data entry,
 * in matching order.
 */
using BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos;
using BB.Bingo.RoomModules.XToGo.Common.Models;
using Core.Utils;
using BB.Features.Communication.Authentication.Dto;
using System;

namespace BB.Bingo.RoomModules.XToGo.Common
{
    internal class XToGoDataConverter : IXToGoDataConverter
    {
        public XToGoInfoModel ToInfoModel(BB.Features.Communication.Authentication.Dto.XToGoDto dto)
        {
            if (dto is null) { return null; }
            return new XToGoInfoModel(dto.skinName);
        }

        public XToGoCardsModel ToXtgCardsModel(BB.Bingo.RoomModules.XToGo.Common.Communication.Dtos.XToGoDto dto)
        {
            // A missing data array gives an empty cards model rather than null.
            if (dto.xtgData == null) { return new XToGoCardsModel(Array<XToGoCardModel>.Empty); }
            XToGoCardModel[] cards = new XToGoCardModel[dto.xtgData.Length];
            for (int i = 0; i < cards.Length; i++)
            {
                cards[i] = new XToGoCardModel(dto.xtgData[i]);
            }
            return new XToGoCardsModel(cards);
        }
    }
}
