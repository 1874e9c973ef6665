/*
 * Keeps the context values as two maps under one lock: fixed values written by the setters and
 * functions that are called again on every read. All setters funnel into Set, SetFunction or
 * Clear, which only touch the maps while holding the lock. GetValue and GetValues copy what they
 * need under the lock and call any functions only after leaving it, so readers always get the
 * functions' current results and no lock is held while outside code runs. UserSeed keeps an int
 * field and copies every assignment into the values, so the seed is read from the field but sent
 * from the map.
 */
using System;
using System.Collections.Generic;
using EventStream;

namespace BB
{
    /// <summary>
    /// The values sent with every analytics event. Each SetX stores one value under the key x in
    /// snake case (SetCityId under "city_id"); SetXFunc stores a function read each time the values
    /// are taken; ClearX removes the value. UserSeed is also sent, as "seed".
    /// </summary>
    public class AmbientContext : IAmbientContext
    {
        /// <summary>
        /// Guards both dictionaries. Every read and write of them takes it, but no stored function
        /// is ever invoked while it is held.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Fixed values by key. A key set to null stays present with a null value, while Clear
        /// removes the key, so GetValues lists the first case and leaves out the second.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        /// <summary>
        /// Functions by key, called on every GetValue or GetValues. Nothing in this class removes
        /// an entry, so a function stays until another SetFunction for the same key replaces it.
        /// </summary>
        private readonly Dictionary<string, Func<object>> _functions = new Dictionary<string, Func<object>>();
        /// <summary>
        /// Backing value for UserSeed. The getter reads this field, not the "seed" entry in
        /// _values.
        /// </summary>
        private int _userSeed;

        public int UserSeed
        {
            get { return _userSeed; }
            // Writes both the field and the "seed" entry, so even 0 is stored and sent as a seed.
            set
            {
                _userSeed = value;
                Set("seed", value);
            }
        }

        /// <summary>
        /// Functions are checked first. If a key has a function, its fresh result is returned even
        /// when a fixed value is stored under the same key. A key found in neither map gives null,
        /// which looks the same as a stored null.
        /// </summary>
        public object GetValue(string key)
        {
            Func<object> function;
            lock (_lock)
            {
                if (!_functions.TryGetValue(key, out function))
                    return _values.TryGetValue(key, out var value) ? value : null;
            }
            // Called after leaving the lock, so a slow function does not block setters on other
            // threads. An exception thrown by the function reaches the caller.
            return function();
        }

        /// <summary>
        /// The stored values and the current results of the functions, in no fixed order.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> GetValues()
        {
            List<KeyValuePair<string, object>> result;
            List<KeyValuePair<string, Func<object>>> functions;
            lock (_lock)
            {
                // These copies are a snapshot: sets made while the functions run do not change
                // this call, and the returned list is not tied to the context afterwards.
                result = new List<KeyValuePair<string, object>>(_values);
                functions = new List<KeyValuePair<string, Func<object>>>(_functions);
            }
            // A key held in both maps appears twice, once with the stored value and once with the
            // function's result. An exception from any function ends the whole call with no
            // result.
            foreach (var function in functions)
                result.Add(new KeyValuePair<string, object>(function.Key, function.Value()));
            return result;
        }

        public void SetSeed(int seed)
        {
            // Goes through UserSeed so the field and the "seed" entry stay in step.
            UserSeed = seed;
        }

        public void SetAppVersion(object value)
        {
            Set("app_version", value);
        }

        public void SetBrowser(object value)
        {
            Set("browser", value);
        }

        public void SetBrowserVersion(object value)
        {
            Set("browser_version", value);
        }

        public void SetCityId(object value)
        {
            Set("city_id", value);
        }

        public void SetDeviceName(object value)
        {
            Set("device_name", value);
        }

        public void SetDeviceType(object value)
        {
            Set("device_type", value);
        }

        public void SetDynamicConfigCommit(object value)
        {
            Set("dynamic_config_commit", value);
        }

        public void SetFirstVersionStart(object value)
        {
            Set("first_version_start", value);
        }

        public void SetFreeDiskSpaceBytes(object value)
        {
            Set("free_disk_space_bytes", value);
        }

        public void SetFtueTutorialState(object value)
        {
            Set("ftue_tutorial_state", value);
        }

        public void SetIsAutoConnection(object value)
        {
            Set("is_auto_connection", value);
        }

        public void SetIsWarmLaunch(object value)
        {
            Set("is_warm_launch", value);
        }

        public void SetLaunchFunnel(object value)
        {
            Set("launch_funnel", value);
        }

        public void SetLaunchIndex(object value)
        {
            Set("launch_index", value);
        }

        public void SetLoadingMonitoringFeature(object value)
        {
            Set("loading_monitoring_feature", value);
        }

        public void SetLoginMode(object value)
        {
            Set("login_mode", value);
        }

        public void SetLoginScreenVersion(object value)
        {
            Set("login_screen_version", value);
        }

        public void SetManualConnectionCase(object value)
        {
            Set("manual_connection_case", value);
        }

        public void SetNetworkOperator(object value)
        {
            Set("network_operator", value);
        }

        public void SetOsName(object value)
        {
            Set("os_name", value);
        }

        public void SetOsVersion(object value)
        {
            Set("os_version", value);
        }

        public void SetPlatformSubType(object value)
        {
            Set("platform_sub_type", value);
        }

        public void SetPlatformType(object value)
        {
            Set("platform_type", value);
        }

        public void SetResourceMapSource(object value)
        {
            Set("resource_map_source", value);
        }

        public void SetRoomId(object value)
        {
            Set("room_id", value);
        }

        public void SetRoundId(object value)
        {
            Set("round_id", value);
        }

        public void SetSessionId(object value)
        {
            Set("session_id", value);
        }

        public void SetSid(object value)
        {
            Set("sid", value);
        }

        public void SetStaticDataSource(object value)
        {
            Set("static_data_source", value);
        }

        public void SetSubOsName(object value)
        {
            Set("sub_os_name", value);
        }

        public void SetTestSegment(object value)
        {
            Set("test_segment", value);
        }

        public void SetTotalMemory(object value)
        {
            Set("total_memory", value);
        }

        public void SetUiid(object value)
        {
            Set("uiid", value);
        }

        public void SetUserId(object value)
        {
            Set("user_id", value);
        }

        public void SetXp(object value)
        {
            Set("xp", value);
        }

        public void SetMemoryUsageFunc(Func<object> function)
        {
            // These keys are computed on each read. Each call replaces any function already set
            // for the key.
            SetFunction("memory_usage", function);
        }

        public void SetMsgIdFunc(Func<object> function)
        {
            SetFunction("msg_id", function);
        }

        public void SetNetworkConnectionTypeFunc(Func<object> function)
        {
            SetFunction("network_connection_type", function);
        }

        public void SetNetworkTypeFunc(Func<object> function)
        {
            SetFunction("network_type", function);
        }

        public void SetServerTimestampFunc(Func<object> function)
        {
            SetFunction("server_timestamp", function);
        }

        public void SetSessionIndexFunc(Func<object> function)
        {
            SetFunction("session_index", function);
        }

        public void SetTimestampFunc(Func<object> function)
        {
            SetFunction("timestamp", function);
        }

        public void SetTimezoneFunc(Func<object> function)
        {
            SetFunction("timezone", function);
        }

        public void ClearCityId()
        {
            // Only these seven keys can be removed. Clearing an absent key does nothing, and the
            // function-backed keys have no Clear.
            Clear("city_id");
        }

        public void ClearIsAutoConnection()
        {
            Clear("is_auto_connection");
        }

        public void ClearLoginScreenVersion()
        {
            Clear("login_screen_version");
        }

        public void ClearManualConnectionCase()
        {
            Clear("manual_connection_case");
        }

        public void ClearRoomId()
        {
            Clear("room_id");
        }

        public void ClearRoundId()
        {
            Clear("round_id");
        }

        public void ClearSessionId()
        {
            Clear("session_id");
        }

        private void Set(string key, object value)
        {
            // The indexer adds or overwrites, so repeated calls keep only the last value.
            lock (_lock)
                _values[key] = value;
        }

        private void SetFunction(string key, Func<object> function)
        {
            lock (_lock)
                _functions[key] = function;
        }

        private void Clear(string key)
        {
            // Removes the key only from _values; a function stored under the same key would still
            // be read.
            lock (_lock)
                _values.Remove(key);
        }
    }
}
