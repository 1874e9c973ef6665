/*
 * Maps report IDs to report types so that reports can be created by ID. The static constructor
 * scans the assembly that holds rep_Base, and RegisterAssembly can add further assemblies. Each
 * concrete rep_Base type is instantiated once so its ID can be read from GetReportInfo. Every
 * access to the shared map holds gdLock.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


namespace lornerex.NorvaBex.Reports
{
    public static class rep_Factory
    {
        private static readonly object gdLock = new object();
        private static readonly Dictionary<string, Type> gdTypes =
            new Dictionary<string, Type>();

        static rep_Factory()
        {
            RegisterAssembly(typeof(rep_Base).Assembly);
        }

        public static void RegisterAssembly(Assembly asm)
        {
            foreach (Type type in asm.GetTypes())
            {
                if (typeof(rep_Base).IsAssignableFrom(type)
                    && type.IsAbstract == false)
                {
                    try
                    {
                        // Requires a public parameterless constructor; a type that lacks one, or
                        // that throws here or in GetReportInfo, is caught below and left
                        // unregistered.
                        var rep = (rep_Base)Activator.CreateInstance(type);
                        var info = rep?.GetReportInfo();
                        if (info == null)
                        {
                            continue;
                        }

                        lock (gdLock)
                        {
                            // A later type that reports the same ID replaces the earlier one.
                            gdTypes[info.ID] = type;
                        }
                    }
                    catch
                    {
                        // A misbehaving report type must never break
                        // discovery of the rest. Skip it.
                    }
                }
            }
        }

        public static bool Contains(string reportID)
        {
            lock (gdLock)
            {
                return gdTypes.ContainsKey(reportID);
            }
        }

        /// <summary>
        /// Returns a new instance of the report registered under the ID,
        /// or null if none is registered.
        /// </summary>
        public static rep_Base Create(string reportID)
        {
            Type type;
            lock (gdLock)
            {
                if (gdTypes.TryGetValue(reportID, out type) == false)
                {
                    return null;
                }
            }

            // Each call returns a new instance, created after the lock is released.
            return (rep_Base)Activator.CreateInstance(type);
        }
    }
}
