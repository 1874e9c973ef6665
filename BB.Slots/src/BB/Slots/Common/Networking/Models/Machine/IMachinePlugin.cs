namespace BB.Slots.Common.Networking.Models.Machine
{
	/// <summary>
	/// A plugin of a machine from the server's machine data; the machine model finds its plugins by type.
	/// </summary>
	public interface IMachinePlugin
	{
	}
}
