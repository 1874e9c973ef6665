/*
 * Builds resource path patterns under dynamic/slots/city_{0}/, either from a view type's
 * SlotResource attribute or from a package and object path. The city placeholder is left
 * unformatted for callers such as SlotViewsFactory to fill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BB.Slots.Common.Views
{
    public static class SlotSceneUtils
    {
        public static string GetPathPattern(this Type type)
        {
            // The attribute type must match exactly, so subclasses of SlotResourceAttribute are
            // not found; when no match exists an exception is thrown.
            if (!(type.GetTypeInfo().GetCustomAttributes().FirstOrDefault(a => a.GetType() == typeof(SlotResourceAttribute))
                is SlotResourceAttribute attrib))
            {
                throw new Exception($"MachineResourceAttribute not found for {type}");
            }

            return attrib.PathPattern;
        }

        public static string GetPathPattern<T>()
        {
            return GetPathPattern(typeof(T));
        }
        
        public static string GetPathPattern(SlotPackages package, string objectPath)
        {
            if (!SlotPackagesMapping.Paths.TryGetValue(package, out var path))
                throw new KeyNotFoundException($"Cannot find mapped path for package: {package}");

            return "dynamic/slots/city_{0}/" + path + "/" + objectPath;
        }
        
        /// <summary>
        /// Only the package segment is formatted with args. For example, IndexedMiniGame with
        /// scene.object and args 3 gives dynamic/slots/city_{0}/minigame_3/scene.object.
        /// </summary>
        public static string GetPathPattern(SlotPackages package, string objectPath, params object[] args)
        {
            if (!SlotPackagesMapping.Paths.TryGetValue(package, out var pathFormat))
                throw new KeyNotFoundException($"Cannot find mapped path for package: {package}");
            
            string formattedPath = string.Format(pathFormat, args);

            return "dynamic/slots/city_{0}/" + formattedPath + "/" + objectPath;
        }
    }
}
