/*
 * Scene-graph helpers for pick games. They find nodes by ids that may carry given "_"-joined
 * suffixes, group control-holding containers by id suffix, and attach inactive executors to them.
 * PostControlEventAsync turns the executors on and subscribes to them only while a ControlEvent is
 * sent. It then waits for the longest duration they reported, using the frame pulse.
 */
namespace BB.Slots.Features.PickGames.Common.Utils
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Monosyne;
    using Monosyne.Scene.V3;
    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.Components;

    internal static class ControlNodesUtils
    {
        public static void ChangeTexts(this IEnumerable<AbstractTextRendererNode> texts, string text)
        {
            foreach (var node in texts)
            {
                node.ChangeText(text);
            }
        }


        /// <summary>
        /// Returns the first node of type T whose id equals id once every "_"+postfix occurrence is
        /// removed. For example, "item_2_ctrl" with postfix "ctrl" becomes "item_2". If no node
        /// matches exactly, it falls back to the first node whose id starts with id, or null if
        /// there is none.
        /// </summary>
        public static T FindNodeWithoutPostfixes<T>(this AbstractNode container, string id, params string[] allPostfixes) where T : AbstractNode
        {
            allPostfixes = allPostfixes.Select(p => $"_{p}").ToArray();

            var res = container.FindByType<T>();
            //load ctrl-nodes first
            foreach (var t in res)
            {
                if(!string.IsNullOrEmpty(t.Id))
                {
                    var nid = new StringBuilder(t.Id);
                    for (int i = 0; i < allPostfixes.Length; i++)
                    {
                        // Replace removes matches anywhere in the id, not only at the end, so
                        // "a_ctrl_b" becomes "a_b".
                        nid = nid.Replace(allPostfixes[i], string.Empty);
                    }

                    if (nid.ToString().Equals(id))
                    {
                        return t;
                    }
                }
            }

            //load rnd-nodes
            var controlNode = res.FirstOrDefault(n => !string.IsNullOrEmpty(n.Id) && n.Id.StartsWith(id, System.StringComparison.Ordinal));
            return controlNode;
        }

        /// <summary>
        /// Works like FindNodeWithoutPostfixes but collects every exact match in search order and
        /// has no prefix fallback, so it returns an empty array when nothing matches.
        /// </summary>
        public static T[] FindNodesWithoutPostfixes<T>(this AbstractNode container, string id, params string[] allPostfixes) where T : AbstractNode
        {
            allPostfixes = allPostfixes.Select(p => $"_{p}").ToArray();

            var res = container.FindByType<T>();
            var nodes = new List<T>(res.Length);
            //load ctrl-nodes first
            foreach (var t in res)
            {
                if (!string.IsNullOrEmpty(t.Id))
                {
                    var nid = new StringBuilder(t.Id);
                    for (int i = 0; i < allPostfixes.Length; i++)
                    {
                        nid = nid.Replace(allPostfixes[i], string.Empty);
                    }

                    if (nid.ToString().Equals(id))
                    {
                        nodes.Add(t);
                    }
                }
            }

            return nodes.ToArray();
        }

        /// <summary>
        /// Maps each requested postfix to the control-holding ContainerNodes whose id has it as a
        /// whole '_'-separated segment. A node with several such segments appears in several lists,
        /// and every postfix gets a key even when it has no nodes. Passing the same postfix twice
        /// makes ToDictionary throw ArgumentException.
        /// </summary>
        public static IDictionary<string, IList<ContainerNode>> GetNodesWithPostfixes(this ContainerNode container, params string[] postfixes)
        {
            var result = postfixes.ToDictionary(p => p, p => (IList<ContainerNode>)new List<ContainerNode>());

            foreach (var controlNode in container.FindByType<IControlComponentHolder>().OfType<ContainerNode>())
            {
                if (!string.IsNullOrEmpty(controlNode.Id))
                {
                    // Splitting on '_' means "item_ctrl_2" contains the segment "ctrl" while
                    // "itemctrl" does not.
                    var nodePostfixes = controlNode.Id.Split(new[] {'_'}, System.StringSplitOptions.RemoveEmptyEntries);
                    
                    foreach (var postfix in postfixes)
                    {
                        if (nodePostfixes.Contains(postfix))
                        {
                            result[postfix].Add(controlNode);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Each executor starts inactive and is added as an event filter on its node. ToArray
        /// forces this work to happen now instead of on a later enumeration of the lazy Select.
        /// </summary>
        public static IList<ControlEventExecutor> AppendControlEventExecutors(this IEnumerable<ContainerNode> nodes)
        {
            return nodes.Select(c =>
            {
                var executor = new ControlEventExecutor(c);
                executor.Active = false;
                c.EventFilters.Add(executor);
                
                return executor;
            }).ToArray();
        }

        /// <summary>
        /// Same wiring as AppendControlEventExecutors, but with RandomEventExecutor.
        /// </summary>
        public static IList<RandomEventExecutor> AppendRandomEventExecutors(this IEnumerable<ContainerNode> nodes)
        {
            return nodes.Select(c =>
            {
                var executor = new RandomEventExecutor(c);
                executor.Active = false;
                c.EventFilters.Add(executor);

                return executor;
            }).ToArray();
        }

        /// <summary>
        /// Counts only durations reported while SendEvent runs. The returned task completes at once
        /// if no executor reported a positive value; otherwise it waits for the largest value, so
        /// reports of 300 and 800 wait 800 on the pulse.
        /// </summary>
        public static Task PostControlEventAsync(this AbstractNode node, IList<AbstractEventExecutor> executors, ControlEvent e, IFramePulse pulse)
        {
            var duration = 0;

            var action = new System.Action<IControlComponentHolder, int>((c, d) =>
            {
                // Keeps the maximum, not the sum, of all reported durations.
                if (d > duration)
                {
                    duration = d;
                }
            });

            SubscribeExecutors(executors, action);
            node.SendEvent(e);
            // Unsubscribing right after the send stops later events from changing this call's
            // duration.
            UnsubscribeExecutors(executors, action);

            return duration <= 0 ? Core.Utils.TaskUtils.CompletedTask : GameTimer.Wait(duration, pulse);
        }

        private static void SubscribeExecutors(IList<AbstractEventExecutor> executors, System.Action<IControlComponentHolder, int> action)
        {
            foreach (var executor in executors)
            {
                executor.Active = true;
                executor.Accepted += action;
            }
        }

        private static void UnsubscribeExecutors(IList<AbstractEventExecutor> executors, System.Action<IControlComponentHolder, int> action)
        {
            foreach (var executor in executors)
            {
                // Leaves executors inactive after each post, the same state the Append methods
                // create them in.
                executor.Active = false;
                executor.Accepted -= action;
            }
        }
    }
}
