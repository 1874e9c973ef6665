/*
 * Wraps a HardwareIdentity so licensing code can read this host's identifiers and score one
 * machine against another. The public constructor wraps a new HardwareIdentity, while Create
 * builds one from four given strings through HardwareIdentity.FromValues. Compare hands both
 * wrapped identities to Score, so a stored set of values and a live one can be compared.
 */
using lornerex.NorvaBex.App.Licensing;

namespace NorvaBex.Licensing;

/// <summary>The machine a licence token is bound to, over <see cref="HardwareIdentity"/>.</summary>
internal class MachineIdentity
{
    private readonly HardwareIdentity identity;

    public MachineIdentity() => identity = new HardwareIdentity();

    /// <summary>
    /// Private, so the only shown caller is Create, which passes in an identity built from stored
    /// values.
    /// </summary>
    private MachineIdentity(HardwareIdentity identity) => this.identity = identity;

    public static string OsMachineId => HardwareIdentity.GetMachineId();

    public static string MachineName => HardwareIdentity.GetMachineName();

    public static string UserName => HardwareIdentity.GetUserName();

    public static string MacAddress => HardwareIdentity.GetMacAddressString();

    /// <summary>The first IPv4 address of this host, or empty.</summary>
    public static string HostAddress
    {
        get
        {
            // Any failure while resolving the host name returns an empty string instead of
            // throwing. A host with only IPv6 addresses also gets an empty string, because
            // FirstOrDefault then yields null.
            try
            {
                return System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName())
                    .FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)?.ToString() ?? "";
            }
            catch
            {
                return "";
            }
        }
    }

    /// <summary>
    /// The MAC addresses arrive as one string, the same form the MacAddress property returns.
    /// </summary>
    public static MachineIdentity Create(string osMachineId, string machineName, string macAddresses, string userName) =>
        new(HardwareIdentity.FromValues(osMachineId, machineName, macAddresses, userName));

    /// <summary>The match score of two machines (<see cref="HardwareIdentity.Score"/>).</summary>
    public double Compare(MachineIdentity other, bool checkUserName) => identity.Score(other?.identity, checkUserName);
}
