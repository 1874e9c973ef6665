/*
 * Holds the daily tab's tiles, its promo tile and its reset moment. ResetTime is fixed at
 * construction as the current time plus the given span, so Empty keeps the time at which it was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Models
{
	public class DailyTabModel
	{
		public static readonly DailyTabModel Empty = new DailyTabModel(Array.Empty<DailyTileModel>(), null, TimeSpan.Zero);

		public readonly DailyTileModel[] DailyTileModels;
		public readonly PromoTileModel PromoTileModel;
		public readonly DateTime ResetTime;

		public DailyTabModel(DailyTileModel[] dailyTileModels, PromoTileModel promoTileModel, TimeSpan timeToReset)
		{
			DailyTileModels = dailyTileModels;
			PromoTileModel = promoTileModel;
			ResetTime = Time.Now + timeToReset;
		}

		/// <summary>
		/// Gives true for a null array, and also for an empty one, because All is true on no
		/// elements.
		/// </summary>
		public bool AllQuestsCompleted => DailyTileModels == null || DailyTileModels.All(m => m.IsCompleted);

		/// <summary>
		/// Gives false for a null array but true for an empty one.
		/// </summary>
		public bool AllQuestsLoadingFailed => DailyTileModels != null && DailyTileModels.All(m => !m.IsLoaded);

		public IEnumerable<DailyTileModel> LoadedDailyTileModels => DailyTileModels.Where(m => m.IsLoaded);
	}
}
