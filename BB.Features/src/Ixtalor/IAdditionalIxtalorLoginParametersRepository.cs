/*
 * Holds extra Ixtalor login parameters as a read-only dictionary of object values, changed one key
 * at a time.
 */
using System.Collections.Generic;

namespace BB.Features.Ixtalor
{
    public interface IAdditionalIxtalorLoginParametersRepository
    {
        IReadOnlyDictionary<string, object> AdditionalParameters { get; }
        
        void AddOrUpdateParameter(string key, object value);

        void RemoveParameter(string key);
    }
}
