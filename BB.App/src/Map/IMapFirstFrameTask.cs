/*
 * ProcessFrameRendered is a signal; FirstFrameRendered is a Task that callers can await.
 */
using System.Threading.Tasks;

namespace BB.App.Map
{
    public interface IMapFirstFrameTask
    {
        void ProcessFrameRendered();
        Task FirstFrameRendered { get; }
    }
}
