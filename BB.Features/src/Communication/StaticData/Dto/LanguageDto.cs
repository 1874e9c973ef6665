/*
 * One language entry with its codes and content, keyed by id in the repository.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class LanguageDto
    {
        public int id;
        public string code;
        public string iso_code;
        public string content;
    }
}
