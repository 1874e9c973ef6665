/*
 * Loads the native crash listener library, then passes it a path as a Java string, with Mono's
 * signal handlers removed only while the native setup runs.
 */
using System;
using System.Runtime.InteropServices;
using Android.Runtime;
using Java.Lang;

namespace Telrania.Breakpad.Xamarin.Android
{
	public static class Breakpad
	{
        [DllImport("libBreakpadCrashListener", EntryPoint = "setupCrashListener")]
        private static extern void setupCrashListener(IntPtr jniEnv, IntPtr obj, IntPtr path);
        
        public static void Initialize(string path)
        {
            JavaSystem.LoadLibrary("BreakpadCrashListener");
            
            // The finally block reinstalls Mono's handlers even if the native call throws.
            Mono.Runtime.RemoveSignalHandlers();
            try
            {
                using (var javaPath = new Java.Lang.String(path))
                {
                    // IntPtr.Zero fills the object parameter, and the Java string is disposed once
                    // the call returns.
                    setupCrashListener(JNIEnv.Handle, IntPtr.Zero, javaPath.Handle);
                }
            }
            finally
            {
                Mono.Runtime.InstallSignalHandlers();
            }
        }
    }
}
