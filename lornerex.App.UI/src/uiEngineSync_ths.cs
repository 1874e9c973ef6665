/*
 * Queues actions from any thread and runs all of them on the engine's animation step, in the order
 * they were added.
 */
using System.Collections.Concurrent;

namespace lornerex.App.UI;


internal class uiEngineSync_ths
{
    private readonly ConcurrentQueue<Action> actions = new ();


    public void Enqueue(Action? action)
    {
        if(action == null)
        {
            return;
        }

        
        actions.Enqueue(action);
    }



    /// <summary>
    /// Actions enqueued while draining also run in this pass; an exception from one action is
    /// caught and dropped so the rest still run.
    /// </summary>
    public void ProcessAll()
    {
        while (actions.TryDequeue(out var action))
        {
            try
            {
                action();
            }
            catch (Exception)
            {
            }
        }
    }
}
