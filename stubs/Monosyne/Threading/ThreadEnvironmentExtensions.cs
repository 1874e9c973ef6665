// Stand-in for the Monosyne game engine: running a one-argument action on a thread environment.
using System;
using System.Threading.Tasks;

namespace Monosyne.Threading
{
    public static class ThreadEnvironmentExtensions
    {
        /// <summary>Runs the action with the argument on the environment's thread.</summary>
        public static Task MarshalAsync<T>(this IThreadEnvironment environment, Action<T> action, T argument)
        {
            return environment.MarshalAsync(() => action(argument));
        }
    }
}
