/*
 * One sub-protocol a transport offers, given by type, version and qualified name.
 */
namespace IXTALOR.Dto {
    public sealed class SubProtocolSettings {
        public string type;
        public string version;
        public string qualifiedName;
    }
}
