/*
 * Client description sent inside every handshake body. The version field is fixed by the
 * constructor rather than passed in, and ToString shows version, runtime and OS fields but leaves
 * out the browser.
 */
namespace IXTALOR.Dto {
    public class ClientInfo {
        public readonly string version;
        public readonly string runtime;
        public readonly string osName;
        public readonly string osVersion;
        public readonly string browser;

        public ClientInfo(string runtime, string osName, string osVersion, string browser = null) {
            version = "2.6.1";
            this.runtime = runtime;
            this.osName = osName;
            this.osVersion = osVersion;
            this.browser = browser;
        }

        public override string ToString() {
            return $"IXTALOR Client SDK. Version {version}. " +
                   $"[runtime=\"{runtime}\", osName=\"{osName}\", osVersion=\"{osVersion}\"]";
        }
    }
}
