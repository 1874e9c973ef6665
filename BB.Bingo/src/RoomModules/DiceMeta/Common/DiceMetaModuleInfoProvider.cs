/*
 * Collects the dice meta data from the module payload and keeps the resulting info and round
 * models for the rest of the feature. Collect replaces both models only when the payload has a
 * dice_meta section, so a payload without it keeps whatever was collected before. IsActive is true
 * exactly when an info model exists.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.DiceMeta.Common
{
    using System.Collections.Generic;
    using Mods = Room.Common.Mods.BingoModifiers;

    internal class DiceMetaModuleInfoProvider : IModuleCollector, IDiceMetaModuleInfoProvider
    {
        private IReadOnlyList<Mods> _metaChallengeModifiers;

        public CollectResult Collect(CityModuleDto modulesDto)
        {
            var dto = modulesDto.dice_meta;
            if (dto != null)
            {
                InfoModel = DiceMetaDataConverter.ToInfoModel(dto);
                RoundModel = DiceMetaDataConverter.ToRoundModel(dto);
            }

            return new CollectResult(Id, Type, IsActive);
        }

        public bool IsActive => InfoModel != null;
        /// <summary>
        /// Reads InfoModel without a null check, so it is valid only while IsActive is true.
        /// </summary>
        public string SkinName => InfoModel.SkinName;
        public string Id => "dice_meta";
        public ModuleType Type => ModuleType.PlugIn;

        /// <summary>
        /// Built on first access and then cached; lists the four meta challenge modifiers from
        /// Normal to Mega.
        /// </summary>
        public IReadOnlyList<Mods> MetaChallengeModifiers => _metaChallengeModifiers ?? (_metaChallengeModifiers = new[]
        {
            Mods.MetaChallengeNormal,
            Mods.MetaChallengeBig,
            Mods.MetaChallengeSuper,
            Mods.MetaChallengeMega,
        });

        public DiceMetaInfoModel InfoModel { get; private set; }

        public DiceMetaRoundModel RoundModel { get; private set; }
    }
}
