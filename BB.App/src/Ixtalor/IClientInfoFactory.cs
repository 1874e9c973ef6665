/*
 * Abstracts creation of a ClientInfo, a type from the IXTALOR.Dto namespace.
 */
using IXTALOR.Dto;

namespace BB.App.Ixtalor
{
    public interface IClientInfoFactory
    {
        ClientInfo CreateClientInfo();
    }
}
