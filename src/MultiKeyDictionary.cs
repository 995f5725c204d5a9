/*
 * A dictionary of inner dictionaries whose indexer adds an empty inner dictionary for a missing
 * outer key, and whose two-key ContainsKey checks both levels without adding anything.
 */
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public MultiKeyDictionary() : base() { }
 
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!base.ContainsKey(key)) base.Add(key, new Dictionary<T2, T3>());
 
            base.TryGetValue(key, out Dictionary<T2, T3> val);
            return val;
        }
    }
 
    public bool ContainsKey(T1 key1, T2 key2)
    {
        base.TryGetValue(key1, out Dictionary<T2, T3> val);
        if (val == null) return false;
        return val.ContainsKey(key2);
    }
}
