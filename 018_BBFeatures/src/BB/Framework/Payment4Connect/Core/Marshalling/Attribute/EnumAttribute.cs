using System;

namespace BB.Framework.Payment4Connect.Core.Marshalling.Attribute
{
    /// <summary>
    /// Says how an enum travels to and from the server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public sealed class EnumAttribute : System.Attribute
    {
        public MarshallAs Marshalling { get; set; }
    }
}
