/*
 * Holds the daub-and-fill module state for the city. Collect converts the city's daub_and_fill
 * data into info and round models, and the module counts as active once an info model exists.
 * Config is a settable property and is never assigned inside this class.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.DaubAndFill.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DaubAndFill.Common
{
	internal class DaubAndFillInfoProvider : IDaubAndFillInfoProvider, IModuleInfoProvider, ISkinInfoProvider, IModuleCollector
	{
		private readonly IDaubAndFillDataConverter _daubAndFillDataConverter;

		public bool IsActive => InfoModel != null;
		/// <summary>
		/// Valid only while IsActive is true; before that, InfoModel is still null.
		/// </summary>
		public string SkinName => InfoModel.SkinName;

		public DaubAndFillInfoModel InfoModel { get; private set; }
		public DaubAndFillRoundModel RoundModel { get; private set; }
		public DaubAndFillConfig Config { get; set; }
		public string Id => "daub_and_fill";
		public ModuleType Type => ModuleType.PlugIn;

		public DaubAndFillInfoProvider(IDaubAndFillDataConverter daubAndFillDataConverter)
		{
			_daubAndFillDataConverter = daubAndFillDataConverter;
		}

		public CollectResult Collect(CityModuleDto data)
		{
			DaubAndFillDto daubAndFill = data.daub_and_fill;
			// A later Collect with no daub_and_fill data leaves the earlier models in place, so
			// IsActive stays true.
			if (daubAndFill != null)
			{
				InfoModel = _daubAndFillDataConverter.ToInfoModel(daubAndFill);
				RoundModel = _daubAndFillDataConverter.ToRoundModel(daubAndFill);
			}

			return new CollectResult(Id, Type, IsActive);
		}
	}
}
