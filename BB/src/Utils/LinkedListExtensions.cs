/*
 * Inserts a value before the first node for which condition(existing, new) holds, or at the end
 * when none does; with a comparison as condition this keeps a list ordered.
 */
using System;
using System.Collections.Generic;

namespace BB.Utils
{
    public static class LinkedListExtensions
    {
        public static void AddBeforeFirst<T>(this LinkedList<T> list, T value, Func<T, T, bool> condition)
        {
            if (list.Count == 0)
            {
                list.AddLast(value);
                return;
            }

            // E.g. list 1, 3, 5 and condition (a, b) => a > b: inserting 4 stops at 5, giving 1,
            // 3, 4, 5; equal values go after existing ones.
            var nodeToAddBefore = GetNodeToAddBefore(list, value, condition);

            if (nodeToAddBefore == null)
                list.AddLast(value);
            else
                list.AddBefore(nodeToAddBefore, value);
        }

        private static LinkedListNode<T> GetNodeToAddBefore<T>(LinkedList<T> list, T value, Func<T, T, bool> condition)
        {
            LinkedListNode<T> result = null;
            for (var node = list.First; node != null; node = node.Next)
            {
                var nodeValue = node.Value;
                if (condition(nodeValue, value))
                {
                    result = node;
                    break;
                }
            }

            return result;
        }
    }
}
