using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API
{
    /// <summary>
    /// The names the API_DATABASE partials use for its store and the company's folders.
    /// </summary>
    public partial class API_DATABASE
    {
        /// <summary>The object store.</summary>
        internal mmDB Db { get => database; private init => database = value; }
        internal mmDB Database => database;
        private mmDB store => database;

        /// <summary>The store's root folder.</summary>
        internal string RootPath { get; private init; } = "";

        /// <summary>The company's folder in the store.</summary>
        internal string CompanyPath { get => companyFolder; private init => companyFolder = value; }

        /// <summary>The company's folder as a prefix of the names below it.</summary>
        private string CompanyPrefix => companyFolder + "\\";
        private string ColName => CompanyPrefix;

        /// <summary>The vehicles' folder as a prefix of their identities.</summary>
        private string Top => ColName + d.hb.돔뎈() + "\\";

        private string SettingPath(SettingScope scope, string userIdentity) => GetSettingFolder(scope, userIdentity);

        private static void ValidateCompanyID(ref string companyID)
        {
            AssertAndTrim(ref companyID);
            API_DATABASE_Internal.AssertDBName(companyID, nameof(companyID));
        }
    }

    /// <summary>Whether a list holds anything.</summary>
    internal static class hm
    {
        public static bool exists<T>(ICollection<T>? items) => items != null && items.Count > 0;
    }

    /// <summary>Whether a text equals one of the others.</summary>
    internal static class cs
    {
        public static bool anyof(string? value, params string?[] others) => others.Any(o => string.Equals(value, o, StringComparison.Ordinal));
    }

    internal static class API_DATABASE_ListExtensions
    {
        /// <summary>The items of type T, as a new list.</summary>
        public static List<T> evaluate<T>(this System.Collections.IEnumerable items) => items.OfType<T>().ToList();
    }
}
