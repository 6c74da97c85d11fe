// Stand-in for the processor's module runtime (namespace Crestron.SimplSharp): the events, mutexes
// and critical section that the modules declare, as the module files use them. The runtime itself
// is not to be had; this is a small replacement.
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>An event that one Set lets one Wait through.</summary>
    public class CEvent
    {
        readonly AutoResetEvent handle = new AutoResetEvent(false);

        public void Close() { handle.Close(); }
        public bool Reset() { return handle.Reset(); }
        public bool Set() { return handle.Set(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
    }

    /// <summary>A mutex held by one thread at a time.</summary>
    public class CMutex
    {
        readonly Mutex mutex = new Mutex();

        public void Close() { mutex.Close(); }
        public void ReleaseMutex() { mutex.ReleaseMutex(); }
        public bool WaitForMutex() { return mutex.WaitOne(); }
    }

    /// <summary>The modules make one for their static field and call none of its members.</summary>
    public class CCriticalSection
    {
    }
}
