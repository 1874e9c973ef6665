/*
 * Exit prompt that always completes with false and never prompts.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public class ApplicationExitStub : IApplicationExit
    {
        public Task<bool> PromptExitAsync()
        {
            return Task.FromResult(false);
        }
    }
}
