namespace BB.SettingsStorage
{
    /// <summary>
    /// Storage for user local app options
    /// </summary>
    public interface ISettingsStorage
    {
        /// <summary>
        /// Keys and values are strings only.
        /// </summary>
        void SetValue(string key, string value);
        /// <summary>
        /// Returns false when the key is absent.
        /// </summary>
        bool TryGetValue(string key, out string value);

        /// <summary>
        /// Removes the value for the key.
        /// </summary>
        void Remove(string key);
    }
}
