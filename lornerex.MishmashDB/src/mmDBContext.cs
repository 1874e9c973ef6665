/*
 * Holds a database ID and node ID pair that identifies a context, and converts it to and from one
 * "databaseID:nodeID" string. Format and ToString join the pair with a single colon, and Parse
 * reverses that, so a pair whose database ID has no colon survives the round trip unchanged.
 */
namespace lornerex.MishmashDB
{
    #region Context

    /// <summary>
    /// Identifikátor kontextu v remote systému
    /// </summary>
    internal class mmDBContext
    {
        public string DatabaseID { get; set; } = "";
        public string NodeID { get; set; } = "";

        public mmDBContext() { }

        public mmDBContext(string databaseID, string nodeID)
        {
            DatabaseID = databaseID;
            NodeID = nodeID;
        }

        /// <summary>
        /// Formátuje databaseID a nodeID do string formátu
        /// </summary>
        public static string Format(string databaseID, string nodeID)
        {
            return $"{databaseID}:{nodeID}";
        }

        /// <summary>
        /// Vytvoří mmDBContext z string formátu
        /// </summary>
        public static mmDBContext Parse(string contextString)
        {
            if (string.IsNullOrEmpty(contextString))
                throw new ArgumentException("mmDBContext.Parse: Context string cannot be null or empty");

            // Splitting with a limit of two cuts only at the first colon, so "db:a:b" gives
            // DatabaseID "db" and NodeID "a:b". A string with no colon yields one part and is
            // rejected.
            var parts = contextString.Split(':', 2);
            if (parts.Length != 2)
                throw new ArgumentException($"mmDBContext.Parse: Invalid context format '{contextString}'. Expected 'databaseID:nodeID'");

            return new mmDBContext
            {
                DatabaseID = parts[0],
                NodeID = parts[1]
            };
        }

        public override string ToString() => Format(DatabaseID, NodeID);
    }

    #endregion

}
