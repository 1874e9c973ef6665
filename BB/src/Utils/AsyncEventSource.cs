/*
 * Keeps an ordered list of async handlers, in a parameterless form and a typed-parameter form, and
 * raises them either all at once, awaiting them together, or one after another in subscription
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Utils
{
    public class AsyncEventSource
    {
        private readonly List<Func<Task>> _list = new List<Func<Task>>();

        public Task RaiseAsync()
        {
            // Every handler is started before any is awaited; WhenAll completes when all tasks do
            // and carries their failures. With no subscribers an already completed task is
            // returned.
            return _list.Count > 0
                ? Task.WhenAll(_list.Select(x => x.Invoke()))
                : Task.CompletedTask;
        }

        public async Task RaiseSequentiallyAsync()
        {
            // Each handler starts only after the previous one's task completes, so a failing
            // handler stops the rest. Subscribing or unsubscribing while this loop runs makes the
            // list enumerator throw on its next step.
            foreach(var functionTask in _list)
            {
                await functionTask();
            }           
        }

        public void Subscribe(Func<Task> func)
        {
            _list.Add(func);
        }

        public void Unsubscribe(Func<Task> func)
        {
            // Remove drops only the first matching delegate, so a handler subscribed twice needs
            // two calls.
            _list.Remove(func);
        }
    }

    public class AsyncEventSource<T>
    {
        private readonly List<Func<T, Task>> _list = new List<Func<T, Task>>();

        public Task RaiseAsync(T parameter)
        {
            return _list.Count > 0
                ? Task.WhenAll(_list.Select(x => x.Invoke(parameter)))
                : Task.CompletedTask;
        }

        public async Task RaiseSequentiallyAsync(T parameter)
        {
            foreach(var functionTask in _list)
            {
                await functionTask(parameter);
            }           
        }

        public void Subscribe(Func<T, Task> func)
        {
            _list.Add(func);
        }

        public void Unsubscribe(Func<T, Task> func)
        {
            _list.Remove(func);
        }
    }
}
