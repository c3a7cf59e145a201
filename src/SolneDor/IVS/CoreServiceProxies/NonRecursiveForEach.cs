using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// This class encapsulates a non recursive iteration.
    /// Enumerate a recursive structure without recursion by queuing items to explore
    /// Each visited node gets removed from the exploration list.
    /// The action for a node is performed before the getMore function, i.e. the processing order is nodes first, then children.
    /// The node that was added last is visited next.
    /// </summary>
    public class NonRecursiveForEach<T>
    {
        /// <summary>
        /// Start a non recursive iteration
        /// </summary>
        /// <param name="startObject">The node to start with</param>
        /// <param name="action">Action to perform on every visited node</param>
        /// <param name="getMore">Function to retrieve more nodes from the current node</param>
        public static void Start(T startObject, Action<T> action, SolneDor.IVS.Globals.Func<T, IEnumerable<T>> getMore)
        {
            // The list is used as a stack, so children added by getMore are visited in reverse
            // order and depth first. There is no visited set, so a cyclic structure never
            // terminates and a shared node is processed once per path.
            var list = new List<T>();
            list.Add(startObject);

            while (list.Count > 0)
            {
                var currect = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);

                // The action runs before getMore, so it may change the node's children before they
                // are fetched.
                action(currect);
                // getMore must not return null; AddRange throws on a null collection.
                list.AddRange(getMore(currect));
            }
        }
    }
}
