using System.Threading.Tasks;

namespace BB.Flows
{
    /// <summary>
    /// A flow of units in executable
    /// </summary>
    /// <remarks> Can be configured and awaited </remarks>
    public interface IReadOnlyFlow
    {
        /// <summary>
        /// Runs every unit that was built into the flow.
        /// </summary>
        Task RunAsync();
    }
}
