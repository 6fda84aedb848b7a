using System.Collections.Generic;
using SoldeRo;

/// <summary>
/// Min-Heap implementation to keep track of closest Watchdog due time.
/// Heap is implemented using List to make sure it has direct access to all elements 
/// and that it can grow indefinitely.
/// </summary>
internal sealed class PriorityQueue
{
    /// <summary>
    /// Raw data structure that holds entries with a priority and a scheduled job. 
    /// The goal of this data structure is to make sure that jobs are sorted by their priority.
    /// The job with the lowest priority value will be on top of the queue.
    /// </summary>
    private readonly List<QueueEntry> _queue = new List<QueueEntry>();

    public int Count => _queue.Count;

    /// <summary>
    /// Add an item to the end of the queue, and move it Up to restore the Min-Heap property
    /// </summary>
    /// <param name="job">Scheduled job</param>
    /// <param name="priority">Priority of the job, lower values come first</param>
    public void Enqueue(ScheduledJob job, long priority)
    {
        // The new entry starts at the last index, and MoveUp lifts it only while its priority is
        // strictly lower than its parent's. Entries with equal priority are not kept in insertion
        // order.
        _queue.Add(new QueueEntry(priority, job));
        MoveUp(_queue.Count - 1);
    }

    /// <summary>
    /// Gets the entry with the lowest priority value.
    /// PriorityQueue implements Min-Heap data structure, so the node with the lowest value on top.
    /// </summary>
    public QueueEntry Peek()
    {
        if (_queue.Count == 0)
        {
            throw new System.InvalidOperationException("Queue is empty");
        }

        // Root node of Min-Heap has the lowest value
        return _queue[0];
    }

    /// <summary>
    /// Remove the node with the lowest value and move the last node up to replace it, restoring the Min-Heap property.
    /// </summary>
    public QueueEntry Dequeue()
    {
        if (_queue.Count == 0)
        {
            throw new System.InvalidOperationException("Queue is empty");
        }

        // The root node will have the lowest value, so save it to var
        var lowest = _queue[0];
        // With a single entry, index 0 is also the last index. The copy below then does nothing,
        // and RemoveAt leaves the list empty.
        var lastIndex = _queue.Count - 1;
        // Move the last node to the root position
        _queue[0] = _queue[lastIndex];
        // Remove it from last position since it is now the new root
        _queue.RemoveAt(lastIndex);

        // Skipped when the list has just been emptied, since MoveDown would read index 0 of an
        // empty list.
        if (_queue.Count > 0)
        {
            // Move the new root node lower if it does not respect Min-Heap property
            MoveDown(0);
        }

        return lowest;
    }

    public void Clear()
    {
        _queue.Clear();
    }

    /// <summary>
    /// Move up the item at the given index if it does not respect Min-Heap property
    /// </summary>
    /// <param name="index">Node index to move up</param>
    private void MoveUp(int index)
    {
        // Loop until index 0 which is root index
        while (index > 0)
        {
            // Get the parent index of the node at the given index
            var parentIndex = (index - 1) / 2;

            // If the value of the node at the given index is lower than the parent node, swap the nodes
            if (_queue[index].Priority < _queue[parentIndex].Priority)
            {
                Swap(index, parentIndex);
                index = parentIndex;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Move down the item at the given index if it does not respect Min-Heap property
    /// </summary>
    /// <param name="index">Node index to move down</param>
    private void MoveDown(int index)
    {
        // This is an exclusive bound equal to Count, not the last index. A child index at or past
        // it does not exist. For example, with Count 4, node 1 has a left child 3 but no right
        // child 4.
        var lastIndex = _queue.Count;

        while (true)
        {
            // Calculate left and right child indexes
            var childIndex = 2 * index + 1;
            var rightChildIndex = 2 * index + 2;

            // Keep track of the smallest node index
            var smallestIndex = index;

            // If child is lower than smallest start tracking it
            if (childIndex < lastIndex && _queue[childIndex].Priority < _queue[smallestIndex].Priority)
            {
                smallestIndex = childIndex;
            }

            // Check against right child and update smallest index if required
            if (rightChildIndex < lastIndex && _queue[rightChildIndex].Priority < _queue[smallestIndex].Priority)
            {
                smallestIndex = rightChildIndex;
            }

            // Neither child is strictly smaller, so the heap property holds from here down. Equal
            // priorities stop the descent.
            if (smallestIndex == index)
            {
                break;
            }

            // Swap current index and smallest index according to Min-Heap
            Swap(index, smallestIndex);
            index = smallestIndex;
        }
    }

    private void Swap(int a, int b)
    {
        var temp = _queue[a];

        _queue[a] = _queue[b];
        _queue[b] = temp;
    }

    /// <summary>
    /// A struct with readonly fields. Peek and Dequeue return copies, so a caller cannot change a
    /// queued entry's priority in place.
    /// </summary>
    internal struct QueueEntry
    {
        public readonly long Priority;
        public readonly ScheduledJob Job;

        public QueueEntry(long priority, ScheduledJob job)
        {
            Priority = priority;
            Job = job;
        }
    }
}

/// <summary>
/// Key for a watched target: the kind plus the name, compared ordinally, so names differing only in
/// case are different targets.
/// </summary>
internal readonly struct WatchdogTarget : System.IEquatable<WatchdogTarget>
{
    private readonly LSWatchdogTargetKind _kind;
    private readonly string _value;

    public LSWatchdogTargetKind TargetKind => _kind;

    public string TargetName => _value;

    public WatchdogTarget(LSWatchdogTargetKind kind, string value)
    {
        _kind = kind;
        // A null name is stored as empty, so null and empty names give equal targets.
        _value = value ?? string.Empty;
    }

    public bool Equals(WatchdogTarget other)
    {
        return TargetKind == other.TargetKind && string.Equals(TargetName, other.TargetName, System.StringComparison.Ordinal);
    }

    public override bool Equals(object obj)
    {
        return obj is WatchdogTarget other && Equals(other);
    }

    public override int GetHashCode()
    {
        // The multiply-add is allowed to wrap on overflow instead of throwing. For example, 17 *
        // 31 = 527, plus the kind's integer value.
        unchecked
        {
            var hash = 17;
            hash = (hash * 31) + (int)TargetKind;
            // The null check covers default(WatchdogTarget), whose name is never set by the
            // constructor. The string hash is ordinal, matching Equals.
            hash = (hash * 31) + (TargetName != null ? TargetName.GetHashCode() : 0);
            return hash;
        }
    }
}
