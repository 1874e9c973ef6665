/*
 * Persists cached static data piece by piece: the version, last-modified stamp and binary format
 * hash as strings, and the data both as a string and as a generic binary object. Each Load has a
 * matching Save, and the binary file can be checked for existence and removed.
 */
namespace BB.Features.StaticDataCache
{
    public interface IStaticDataStorage
    {
        string LoadVersion();

        string LoadData();

        T LoadBinaryData<T>();

        string LoadLastModified();

        string LoadBinaryFormatHash();

        void SaveVersion(string version);

        void SaveData(string data);

        void SaveBinaryData<T>(T staticData);

        void SaveLastModified(string lastModified);

        void SaveBinaryFormatHash(string hash);

        bool BinaryFileExists();

        void RemoveBinaryData();

        void RemoveData();
    }
}
