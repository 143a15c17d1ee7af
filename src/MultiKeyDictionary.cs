/*
 * A two-level dictionary addressed by an outer key, then an inner key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public Dictionary<T2, T3> this[T1 key]
    {
        // Reading a missing outer key adds and returns an empty inner dictionary, so plain lookups
        // grow the map.
        get
        {
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> output;
            this.TryGetValue(key, out output);

            return output;
        }
    }

    /// <summary>
    /// Checks both levels without adding entries, and returns false when the outer key is absent.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> output;
        this.TryGetValue(key1, out output);

        if (output == null)
        {
            return false;
        }

        return output.ContainsKey(key2);
    }
}
