/*
 * Keeps failed report strings in a key-value storage, keyed by the generated file name. GetReport
 * asks the storage for the key with null as its fallback, and entries are deleted through
 * RemoveReport.
 */
using System.Collections.Generic;
using Core.Settings;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    internal class ErrorStorage
    {
        private readonly IKeyValueStorage _storage;

        public ErrorStorage(IKeyValueStorage storage)
        {
            _storage = storage;
        }

        public void SaveReport(string report, string fileName)
        {
            _storage.Put(fileName, report);
        }

        public IList<string> GetReportKeys()
        {
            return _storage.GetAllKeys();
        }

        public string GetReport(string key)
        {
            return _storage.Get<string>(key, null);
        }

        public void RemoveReport(string key)
        {
            _storage.Remove(key);
        }
    }
}
