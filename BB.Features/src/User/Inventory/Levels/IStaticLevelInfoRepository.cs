/*
 * Looks up level information by id, also taking a dictionary of custom LevelDto entries keyed by
 * long id.
 */
using BB.Features.Communication.StaticData.Dto;
using BB.Features.User.Models;
using System.Collections.Generic;

namespace BB.Features.User.Inventory.Levels
{
    public interface IStaticLevelInfoRepository
    {
        #region Public Methods

        LevelInfoModel Get(long id, Dictionary<long, LevelDto> customLevels);

        #endregion
    }
}
