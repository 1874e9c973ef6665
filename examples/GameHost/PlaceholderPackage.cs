using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using BB.Features.Resources.Loader;
using PackageAttributes;

namespace GameHost
{
    /// <summary>
    /// The package's assets: the game's art is not part of the repository, so the package is a blank placeholder that
    /// holds only the scene resolution the game's screen settings read, an empty folder for each content package the
    /// game's views name ([SceneResource], in the game's assemblies beside this one), for the built-in splash and
    /// loading screens, for the packages the lobby's views open at once, with no download before (the top and side
    /// panels' and the friends center's map gift tutorial's), and for each package of the game's package list, and the
    /// map of the assets packaged with it (none). Returns the ids of the packages it holds (their origins), for the server's map of the remote assets.
    /// </summary>
    public static class PlaceholderPackage
    {
        public static IReadOnlyCollection<string> Write(string package)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(package));
            File.Delete(package);
            var folders = new SortedSet<string> { "builtin/splash", "builtin/loading", "dynamic/hud/top", "dynamic/hud/side", "dynamic/features/friend_center/map_gift_tutorial" };
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "BB*.dll"))
            {
                Type[] types;
                try { types = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var attribute in types.SelectMany(t => t.GetCustomAttributes<SceneResourceAttribute>(false)))
                    if (!string.IsNullOrEmpty(attribute.Package))
                        folders.Add(attribute.Package.Trim('/'));
            }
            var ids = new SortedSet<string>(folders);
            foreach (var entry in new PackageListRegistry(typeof(Packages.PackageList)).Registry.Where(e => e.Key != ""))
            {
                folders.Add(entry.Key);
                ids.Add(entry.Value.Origin);
            }
            using var zip = ZipFile.Open(package, ZipArchiveMode.Create);
            foreach (var folder in folders)
                zip.CreateEntry("assets/" + folder + "/");
            using (var resolution = new StreamWriter(zip.CreateEntry("resolution/scene.resolution").Open()))
                resolution.WriteLine("720");
            using (var assetMap = new StreamWriter(zip.CreateEntry("assetMap.json").Open()))
                assetMap.WriteLine("{\"Packages\":[]}");
            return ids;
        }
    }
}
