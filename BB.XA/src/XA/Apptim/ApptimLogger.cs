/*
 * Writes each message to the Android system log at Info level under a fixed tag.
 */
using Android.Util;
using BB.App.Apptim;
using Java.Lang;

namespace BB.XA.Apptim
{
    public class ApptimLogger : IApptimLogger
    {
        private const string Tag = "{APPTIM_EVENT}:";
        
        public void Log(string message)
        {
            Android.Util.Log.Info(Tag, message);
        }
    }
}
