/*
 * Thread-safe FIFO whose Dequeue and DequeueAll block until data exists. It uses Monitor wait and
 * pulse with the inner queue as the lock. A waiting consumer sets a flag, so Enqueue pulses only
 * when someone may be asleep.
 */
using System.Collections.Generic;
using System;
using System.Threading;

public class LockedQueue<T>
{
    private bool _waiting = false;
    private readonly Queue<T> _queue = new Queue<T>();

    /// <summary>
    /// Clear data
    /// </summary>
    public void Clear()
    {
        lock (_queue)
        {
            _queue.Clear();
        }
    }

    /// <summary>
    /// Return a count queue data
    /// </summary>
    public int Count
    {
        get
        {
            // Read without the lock, so the value may be stale by the time it is used.
            return _queue.Count;
        }
    }

    /// <summary>
    /// Callers hold the _queue lock. Monitor.Wait releases it while asleep and retakes it before
    /// returning.
    /// </summary>
    private void Wait()
    {
        _waiting = true;
        Console.Write("L{0}", _queue.Count);
        Monitor.Wait(_queue);
        Console.WriteLine("R");
        _waiting = false;
    }

    /// <summary>
    /// Push data
    /// </summary>
    /// <param name="item">Data to push</param>
    public void Enqueue(T item)
    {
        lock (_queue)
        {
            _queue.Enqueue(item);
            if (_waiting)
            {
                Console.Write(".");
                Monitor.PulseAll(_queue);
            }
        }
    }

    /// <summary>
    /// Pop data
    /// </summary>
    /// <returns>Data</returns>
    public T Dequeue()
    {
        lock (_queue)
        {
            // Rechecked after waking, because another consumer may have taken the item first.
            while (_queue.Count == 0)
            {
                Wait();
            }
            return _queue.Dequeue();
        }
    }

    /// <summary>
    /// Pop all data
    /// </summary>
    /// <returns>All Data</returns>
    public List<T> DequeueAll()
    {
        List<T> list = new List<T>();
        lock (_queue)
        {
            while (_queue.Count == 0)
            {
                Wait();
            }
            list = new List<T>(_queue);
            _queue.Clear();
        }
        return list;
    }

} 
