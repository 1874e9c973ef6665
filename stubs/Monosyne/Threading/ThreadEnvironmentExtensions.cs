// Stand-in for the Monosyne game engine: the thread environment's marshalling forms the game calls.
using System;
using System.Threading.Tasks;

namespace Monosyne.Threading
{
    public static class ThreadEnvironmentExtensions
    {
        /// <summary>Runs the action with the state on the environment's thread.</summary>
        public static Task MarshalAsync<T>(this IThreadEnvironment environment, Action<T> action, T state)
        {
            return environment.MarshalAsync(() => action(state));
        }

        /// <summary>Hands the action to the environment's thread without waiting for it.</summary>
        public static void Marshal(this IThreadEnvironment environment, Action action)
        {
            environment.MarshalAsync(action);
        }

        /// <summary>Awaiting the result continues on the environment's thread.</summary>
        public static SwitchContext SwitchTo(this IThreadEnvironment environment) => SwitchContext.To(environment);
    }
}
