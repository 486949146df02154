/*
 * Reorders a read-only target to match a source sequence, optionally filtered, by calling insert
 * and remove callbacks; the callbacks must change the collection the target wraps, since the
 * target is re-read after each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Devart.Wpf.Controls
{
    internal static class CollectionUtils
    {
        internal static void Synchronize<T>(IEnumerable<T> source, ReadOnlyCollection<T> target, Action<int, T> insertAction, Action<T> removeAction)
        {
            Synchronize(source, null, target, insertAction, removeAction);
        }

        /// <summary>
        /// For target [A,B,C] and source [A,C]: A matches at 0; C is found at 2, past index 1, so B
        /// is removed and index reaches 2.
        /// </summary>
        internal static void Synchronize<T>(IEnumerable<T> source, Predicate<T> predicate, ReadOnlyCollection<T> target, Action<int, T> insertAction, Action<T> removeAction)
        {
            int index = 0;
            foreach (T current in source)
            {
                if (predicate == null || predicate(current))
                {
                    if (!target.Contains(current))
                    {
                        insertAction(index, current);
                    }
                    else if (target.IndexOf(current) > index)
                    {
                        for (int i = target.IndexOf(current) - 1; i >= index; i--)
                        {
                            removeAction(target[i]);
                        }
                    }
                    index++;
                }
            }
            // Removes anything left after the last matched source item.
            for (int i = target.Count - 1; i >= index; i--)
            {
                removeAction(target[i]);
            }
        }
    }
}
