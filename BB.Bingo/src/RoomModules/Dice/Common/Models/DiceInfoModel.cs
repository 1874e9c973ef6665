/*
 * Holds read-only dice module settings, from theme and roll count to expiry time and widget type,
 * all fixed by the constructor.
 */
using System;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.Dice.Common.Models
{
	internal class DiceInfoModel
	{
		public readonly string ThemeName;
		public readonly bool ShowBffBadge;
		public readonly int Rolls;
		public readonly int Id;
		public readonly DateTime ExpirationDate;
		public readonly PreRoundWidgetType WidgetType;


		public DiceInfoModel(string themeName, bool showBffBadge, int rolls, int id, DateTime expirationDate,
			PreRoundWidgetType widgetType)
		{
			ThemeName = themeName;
			ShowBffBadge = showBffBadge;
			Rolls = rolls;
			Id = id;
			ExpirationDate = expirationDate;
			WidgetType = widgetType;
		}
	}
}
