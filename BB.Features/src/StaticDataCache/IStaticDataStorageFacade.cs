/*
 * Loads the version, last-modified stamp and a typed StaticDataDto. SaveData stores a parsed
 * response with its raw text and last-modified stamp in one call.
 */
using BB.Features.Communication.StaticData.Model;

namespace BB.Features.StaticDataCache
{
    public interface IStaticDataStorageFacade
    {
        string LoadVersion();
        string LoadLastModified();
        StaticDataDto LoadData();
        void SaveData(StaticDataResponse staticDataResponse, string response, string lastModified);
        void ValidateData();
    }
}
