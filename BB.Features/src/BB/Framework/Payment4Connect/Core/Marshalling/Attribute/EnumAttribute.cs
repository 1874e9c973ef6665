using System;

namespace BB.Framework.Payment4Connect.Core.Marshalling.Attribute
{
    /// <summary>
    /// How an enum's values are marshalled to and from the server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class EnumAttribute : System.Attribute
    {
        public MarshallAs Marshalling { get; set; }
    }
}
