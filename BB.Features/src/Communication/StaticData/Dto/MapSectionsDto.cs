/*
 * Wraps the section array; the repository copies slots into SlotsMapSections.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class MapSectionsDto
    {
        public MapSectionDto[] slots;
    }
}
