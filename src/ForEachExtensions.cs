using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
///     LINQ-style extensions for iterating over enumerables.
/// </summary>
public static class ForEachExtensions
{
    #region Public interface
    // Calls handler on every element of an enumerable,
    // which will receive the element and its corresponding index.
    public static void ForEachWithIndex<T>(this IEnumerable<T> enumerable, Action<T, int> handler)
    {
        // The index is captured by the lambda and increments once per element, starting at 0.
        // ToList copies the sequence first.
        var idx = 0;
        enumerable.ToList().ForEach(a => handler(a, idx++));
    }
    #endregion
}
