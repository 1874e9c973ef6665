/*
 * Supplies a fallback client description: runtime mono, OS name and version Unknown.
 */
namespace IXTALOR.Dto {
    public static class DefaultClientInfoFactory {
        public static ClientInfo Create() {
            return new ClientInfo("mono", "Unknown", "Unknown");
        }
        
    }
}
