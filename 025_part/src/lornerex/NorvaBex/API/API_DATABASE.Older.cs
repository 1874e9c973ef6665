using lornerex.MishmashDB;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.API
{
    /// <summary>
    /// What the older core (돝 in bbApp.cs) reaches through the company database: its older API,
    /// the store, the vehicle data sources, and where the older API keeps files and documents.
    /// </summary>
    public partial class API_DATABASE
    {
        /// <summary>
        /// A source of vehicle data outside the store: whether it holds data of a vehicle (db_μ) and
        /// taking a message whose handling changed (db_σ).
        /// </summary>
        public interface IDataSource
        {
            Task<bool> db_μ(string licensePlate);
            Task db_σ(Message message);
        }

        private API api;

        /// <summary>The older database API over this company database.</summary>
        public API API => api ??= new API(this);

        /// <summary>The vehicle data sources by name (none are registered).</summary>
        public Dictionary<string, IDataSource> dbe { get; } = new();

        /// <summary>The object store.</summary>
        public mmDB dbe0 => database;

        /// <summary>The folder of the files the older API keeps (downloads, document contents).</summary>
        internal string MediaPath => Path.Combine(companyPath, "Media");

        /// <summary>The store folder of the company's own documents.</summary>
        internal string DocumentsFolder => cnv + "Documents";
    }
}
