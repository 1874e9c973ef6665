/*
 * Extension that deserializes a string into T through TaskUtils.Run. If the formatter throws or
 * the cast fails, it logs the type, the input and the stack trace, and returns default(T) instead
 * of throwing.
 */
using System;
using System.Threading.Tasks;
using ApiCommunication.Network;
using Core.Utils;
using XLog;


namespace BB.ApiCommunication.Utils
{
    public static class DtoFormatterUtils
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DtoFormatterUtils));
        
        public static async Task<T> DeserializeSafeAsync<T>(this IDtoFormatter dtoFormatter, string strData)
        {
            try
            {
                var data = await TaskUtils.Run(() => (T)dtoFormatter.Deserialize(typeof(T), strData));
                return data;
            }
            catch (Exception e)
            {
                Log.Error($"Error during deserialization. Type: {typeof(T)}, strData: {strData}, stackTrace: {e.StackTrace}");
            }
            
            // Callers cannot tell a failed parse from input that deserializes to the default, such
            // as null or 0 for int.
            return default;
            
        }
    }
}
