using System.Collections.Concurrent;
using System.Reflection;
using lornerex.MishmashDB;

namespace lornerex.NorvaBex.API.Registration
{
    /// <summary>
    /// The object types the store keeps, by the type name the database layer passes when it loads
    /// an object (API_DATABASE names the type folder: nameof(CompanyUser), nameof(Driver), ...).
    /// </summary>
    internal static class TypeRegistry
    {
        private static readonly ConcurrentDictionary<string, Type> types = new(StringComparer.Ordinal);

        /// <summary>
        /// Registers the model types of the API interface that the store can name ([DBIdentity]),
        /// and the company under the name of its folder.
        /// </summary>
        public static void Init()
        {
            foreach (var type in typeof(Interface.Company).Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && type.GetProperties().Any(p => p.IsDefined(typeof(DBIdentityAttribute), true)))
                    types.TryAdd(type.Name, type);
            }
            foreach (var type in typeof(TypeRegistry).Assembly.GetTypes())
            {
                if (type.IsClass && !type.IsAbstract && type.Namespace == typeof(API_DATABASE).Namespace && type.GetProperties().Any(p => p.IsDefined(typeof(DBIdentityAttribute), true)))
                    types.TryAdd(type.Name, type);
            }
            types[d.hb.뎾뎉()] = typeof(Interface.Company);
        }

        /// <summary>The type registered under name, or null.</summary>
        public static Type? Get(string name)
        {
            if (types.IsEmpty) Init();
            return types.TryGetValue(name ?? "", out var type) ? type : null;
        }

        /// <summary>The name the type is kept under (its folder name).</summary>
        public static string NameOf(Type type)
        {
            if (types.IsEmpty) Init();
            foreach (var pair in types)
                if (pair.Value == type && pair.Key != type.Name) return pair.Key;
            return type.Name;
        }
    }
}
