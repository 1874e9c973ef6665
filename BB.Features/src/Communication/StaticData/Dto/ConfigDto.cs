/*
 * Holds the request references and the preloader string; StaticDataRepository stores the whole
 * object as Config.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class ConfigDto
    {
        public RequestRefDto[] request_refs;
        public string preloader;
    }

    [Serializable]
    public class RequestRefDto
    {
        public int type_id;
        public string gameref;
        public int origin_id;
    }
}
