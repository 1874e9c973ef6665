using Android.Content;

namespace BB.XA
{
    /// <summary>
    /// Log text of an intent (MainActivity logs the result intent it is handed, which may be null).
    /// </summary>
    internal static class IntentExtensions
    {
        public static string ToDebugString(this Intent intent)
        {
            if (intent == null)
            {
                return "null";
            }

            // Example: "Action = [android.intent.action.VIEW], Data = [bingo://...]".
            return $"Action = [{intent.Action}], Data = [{intent.DataString}]";
        }
    }
}
