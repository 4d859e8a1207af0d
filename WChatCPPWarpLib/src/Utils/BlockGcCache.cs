/*
 * Keeps objects strongly reachable between Begin and End by holding them in a lock-guarded set.
 * Because it is a set, a second Begin on the same object adds nothing, and one End releases it.
 */
using System.Collections.Generic;

namespace WChatCPPWarpLib.Utils;

public class BlockGcCache
{
    public void Begin(object obj)
    {
        Log.D("Begin->" + obj.GetHashCode(),"BlockGcCache");
        lock (_lock)
        {
            _objects.Add(obj);
        }
    }

    public void End(object obj)
    {
        Log.D("End->" + obj.GetHashCode(),"BlockGcCache");
        lock (_lock)
        {
            _objects.Remove(obj);
        }
    }
    private readonly HashSet<object> _objects = new();
    private readonly object _lock = new();
}
