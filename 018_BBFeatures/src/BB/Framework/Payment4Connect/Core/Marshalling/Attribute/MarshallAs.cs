namespace BB.Framework.Payment4Connect.Core.Marshalling.Attribute
{
    /// <summary>
    /// Wire form of a marshalled enum.
    /// </summary>
    public enum MarshallAs
    {
        /// <summary>
        /// By the enum value's name.
        /// </summary>
        String
    }
}
