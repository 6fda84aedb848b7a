/*
 * Holds a key, value and timestamp. Records order by timestamp alone and count as complete only
 * when the key and value are both non-empty.
 */
using System;
using SoldeRo;

internal class KeyValueRecord : IComparable<KeyValueRecord>
{
    public string Key { get; set; }
    public string Value { get; set; }
    public long Timestamp { get; set; }

    public KeyValueRecord()
    {
        Timestamp = 0L;
        Key = string.Empty;
        Value = string.Empty;
    }

    public int CompareTo(KeyValueRecord obj)
    {
        // Equal timestamps compare equal whatever the keys, and a null argument throws.
        return Timestamp.CompareTo(obj.Timestamp);
    }


    public bool IsComplete()
    {
        return !string.IsNullOrEmpty(Key) && !string.IsNullOrEmpty(Value);
    }


}
