/*
 * Tutorial completion request payload, holding only an id.
 */
using System;
using BB.Features.Zuul;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Pvp.Core.Communication.Dtos
{
    [Obsolete("Unused")]
    internal class PvpCompleteTutorialRequest
    {
        public int id;
    }
}
