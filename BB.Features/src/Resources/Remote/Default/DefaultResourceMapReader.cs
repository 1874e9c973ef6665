/*
 * Deserializes the default resource map from 'assetMap.json' in a file storage that the factory
 * creates fresh on each Read. The using declarations dispose the reader, text reader, stream and
 * storage in reverse order when Read returns, so the storage lives for a single read only.
 */
using System;
using System.IO;
using BB.Features.Resources.Remote.Models;
using Monosyne.Storage;
using Newtonsoft.Json;

namespace BB.Features.Resources.Remote.Default
{
    public sealed class DefaultResourceMapReader : IDefaultResourceMapReader
    {
        private readonly Func<IFileStorage> _createStorage;
        
        public DefaultResourceMapReader(Func<IFileStorage> createStorage)
        {
            _createStorage = createStorage;
        }
        
        public RemoteResourceMap Read()
        {
            using var packageStorage = _createStorage();
            using var stream = packageStorage.OpenStream("assetMap.json");
            using var textReader = new StreamReader(stream);
            using var reader = new JsonTextReader(textReader);
                
            var serializer = new JsonSerializer();
            return serializer.Deserialize<RemoteResourceMap>(reader);
        }
    }
}
