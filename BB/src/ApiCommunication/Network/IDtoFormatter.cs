using System;

namespace ApiCommunication.Network
{
    /// <summary>
    /// Reads a reply body into an object of the given type.
    /// </summary>
    public interface IDtoFormatter
    {
        object Deserialize(Type type, string strData);
    }
}
