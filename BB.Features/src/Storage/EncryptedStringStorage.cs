/*
 * Wraps ISecureStorage so that no exception reaches callers. Each operation runs inside an
 * ExecuteSafe overload, which catches any exception and reports it with an error code for that
 * operation and, where there is one, the key. A failed Get returns null, so callers cannot tell a
 * failed read from a missing key. Failed Set, Remove or Clear calls are silently skipped.
 */
using System;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Ioc;
using JetBrains.Annotations;
using SecureStorage;

namespace BB.Features.Storage
{
    /// <summary>
    /// Implementation of IStringStorage based on encrypted ISecureStorage.
    /// Can be used to normally interact with storage in an encrypted way.
    /// Gracefully handles any type of decryption exception, basically it silently ignores decryption failure.
    /// Reports uncaught exception as error via IErrorHandler.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)] // By IoC via interfaces.
    internal sealed class EncryptedStringStorage : IEncryptedStringStorage
    {
        private readonly ISecureStorage _storage;
        private readonly IErrorHandler _errorHandler;

        public EncryptedStringStorage(ISecureStorage storage, IErrorHandler errorHandler)
        {
            _storage = storage;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Each of the four operations has its own error code, so reports can be told apart by
        /// operation.
        /// </summary>
        public string Get(string key) => 
            ExecuteSafe(() => _storage.Get(key), key, 115000);

        public void Set(string key, string value) => 
            ExecuteSafe(() => _storage.Set(key, value), key, 115001);

        public void Remove(string key) => 
            ExecuteSafe(() => _storage.Remove(key), key, 115002);

        public void Clear() =>
            ExecuteSafe(() => _storage.Clear(), 115003);

        /// <summary>
        /// This overload serves reads. Null is the fallback value, the same one a missing key
        /// gives.
        /// </summary>
        private string ExecuteSafe(Func<string> action, string key, int errorCode)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                ReportError(key, errorCode, e);
                return null;
            }
        }

        private void ExecuteSafe(Action action, string key, int errorCode)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportError(key, errorCode, e);
            }
        }

        /// <summary>
        /// This overload takes no key, because Clear affects every entry.
        /// </summary>
        private void ExecuteSafe(Action action, int errorCode)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportError(errorCode, e);
            }
        }

        private void ReportError(string key, int errorCode, Exception e)
        {
            // Only the key goes into the message, never the value being stored.
            _errorHandler.Handle(new ReportableError(errorCode, $"Key: '{key}'", e));
        }

        private void ReportError(int errorCode, Exception e)
        {
            // With no key available, the message is left empty and the exception carries the
            // detail.
            _errorHandler.Handle(new ReportableError(errorCode, "", e));
        }
    }
}
