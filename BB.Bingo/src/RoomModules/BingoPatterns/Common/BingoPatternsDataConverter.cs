/*
 * Converts a server bingo-patterns DTO into module models. One result is an info model holding the
 * skin name; the other is a flat array with one pattern model for each square-index array, taken
 * across all pattern entries in order.
 */
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using System;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
	internal class BingoPatternsDataConverter : IBingoPatternsDataConverter
	{
		public BingoPatternsInfoModel ToInfoModel(BingoPatternsDto dto)
		{
			if (dto == null)
			{
				return null;
			}
			return new BingoPatternsInfoModel(dto.skinName);
		}

		public BingoPatternModel[] ToBingoPatterns(BingoPatternsDto dto)
		{
			// A null DTO or a null pattern list gives an empty array rather than null.
			if (dto?.patterns == null)
			{
				return Array.Empty<BingoPatternModel>();
			}
			List<BingoPatternModel> list = new List<BingoPatternModel>();
			foreach (PatternIndexDto pattern in dto.patterns)
			{
				foreach (int[] indexes in pattern.square_indexes)
				{
					list.Add(new BingoPatternModel(indexes));
				}
			}
			return list.ToArray();
		}
	}
}
