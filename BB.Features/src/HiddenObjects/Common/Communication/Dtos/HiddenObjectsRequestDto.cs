/*
 * Base request for hidden objects calls, adding the saga or level id to the authenticated request.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    internal class HiddenObjectsRequestDto : AuthenticatedRequestBase
    {
        /// <summary>
        /// Идентификатор саги/level.
        /// </summary>
        public int hiddenObjectsId;
    }
}
