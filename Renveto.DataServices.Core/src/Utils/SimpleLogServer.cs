/*
 * Runs a TCP log server that pushes each message to connected clients and replays recent messages
 * to new clients. SimpleLogServer is a lazily created singleton that forwards every call to one
 * SocketWorker. Start binds and listens, and a background thread then accepts clients into a
 * FixedClientsPool, greets each one and replays a cache of up to 10 recent messages. OnMsg, while
 * the server is running, updates that cache and sends the message to every connected client in the
 * pool.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Renveto.DataServices.Core.Utils
{
    public class SimpleLogServer
    {
        /// <summary>
        /// The second null check inside the lock stops two threads that both saw null from each
        /// creating an instance.
        /// </summary>
        private static SimpleLogServer _server = null;
        private static readonly object SLock = new object();
        private readonly SocketWorker _worker = new SocketWorker();

        private SimpleLogServer()
        {
        }

        public static SimpleLogServer Get()
        {
            if (_server == null)
            {
                lock (SLock)
                {
                    if (_server == null)
                    {
                        _server = new SimpleLogServer();
                    }
                }
            }

            return _server;
        }

        public void OnMsg(string msg)
        {
            _worker.OnMsg(msg);
        }

        public void Start(IPEndPoint ipPoint)
        {
            _worker.Start(ipPoint);
        }

        public void Stop()
        {
            _worker.Stop();
        }
    }

    internal class SocketWorker
    {
        /// <summary>
        /// Caps both the replay cache and the listen backlog at 10.
        /// </summary>
        private const int CacheSize = 10;
        /// <summary>
        /// The removal callback is empty, so eviction only unlinks the socket from the list.
        /// </summary>
        private readonly FixedClientsPool _clientPool = new FixedClientsPool(delegate { });
        private readonly ConcurrentQueue<string> _cache = new ConcurrentQueue<string>();
        private Socket _server;
        private IPEndPoint _curIpPoint;
        /// <summary>
        /// Holds 1 while running and 0 otherwise; it is read and written through Interlocked so the
        /// accept thread and callers see the same value.
        /// </summary>
        private int _runningFlag;

        /// <summary>
        /// Messages that arrive while the server is stopped are ignored. The loop body runs at most
        /// once, because it ends in break.
        /// </summary>
        public void OnMsg(string msg)
        {
            while (IsRunning())
            {
                // Drops the oldest entries until there is room: with 10 cached, one is removed
                // before the 11th is added, so the cache never exceeds 10.
                while (_cache.Count >= CacheSize)
                {
                    _cache.TryDequeue(out _);
                }

                _cache.Enqueue(msg);
                if (!_clientPool.IsEmpty)
                {
                    // Sent as raw UTF-8 with no separator added, so any line break must already be
                    // in msg.
                    _clientPool.Send(Encoding.UTF8.GetBytes(msg));
                }

                break;
            }
        }


        public void Start(IPEndPoint ipPoint)
        {
            // Restarting on the same endpoint while running does nothing; in every other case the
            // old socket is torn down first.
            if (IsRunning() && Equals(_curIpPoint, ipPoint))
            {
                return;
            }

            Stop();
            _server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _curIpPoint = ipPoint;
            // If Bind throws, the running flag is still false, so OnMsg stays inert.
            _server.Bind(ipPoint);
            _server.Listen(CacheSize);

            var thread = new Thread(WatchConnecting) {IsBackground = true};
            // The flag is set before the thread starts so that WatchConnecting's loop sees it as
            // running on its first check.
            SetRunnerFlag(true);
            thread.Start();
        }

        public void Stop()
        {
            // Cleared first so that the accept loop and OnMsg stop; closing the listener makes a
            // blocked Accept throw, which ends WatchConnecting.
            SetRunnerFlag(false);
            if (_server == null) return;
            try
            {
                _clientPool.CleanAll();
                _server.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            _server = null;
            _curIpPoint = null;
        }


        /// <summary>
        /// Runs on the background thread. Each client is added to the pool before the greeting, so
        /// live messages can reach it during the replay. Any Accept failure, including the one
        /// caused by Stop, ends the loop.
        /// </summary>
        private void WatchConnecting()
        {
            while (IsRunning())
            {
                try
                {
                    var client = _server.Accept();
                    _clientPool.Offer(client);
                    OnNewConnecting(client);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    break;
                }
            }
        }

        private void OnNewConnecting(Socket client)
        {
            // A client that drops during the greeting or replay costs only itself, not the accept loop.
            try
            {
                // If the remote endpoint is not an IPEndPoint, the greeting shows an empty address
                // and port 0.
                var ipEndPoint = client.RemoteEndPoint as IPEndPoint;
                var ipAddress = ipEndPoint?.Address;
                var port = ipEndPoint?.Port ?? 0;
                client.Send(Encoding.UTF8.GetBytes(
                    $"Hello {ipAddress}:{port}. You have successfully connected to the Log Server..." + "\n"));
                // Replays cached messages oldest first; enumerating a ConcurrentQueue works on a
                // snapshot, so concurrent OnMsg calls do not disturb it.
                foreach (var s in _cache)
                {
                    client.Send(Encoding.UTF8.GetBytes(s));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private void SetRunnerFlag(bool run)
        {
            Interlocked.Exchange(ref _runningFlag, run ? 1 : 0);
        }

        private bool IsRunning()
        {
            // CompareExchange with equal values reads the flag atomically without changing it.
            return Interlocked.CompareExchange(ref _runningFlag, 0, 0) == 1;
        }
    }

    /// <summary>
    /// Bounded list of client sockets guarded by its own lock; when an 11th client arrives, the
    /// oldest one is evicted.
    /// </summary>
    internal class FixedClientsPool : System.Collections.Generic.LinkedList<Socket>
    {
        private const int MAX_SIZE = 10;
        private readonly OnRemoveCallback _removeCallback;
        private readonly object _lock = new object();

        public FixedClientsPool(OnRemoveCallback removeCallback)
        {
            _removeCallback = removeCallback;
        }

        public bool IsEmpty
        {
            get
            {
                lock (_lock)
                {
                    return Count <= 0;
                }
            }
        }

        public void CleanAll()
        {
            lock (_lock)
            {
                foreach (var client in this)
                {
                    client?.Close();
                }
                Clear();
            }
        }

        /// <summary>
        /// Sends to each connected socket and unlinks the rest; next is saved first because Remove
        /// detaches the node.
        /// </summary>
        public void Send(byte[] bufMsg)
        {
            lock (_lock)
            {
                var node = First;
                while (node != null)
                {
                    var next = node.Next;
                    if (node.Value?.Connected ?? false)
                    {
                        // Connected stays true until a send fails, so a dropped client throws here.
                        try
                        {
                            node.Value?.Send(bufMsg);
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                    else
                    {
                        node.Value?.Disconnect(false);
                        this.Remove(node);
                    }

                    node = next;
                }
            }
        }

        public void Offer(Socket client)
        {
            lock (_lock)
            {
                // Evicts from the front, so with 10 clients the first one added is removed before
                // the new one is appended.
                while (Count >= MAX_SIZE)
                {
                    _removeCallback(First.Value);
                    RemoveFirst();
                }
                AddLast(client);
            }
        }

        /// <summary>
        /// Removes and returns the oldest client, or returns null when the pool is empty; the
        /// callback sees the socket before it is removed.
        /// </summary>
        public Socket Poll()
        {
            lock (_lock)
            {
                Socket client = null;
                if (Count > 0)
                {
                    client = First.Value;
                    _removeCallback(First.Value);
                    RemoveFirst();
                }

                return client;
            }
        }


        public delegate void OnRemoveCallback(Socket obj);
    }
}
