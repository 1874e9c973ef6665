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
        /// A source of vehicle data outside the store: whether it holds data of a vehicle and taking a
        /// message whose handling changed.
        /// </summary>
        public interface IDataSource
        {
            Task<bool> HoldsVehicleData(string licensePlate);
            Task MessageHandlingChanged(Message message);
        }

        private API api;

        /// <summary>The older database API over this company database.</summary>
        public API API => api ??= new API(this);

        /// <summary>The vehicle data sources by name (none are registered).</summary>
        public Dictionary<string, IDataSource> DataSources { get; } = new();

        /// <summary>The object store.</summary>
        public mmDB ObjectStore => database;

        /// <summary>The folder of the files the older API keeps (downloads, document contents).</summary>
        internal string MediaPath => Path.Combine(companyPath, "Media");

        /// <summary>The handling of a vehicle's message by its id (the older context table).</summary>
        public async Task<MessageContext> MessageContextLoad(mmConnection con, string messageId)
            => await con.SelectAsync<Message_External>(API.ContextTable, null, t => t.ID == messageId);

        /// <summary>A message sent to a recipient, by its id (null when there is none).</summary>
        public async Task<RecipientMessage> MessageLoad(string id)
        {
            using var con = await OpenConnectionAsync();
            return await con.SelectAsync<RecipientMessage>(MessagesFolder, null, t => t.ID == id);
        }

        public async Task MessageSave(string id, RecipientMessage message)
        {
            using var con = await OpenConnectionAsync();
            message.ID = id;
            await con.ReplaceAsync(MessagesFolder, message);
        }

        private string MessagesFolder => CompanyPrefix + nameof(RecipientMessage);

        /// <summary>The store folder of the company's own documents.</summary>
        internal string DocumentsFolder => CompanyPrefix + "Documents";
    }
}
