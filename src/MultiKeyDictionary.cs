/*
 * Nests dictionaries so a value is reached by two keys, and reading the outer indexer creates the
 * inner dictionary for an unseen first key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }
            base.TryGetValue(key, out var value);
            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        base.TryGetValue(key1, out var value);
        // A missing first key leaves value null, so this returns false without adding an entry,
        // unlike the indexer.
        return value == null ? false: value.ContainsKey(key2);
    }
}
