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
        private mmDB cns => database;

        /// <summary>The store's root folder.</summary>
        internal string RootPath { get; private init; } = "";

        /// <summary>The company's folder in the store.</summary>
        internal string CompanyPath { get => companyFolder; private init => companyFolder = value; }

        /// <summary>The company's folder as a prefix of the names below it.</summary>
        private string cnv => companyFolder + "\\";
        private string ColName => cnv;

        private string SettingPath(SettingScope scope, string userIdentity) => GetSettingFolder(scope, userIdentity);

        private static void ValidateCompanyID(ref string companyID)
        {
            AssertAndTrim(ref companyID);
            API_DATABASE_Internal.AssertDBName(companyID, nameof(companyID));
        }
    }
}
