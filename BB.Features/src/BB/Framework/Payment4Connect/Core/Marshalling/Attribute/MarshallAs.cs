namespace BB.Framework.Payment4Connect.Core.Marshalling.Attribute
{
    /// <summary>
    /// The form an enum value takes on the wire: String is by its name.
    /// </summary>
    public enum MarshallAs
    {
        String
    }
}
