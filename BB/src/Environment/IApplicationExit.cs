using System.Threading.Tasks;

namespace BB.Environment
{
    /// <summary>
    /// Prompts for exiting the application and returns a bool asynchronously.
    /// </summary>
    public interface IApplicationExit
    {
        Task<bool> PromptExitAsync();
    }
}
