/*
 * Picks the wait-rack tips settings out of the city modules DTO and exposes them to the module.
 * Collect converts the wait_rack_tips entry when it is present, and the module counts as active
 * only once a model has been stored.
 */
using System;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.WaitRackTips.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.WaitRackTips.Common
{
	internal class WaitRackTipsInfoProvider : IWaitRackTipsInfoProvider, IModuleCollector
	{
		private readonly IWaitRackTipsDataConverter _waitRackTipsDataConverter;
		
		public WaitRackTipsInfoModel InfoModel { get; private set; }

		public WaitRackTipsInfoProvider(IWaitRackTipsDataConverter waitRackTipsDataConverter)
		{
			_waitRackTipsDataConverter = waitRackTipsDataConverter;
		}

		public bool IsActive => InfoModel != null;
		public string Id => "wait_rack_tips";
		/// <summary>
		/// Throws NullReferenceException if it is read before Collect has stored a model.
		/// </summary>
		public string SkinName => InfoModel.SkinName;
		public ModuleType Type => ModuleType.PlugIn;

	    public CollectResult Collect(CityModuleDto modulesDto)
		{
			var moduleDto = modulesDto.wait_rack_tips;
			// A missing entry leaves any earlier model in place, so IsActive keeps its previous
			// value.
			if (moduleDto != null)
			    InfoModel = _waitRackTipsDataConverter.ToInfoModel(moduleDto);
			return new CollectResult(Id, Type, IsActive);
		}
	}
}
