/*
 * Turns the thanksgiving part of a city module DTO into info, round, mini-game, summary and boost
 * models through the injected converter, then reports whether the module is active. Collect is the
 * only place the models are set. Until it sees non-null thanksgiving data, IsActive and
 * IsMiniGameActive are false, and reading SkinName throws a NullReferenceException because
 * InfoModel is null. Config should be assigned before Collect, since the mini-game conversion
 * receives it.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common
{
  using System;
  using Room.Modules.Common;
  using Room.Modules.Common.Models;
  using BB.Bingo.RoomModules.Thanksgiving.Common.Models;

  internal class ThanksgivingInfoProvider : IThanksgivingInfoProvider, IModuleCollector
  {
    private readonly IThanksgivingDataConverter _thanksgivingDataConverter;

    public ThanksgivingInfoProvider(IThanksgivingDataConverter thanksgivingDataConverter)
    {
      _thanksgivingDataConverter = thanksgivingDataConverter;
    }

    /// <summary>
    /// Activity is derived from the stored info model, so it stays in step with the last successful
    /// Collect.
    /// </summary>
    public bool IsActive => InfoModel != null;

    public string SkinName => InfoModel.SkinName;

    public string Id => "thanksgiving";

    public ModuleType Type => ModuleType.PlugIn;

    public bool IsMiniGameActive => MiniGameModel != null;

    public ThanksgivingInfoModel InfoModel { get; private set; }

    public ThanksgivingConfig Config { get; set; }

    public ThanksgivingRoundModel RoundModel { get; private set; }

    public ThanksgivingMiniGameModel MiniGameModel { get; private set; }

    public ThanksgivingSummaryModel SummaryModel { get; private set; }

    public ThanksgivingBoostModel BoostModel { get; private set; }

    public CollectResult Collect(Features.Communication.Authentication.Dto.CityModuleDto modulesDto)
    {
      var dto = modulesDto.thanksgiving;
      // Missing thanksgiving data leaves the models from any earlier Collect in place rather than
      // clearing them.
      if (dto != null)
      {
        InfoModel = _thanksgivingDataConverter.ToInfoModel(dto);
        RoundModel = _thanksgivingDataConverter.ToRoundModel(dto);
        MiniGameModel = _thanksgivingDataConverter.ToMinigameModel(dto, Config);
        SummaryModel = _thanksgivingDataConverter.ToSummaryModel(dto);
        BoostModel = _thanksgivingDataConverter.ToBoostModel(dto);
      }
      // The result carries IsActive as it stands after the update above.
      return new CollectResult(Id, Type, IsActive);
    }
  }
}
