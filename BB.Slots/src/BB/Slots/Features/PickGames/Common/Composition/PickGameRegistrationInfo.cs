/*
 * Holds what one pick game registration needs: a city id, a controller type and a converter for
 * the game's model. GetRegistrationKey combines the city id and controller type into the key used
 * to look the controller up.
 */
using System;
using BB.Slots.Features.PickGames.Common.Models.Converters;

namespace BB.Slots.Features.PickGames.Common.Composition
{
	internal abstract class PickGameRegistrationInfo<TModel>
	{
		public readonly int CityId;
		public readonly Type GameCtrlType;
		public readonly IPickGameModelConverter<TModel> Converter;

		protected PickGameRegistrationInfo(int cityId, Type gameCtrlType, IPickGameModelConverter<TModel> converter)
		{
			CityId = cityId;
			GameCtrlType = gameCtrlType;
			Converter = converter;
		}

		public PickGameRegistrationKey GetRegistrationKey() =>
			new PickGameRegistrationKey(CityId, GameCtrlType);
	}
}
