/*
 * Wraps a TcpClient in a connect, poll and close cycle that reports events through caller-supplied
 * delegates, and adds a fixed-size ring buffer over a MemoryStream. Connect builds and configures
 * the socket, waits up to ConnectTimeout for the link, raises the connected handler and then
 * starts Process on the thread pool; Process polls the socket and hands each chunk it reads to the
 * data handler. Close is the one teardown path: under _clientLock it sets the state to SsClosed,
 * cancels the token, raises the disconnected handler when asked, and disposes the stream and
 * client through Clean. Handler exceptions go to the error delegate through HandleError. SendAsync
 * writes only in the SsConnected state and closes the link when a write fails.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Net.Sockets;
using System.Threading.Tasks;

#pragma warning disable 169,1591

namespace TcpDemo.Common
{
    public delegate void OnServerConnected(AdvanceTcpClient client);
    /// <summary>
    /// The data handler gets a view into the single 2048-byte buffer that Process reuses; only
    /// data[offset, offset + count) is valid, and the next read overwrites it, so a handler that
    /// keeps bytes must copy them.
    /// </summary>
    public delegate void OnServerDataReceived(AdvanceTcpClient client, byte[] data, int offset, int count);
    public delegate void OnServerDisconnected(AdvanceTcpClient client);
    /// <summary>
    /// HandleError awaits the Task this returns and uses a completed task when no handler is set.
    /// </summary>
    public delegate Task OnError(Exception ex);

    /// <summary>
    /// Connect accepts only SsNone or SsClosed, Process loops while SsConnected, and Close returns
    /// early once SsClosed, so repeated closes run the teardown and the disconnect notification
    /// once.
    /// </summary>
    public enum SocketStates
    {
        SsNone,
        SsConnecting,
        SsConnected,
        SsClosed
    }

    public static class TAPExtensions
    {
        /// <summary>
        /// Lets a task run on without awaiting it; its fault is observed so that it is not
        /// rethrown as an unobserved task exception.
        /// </summary>
        public static void Done(this Task task)
        {
            task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    public class AdvanceTcpClient : IDisposable
    {
        /// <summary>
        /// Recreated by each Connect and set to null by Clean, so Connected is false and the
        /// endpoint properties fall back to the constructor values whenever no link is up.
        /// </summary>
        private TcpClient _tcpClient;
        private readonly IPEndPoint _remoteEndPoint;
        /// <summary>
        /// Null when a constructor without a local endpoint is used; Connect then skips Bind.
        /// </summary>
        private readonly IPEndPoint _localEndPoint;
        private NetworkStream _netStream;
        private OnServerConnected _onServerConnected;

        private OnServerDataReceived _onServerDataReceived;

        private OnServerDisconnected _onServerDisconnected;

        private OnError _onError;

        /// <summary>
        /// The connection is successful or not.
        /// </summary>
        public bool Connected => _tcpClient != null && _tcpClient.Client.Connected;

        /// <summary>
        /// Get the remote endpoint.
        /// </summary>
        public IPEndPoint RemoteEndPoint => Connected ? (IPEndPoint)_tcpClient.Client.RemoteEndPoint : _remoteEndPoint;

        /// <summary>
        /// Get the local endpoint.
        /// </summary>
        public IPEndPoint LocalEndPoint => Connected ? (IPEndPoint)_tcpClient.Client.LocalEndPoint : _localEndPoint;

        /// <summary>
        /// The default is 15 seconds.
        /// </summary>
        public int ConnectTimeout { get; set; } = 15000;

        /// <summary>
        /// Chains to the endpoint constructor that passes a null local endpoint, so the socket is
        /// not bound before connecting.
        /// </summary>
        public AdvanceTcpClient(IPAddress remoteAddress, int remotePort, OnServerConnected onServerConnected,
            OnServerDataReceived onServerDataReceived, OnServerDisconnected onServerDisconnected, OnError onError)
            : this(new IPEndPoint(remoteAddress, remotePort), onServerConnected, onServerDataReceived,
                onServerDisconnected, onError)
        {
        }

        /// <summary>
        /// The local endpoint built here is bound in Connect after the socket options are set.
        /// </summary>
        public AdvanceTcpClient(IPAddress remoteAddress, int remotePort, IPAddress localAddress, int localPort,
            OnServerConnected onServerConnected, OnServerDataReceived onServerDataReceived,
            OnServerDisconnected onServerDisconnected, OnError onError)
            : this(new IPEndPoint(remoteAddress, remotePort), new IPEndPoint(localAddress, localPort),
                onServerConnected, onServerDataReceived, onServerDisconnected, onError)
        {
        }

        public AdvanceTcpClient(
            IPEndPoint remoteEndPoint, IPEndPoint localEndPoint,
            OnServerConnected onServerConnected,
            OnServerDataReceived onServerDataReceived,
            OnServerDisconnected onServerDisconnected,
            OnError onError)
        {
            // Only the remote endpoint is required; any handler may be null, because every call to
            // a handler uses ?.Invoke.
            if (remoteEndPoint == null) { throw new ArgumentNullException(nameof(remoteEndPoint)); }

            _remoteEndPoint = remoteEndPoint;
            _localEndPoint = localEndPoint;
            _onServerConnected = onServerConnected;
            _onServerDataReceived = onServerDataReceived;
            _onServerDisconnected = onServerDisconnected;
            _onError = onError;
        }

        public AdvanceTcpClient(IPEndPoint remoteEndPoint, OnServerConnected onServerConnected,
            OnServerDataReceived onServerDataReceived, OnServerDisconnected onServerDisconnected, OnError onError)
            : this(remoteEndPoint, null, onServerConnected, onServerDataReceived, onServerDisconnected, onError)
        {
        }

        /// <summary>
        /// Close takes this lock, so only one caller gets past its SsClosed check.
        /// </summary>
        private readonly object _clientLock = new object();
        private CircleBuffer _receiveBuffer = null;
        private SocketStates _state = SocketStates.SsNone;
        /// <summary>
        /// Created by each successful Connect and cancelled in Close; its token goes to the
        /// Task.Run that starts Process.
        /// </summary>
        private CancellationTokenSource _cancelTokenSource = null;
        public bool CanWrite => _netStream?.CanWrite ?? false;
        public bool DataAvailable => _netStream?.DataAvailable ?? false;

        /// <summary>
        /// Half-closes the socket for sending only, so the server sees end of stream while this
        /// side can still read until Clean runs. Does nothing when there is no client or it is not
        /// connected.
        /// </summary>
        public void Shutdown()
        {
            if (_tcpClient != null && _tcpClient.Connected)
            {
                _tcpClient.Client.Shutdown(SocketShutdown.Send);
            }
        }

        /// <summary>
        /// shallNotifyUserSide is false when Connect fails on the state check or on the timeout,
        /// before any link was reported; every other caller passes true.
        /// </summary>
        private async Task Close(bool shallNotifyUserSide)
        {
            lock (_clientLock)
            {
                if (_state == SocketStates.SsClosed) { return; }

                _state = SocketStates.SsClosed;
                // The 50 ms pause runs while the lock is held and before Clean disposes the
                // stream, so the Process loop, which re-reads _state on each pass and sleeps 10 ms
                // when idle, can leave before its stream goes away.
                _cancelTokenSource?.Cancel();
                Thread.Sleep(50);
                if (shallNotifyUserSide)
                {
                    try
                    {
                        _onServerDisconnected?.Invoke(this);
                    }
                    catch (Exception ex)
                    {
                        // The error handler is started but not awaited here, since C# does not
                        // allow await inside a lock body.
                        HandleError(ex);
                    }
                }
                // Shutdown and Clean run after the callback so the handler still sees the live
                // client through Connected, RemoteEndPoint and LocalEndPoint.
                Shutdown();
                Clean();
            }
        }

        /// <summary>
        /// Each disposal has its own try block, so a failure in one does not skip the others, and
        /// the finally block nulls both references in every case. When no client exists yet, only
        /// the nulling runs.
        /// </summary>
        private void Clean()
        {
            try
            {
                try
                {
                    if (_netStream != null)
                    {
                        _netStream?.Dispose();
                    }
                }
                catch { }
                try
                {
                    if (_tcpClient != null)
                    {
                        _tcpClient?.Close();
                        _tcpClient?.Dispose();
                    }
                }
                catch { }
                if (_receiveBuffer != null)
                {
                    _receiveBuffer.Clear();
                }
            }
            catch { }
            finally
            {
                _netStream = null;
                _tcpClient = null;
            }
        }

        /// <summary>
        /// Closes the link and runs the disconnect handler once. With inBackground the close runs
        /// on the thread pool, so a caller that the handler waits on (the thread that sends a
        /// file) goes on at once.
        /// </summary>
        public void Disconnect(bool inBackground)
        {
            if (inBackground)
            {
                Task.Run(() => Close(true));
            }
            else
            {
                // Close is called without being awaited. Its body contains no await, so the whole
                // locked teardown has run by the time this returns.
                Close(true);
            }
        }

        /// <summary>
        /// Native Socket parameter
        /// </summary>
        /// <param name="recvBufferSize"></param>
        /// <param name="sendBufferSize"></param>
        /// <param name="recvTimeout"></param>
        /// <param name="sendTimeout"></param>
        /// <param name="isDelay">Default true</param>
        /// <param name="lingerTimeout"></param>
        /// <param name="isKeepAlive"></param>
        /// <param name="keepAliveInterval"></param>
        /// <param name="reuseAddress"></param>
        private void SetSocketOptions(int recvBufferSize, int sendBufferSize, int recvTimeout, int sendTimeout, bool isDelay, int lingerTimeout,
            bool isKeepAlive, int keepAliveInterval, bool reuseAddress)
        {
            _tcpClient.ReceiveBufferSize = recvBufferSize;
            _tcpClient.SendBufferSize = sendBufferSize;

            _tcpClient.ReceiveTimeout = recvTimeout;
            _tcpClient.SendTimeout = sendTimeout;

            // isDelay true keeps Nagle's algorithm on; false sets NoDelay so small writes go out
            // at once.
            _tcpClient.NoDelay = !isDelay;

            // The first argument false turns lingering off, so closing does not block waiting for
            // unsent data, whatever lingerTimeout holds.
            _tcpClient.LingerState = new LingerOption(false, lingerTimeout);
            if (isKeepAlive)
            {
                // A nonzero keepAliveInterval turns keep-alive on here; with isKeepAlive false the
                // option keeps the socket default.
                _tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, keepAliveInterval);
            }
            _tcpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, reuseAddress);
        }

        /// <summary>
        /// An exception thrown by the handler or its task reaches whoever awaits this method.
        /// </summary>
        private async Task HandleError(Exception ex)
        {
            await (_onError?.Invoke(ex) ?? Task.CompletedTask);
        }

        /// <summary>
        /// Connect Tcp Server
        /// </summary>
        /// <param name="recvBufferSize"></param>
        /// <param name="sendBufferSize"></param>
        /// <param name="recvTimeout"></param>
        /// <param name="sendTimeout"></param>
        /// <param name="isDelay"></param>
        /// <param name="lingerTimeout"></param>
        /// <param name="isKeepAlive"></param>
        /// <param name="keepAliveInterval"></param>
        /// <param name="reuseAddress"></param>
        /// <exception cref="InvalidOperationException"></exception>
        /// <exception cref="TimeoutException"></exception>
        public async Task Connect(int recvBufferSize, int sendBufferSize, int recvTimeout, int sendTimeout, bool isDelay, int lingerTimeout,
            bool isKeepAlive, int keepAliveInterval, bool reuseAddress)
        {
            // A client that is connecting or connected is closed without notice and the call
            // fails, so a second Connect on a live client leaves it closed.
            if (_state != SocketStates.SsNone && _state != SocketStates.SsClosed)
            {
                await Close(false);
                throw new InvalidOperationException("This tcp client is in invalid state when connecting.");
            }

            // Drops any client and stream left from an earlier session before a new socket is
            // built.
            Clean();
            try
            {
                _state = SocketStates.SsConnecting;

                // A given local endpoint is bound to once the options, address reuse among them,
                // are set; otherwise the socket uses the remote address family, so an IPv6 remote
                // gets an IPv6 socket.
                _tcpClient = _localEndPoint != null
                    ? new TcpClient(_localEndPoint.AddressFamily)
                    : new TcpClient(_remoteEndPoint.Address.AddressFamily);

                SetSocketOptions(recvBufferSize, sendBufferSize, recvTimeout, sendTimeout, isDelay, lingerTimeout, isKeepAlive, keepAliveInterval, reuseAddress);
                if (_localEndPoint != null)
                {
                    _tcpClient.Client.Bind(_localEndPoint);
                }

                var connectTask = _tcpClient.ConnectAsync(_remoteEndPoint.Address, _remoteEndPoint.Port);

                // Wait blocks the calling thread for up to ConnectTimeout milliseconds. A refused
                // or failed connect faults the task, so Wait throws an AggregateException, which
                // the outer catch handles.
                var success = connectTask.Wait(ConnectTimeout);

                if (!success)
                {
                    // Close(false) sets SsClosed first, so the outer catch's Close(true) returns
                    // at once and no disconnect is raised for a link that never came up.
                    await Close(false);
                    throw new TimeoutException($"Connect to [{_remoteEndPoint}] timeout [{ConnectTimeout}].");
                }

                _netStream = _tcpClient.GetStream();
                // The state is set before the connected handler runs, so the handler can already
                // call SendAsync.
                _state = SocketStates.SsConnected;

                bool isErrorOccurredInUserSide = false;
                try
                {
                    _onServerConnected?.Invoke(this);
                }
                catch (Exception ex)
                {
                    // When the connected handler throws, the link is closed with notification and
                    // the read loop never starts; Connect itself then returns normally.
                    isErrorOccurredInUserSide = true;
                    await HandleError(ex);
                }

                if (!isErrorOccurredInUserSide)
                {
                    _cancelTokenSource = new CancellationTokenSource();
                    // Process is not awaited, so Connect completes once the handler returns. The
                    // token prevents the start only if Close cancels it first.
                    Task.Run(async () =>
                    {
                        await Process();
                    }, _cancelTokenSource.Token);
                }
                else
                {
                    await Close(true);
                }
            }
            catch (Exception)
            {
                // Any failure, the timeout included, closes with notification and is rethrown to
                // the caller.
                await Close(true);
                throw;
            }
        }

        private async Task Process()
        {
            try
            {
                try
                {
                    byte[] payloadBuf = new byte[2048];
                    // Polls the socket, reading only when data is waiting or the server has closed,
                    // and otherwise sleeping 10 ms; the loop ends once Close changes the state or
                    // the read finds the end of the stream.
                    while (_state == SocketStates.SsConnected)
                    {
                        // Poll with a zero timeout returns true when data is waiting or the peer
                        // has closed or reset, so the read that follows does not block.
                        if (_netStream != null && _tcpClient.Client.Poll(0, SelectMode.SelectRead))
                        {
                            var receiveCount = await _netStream.ReadAsync(payloadBuf, 0, payloadBuf.Length);
                            // A zero-byte read means the server closed its side; the loop exits
                            // and the finally block closes with notification.
                            if (receiveCount == 0)
                            {
                                break;
                            }

                            try
                            {
                                _onServerDataReceived?.Invoke(this, payloadBuf, 0, receiveCount);
                            }
                            catch (Exception ex)
                            {
                                // A data handler exception is reported and the loop goes on
                                // reading.
                                await HandleError(ex);
                            }
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                    // Reached when Clean disposes the stream or socket while a read is in
                    // progress.
                    Thread.Sleep(1);
                }
                catch (Exception)
                {
                    // A failed read ends the loop; the finally block closes with notification.
                }
            }
            finally
            {
                // If Close already ran, for example through Disconnect, its SsClosed check makes
                // this call return without a second notification.
                await Close(true);
            }
        }

        public override string ToString()
        {
            return $"RemoteEndPoint[{RemoteEndPoint}], LocalEndPoint[{LocalEndPoint}]";
        }

        public async Task SendAsync(string txt)
        {
            // Null or empty text sends nothing and skips the state check.
            if (string.IsNullOrEmpty(txt)) return;

            byte[] dataArr = Encoding.UTF8.GetBytes(txt);
            if (dataArr != null)
            {
                await SendAsync(dataArr);
            }
        }

        public async Task SendAsync(byte[] data)
        {
            await SendAsync(data, 0, data.Length);
        }

        /// <summary>
        /// Write the data into the write stream.
        /// </summary>
        public async Task SendAsync(byte[] data, int offset, int count)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            // offset may equal data.Length only with count 0; for a 10-byte array and offset 4,
            // count may be 0 to 6.
            if (offset < 0 || offset > data.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            if (count < 0 || count > data.Length - offset)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            // Checked after the arguments, so bad arguments are reported even when not connected.
            if (_state != SocketStates.SsConnected)
            {
                throw new InvalidOperationException("This client has not connected to server.");
            }

            try
            {
                // When the stream is not writable, the call returns without sending and without an
                // error.
                if (CanWrite)
                {
                    await _netStream?.WriteAsync(data, offset, count);
                }
            }
            catch (Exception)
            {
                // A failed write closes the link with notification and faults the send.
                await Close(true);
                throw;
            }
        }

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// Disposing closes the link in the foreground and raises the disconnect handler;
        /// disposedValue makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Disconnect(false);
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Implemented explicitly, so Dispose is reached only through IDisposable, such as a using
        /// block or a cast.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Support
    }

    /// <summary>
    /// Ring buffer of memorySize bytes. bufferStart is the read index and bufferEnd the write
    /// index, both wrapping to 0 at memorySize, and equal indices mean the buffer is empty.
    /// </summary>
    public class CircleBuffer
    {
        private MemoryStream memStream;
        private int memorySize;
        private int bufferStart;
        private int bufferEnd;

        public int BufferReadSize
        {
            get
            {
                // Example with memorySize 10: start 7 and end 3 give 10 - 7 + 3 = 6 readable
                // bytes, at positions 7, 8, 9, 0, 1 and 2.
                if (bufferEnd >= bufferStart) //当写入位在读取位之后
                {
                    return bufferEnd - bufferStart;
                }
                else //当写入位在读取位之前
                {
                    return memorySize - bufferStart + bufferEnd;
                }
            }
        }

        /// <summary>
        /// One byte always stays free, so a full buffer is not taken for an empty one.
        /// </summary>
        public int BufferWriteSize => memorySize - BufferReadSize - 1;

        //参数Size表示缓存区的最大值
        public CircleBuffer(int aSize)
        {
            // A size of zero or less gives a zero-size buffer whose BufferWriteSize is -1, so
            // every Write, even of zero bytes, throws.
            if (aSize > 0)
            {
                memorySize = aSize;
            }
            else
            {
                memorySize = 0;
            }
            memStream = new MemoryStream(memorySize);
            memStream.Position = 0;
            bufferStart = 0;
            bufferEnd = 0;
        }

        //Destroy方法，类似析构函数，在释放该对象的时候会被调用
        ~CircleBuffer()
        {
            Close();
        }

        public void Close()
        {
            if (memStream != null)
            {
                Clear();
                // Nulling memStream makes a second Close, including the one from the finalizer, do
                // nothing.
                memStream.Close();
                memStream = null;
            }
        }

        //清空缓存区
        public void Clear()
        {
            // Resets only the indices; the old bytes stay in the stream until later writes
            // overwrite them.
            bufferEnd = 0;
            bufferStart = 0;
            memStream.Position = 0;
        }

        //读取Count物理长度的数据
        public void Peek(byte[] aBuffer, int Count)
        {
            // Reads through Read and then restores the read index, so the bytes stay buffered. The
            // caller gets no count, and fewer than Count bytes are copied when less is buffered.
            var oldStart = bufferStart;
            try
            {
                Read(aBuffer, 0, Count);
            }
            finally
            {
                bufferStart = oldStart;
            }
        }

        //读取Count物理长度的数据
        public int Read(byte[] aBuffer, int startindex, int Count)
        {
            // Count is clamped to the buffered amount, and the clamped value is what Read returns.
            if (BufferReadSize < Count)
            {
                Count = BufferReadSize;
            }

            //从指定位置开始读取
            memStream.Seek(bufferStart, SeekOrigin.Begin);
            // Copies from bufferStart up to the end of storage first. Example with memorySize 10,
            // start 7 and Count 6: 3 bytes are copied here, and the rest follows after the wrap.
            var countToEnd = memorySize - bufferStart;
            if (countToEnd > Count)
            {
                countToEnd = Count;
            }

            memStream.Read(aBuffer, startindex, countToEnd);
            bufferStart += countToEnd;

            // In that example bufferStart reaches 10 and wraps to 0, and the recursive call copies
            // the other 3 bytes into aBuffer from startindex + 3. A read that ends exactly at the
            // end of storage recurses with a count of 0.
            if (bufferStart >= memorySize)
            {
                bufferStart -= memorySize;
                Read(aBuffer, startindex + countToEnd, Count - countToEnd);
            }
            return Count;
        }

        //写入Count物理长度的数据
        public void Write(byte[] aBuffer, int startindex, int Count)
        {
            // Write never copies part of the data: more than BufferWriteSize bytes throws and
            // leaves the buffer unchanged.
            if (BufferWriteSize < Count)
            {
                throw new ArgumentOutOfRangeException("Buffer over-run.");
            }

            //从指定位置开始写入
            memStream.Seek(bufferEnd, SeekOrigin.Begin);
            // Splits the same way as Read. With memorySize 10, start 4 and end 8, BufferWriteSize
            // is 10 - 4 - 1 = 5, so a 5-byte write puts 2 bytes at 8 and 9, wraps the end index to
            // 0, and writes 3 bytes at 0 to 2 through the recursive call.
            var countToEnd = memorySize - bufferEnd;
            if (countToEnd > Count)
            {
                countToEnd = Count;
            }

            memStream.Write(aBuffer, startindex, countToEnd);
            bufferEnd += countToEnd;

            if (bufferEnd >= memorySize)
            {
                bufferEnd -= memorySize;
                Write(aBuffer, startindex + countToEnd, Count - countToEnd);
            }
        }
    }
}
