/*
 * Clipboard text access: setting is synchronous, while reading returns a task.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public interface IClipboard
    {
        void Set(string obj);
        Task<string> GetAsync();
    }
}
