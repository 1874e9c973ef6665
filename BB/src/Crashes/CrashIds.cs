/*
 * Holds one GUID created when the class is first used, so every crash recorded during a single app
 * run shares the same container id.
 */
using System;

namespace BB.Crashes
{
    public static class CrashIds
    {
        public static string CrashContainerId = Guid.NewGuid().ToString("D");
    }
    
}
