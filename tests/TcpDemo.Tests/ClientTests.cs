/*
 * Exercises AdvanceTcpClient against a loopback TcpListener, and CircleBuffer on its own. Each
 * client test starts a listener on a free port and gives the client connect, receive and
 * disconnect callbacks. It then checks when each callback runs: once per connection, and once per
 * close however often Disconnect is called. The disconnect handler also runs when the peer closes
 * the link or a send fails. Bad arguments and sends without a link are expected as faulted tasks
 * rather than thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TcpDemo.Common;
using Xunit;

namespace TcpDemo.Tests
{
    public class ClientTests
    {
        [Fact]
        public void ConnectSendReceiveAndDisconnectOnce()
        {
            // Port 0 lets the system pick a free port, which is read back on the next line.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            int connected = 0, disconnected = 0;
            var received = new List<byte>();
            // The receive callback may run on another thread than the test, so the list is locked
            // both here and where it is read. The disconnect count uses Interlocked for the same
            // reason.
            var client = new AdvanceTcpClient(IPAddress.Loopback, port,
                c => connected++,
                (c, data, offset, count) => { lock (received) { for (int i = 0; i < count; i++) received.Add(data[offset + i]); } },
                c => Interlocked.Increment(ref disconnected), null);

            // The connect count is checked straight after Wait with no polling, so the handler
            // must have run before the task completes.
            client.Connect(8192, 16384, 0, 0, true, 0, true, 3000, false).Wait();
            Assert.Equal(1, connected);
            Assert.True(client.Connected);
            using (TcpClient server = listener.AcceptTcpClient())
            {
                NetworkStream stream = server.GetStream();
                // The string goes out as its character bytes 'h','i'. It is followed by 2 and 3,
                // which offset 1 and count 2 pick from {1,2,3,4}.
                client.SendAsync("hi").Wait();
                client.SendAsync(new byte[] { 1, 2, 3, 4 }, 1, 2).Wait();
                var buffer = new byte[4];
                // TCP may split the four bytes over several reads, so reading goes on until all
                // four have arrived.
                int count = 0;
                while (count < 4) count += stream.Read(buffer, count, 4 - count);
                Assert.Equal(new byte[] { (byte)'h', (byte)'i', 2, 3 }, buffer);

                stream.Write(new byte[] { 7, 8, 9 }, 0, 3);
                // Received bytes reach the callback asynchronously, so the test polls until all
                // three are in.
                Assert.True(FormDriver.WaitFor(() => { lock (received) return received.Count == 3; }));
                Assert.Equal(new byte[] { 7, 8, 9 }, received);

                // With false, the handler has run before Disconnect returns. The second call finds
                // the link already closed and must not run it again, so the count stays at 1.
                client.Disconnect(false);
                client.Disconnect(false);
                Assert.Equal(1, disconnected);
                Assert.False(client.Connected);
                // A read of 0 shows that the server side received the client's close.
                Assert.Equal(0, stream.Read(buffer, 0, 4));
            }

            // The same client connects again, as the form's next Connect does some time later, once
            // the receive loop of the closed link has ended; a close in the background runs the
            // handler once.
            Thread.Sleep(300);
            client.Connect(8192, 16384, 0, 0, true, 0, true, 3000, false).Wait();
            using (listener.AcceptTcpClient())
            {
                Assert.Equal(2, connected);
                // The count is reached only by polling, so the handler here runs after Disconnect
                // returns. The pause before the last check gives a second, unwanted run time to
                // show.
                client.Disconnect(true);
                Assert.True(FormDriver.WaitFor(() => disconnected == 2));
                Thread.Sleep(200);
                Assert.Equal(2, disconnected);
            }
            listener.Stop();
        }

        [Fact]
        public void TheDeviceClosingTheLinkOrAFailedSendRunsTheDisconnectHandler()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            int disconnected = 0;
            var client = new AdvanceTcpClient(IPAddress.Loopback, port, null, null, c => Interlocked.Increment(ref disconnected), null);
            client.Connect(8192, 16384, 0, 0, true, 0, true, 3000, false).Wait();
            // Accepting and at once closing the server end drops the link. The client must notice
            // this itself and run the handler within 3 seconds.
            listener.AcceptTcpClient().Close();
            Assert.True(FormDriver.WaitFor(() => disconnected == 1, 3000));
            Assert.False(client.Connected);

            // A send that fails faults its task and closes the link with the handler run.
            Thread.Sleep(300);
            // The pause lets the old link's receive loop end before the same client connects
            // again.
            client.Connect(8192, 16384, 0, 0, true, 0, true, 3000, false).Wait();
            using (listener.AcceptTcpClient())
            {
                // Shutting down the client's own socket makes the next send fail. The count is
                // checked right after the fault is observed, so the handler must already have run.
                client.Shutdown();
                Assert.IsType<IOException>(Fault(client.SendAsync(new byte[] { 1 })));
                Assert.Equal(2, disconnected);
            }
            listener.Stop();
        }

        [Fact]
        public void SendAsyncChecksArgumentsBeforeState()
        {
            // Connect is never called, so any send that passes the argument checks meets the
            // not-connected state.
            var client = new AdvanceTcpClient(IPAddress.Loopback, 1, null, null, null, null);
            // If SendAsync threw synchronously, the exception would escape before Fault could wait
            // on the task. So every error is expected inside the returned task.
            Assert.IsType<ArgumentNullException>(Fault(client.SendAsync(null, 0, 0)));
            // Offset 11 lies past the 10-byte array. On the next line, offset 4 with count 7 ends
            // at 11, which is also past it.
            Assert.IsType<ArgumentOutOfRangeException>(Fault(client.SendAsync(new byte[10], 11, 0)));
            Assert.IsType<ArgumentOutOfRangeException>(Fault(client.SendAsync(new byte[10], 4, 7)));
            // Offset 4 with count 6 ends exactly at 10, so the arguments pass and only the missing
            // link is left.
            Assert.IsType<InvalidOperationException>(Fault(client.SendAsync(new byte[10], 4, 6)));
            Assert.IsType<InvalidOperationException>(Fault(client.SendAsync("text")));
            // An empty string completes without fault even with no link, so it must return before
            // the state check.
            client.SendAsync("").Wait();
        }

        /// <summary>
        /// Task.Wait wraps a fault in an AggregateException, and the helper unwraps the inner one
        /// for the type checks.
        /// </summary>
        private static Exception Fault(System.Threading.Tasks.Task task)
        {
            return Assert.Throws<AggregateException>(() => task.Wait()).InnerException;
        }

        [Fact]
        public void CircleBufferWritesReadsAndPeeksAcrossTheWrap()
        {
            // Capacity 8: writing 1..6 and then reading 1..4 leaves 5 and 6. The five bytes 7..11,
            // taken from offset 1 of the next array, then wrap past the end, so 7 bytes are held.
            var buffer = new CircleBuffer(8);
            buffer.Write(new byte[] { 1, 2, 3, 4, 5, 6 }, 0, 6);
            var read = new byte[8];
            Assert.Equal(4, buffer.Read(read, 0, 4));
            buffer.Write(new byte[] { 0, 7, 8, 9, 10, 11 }, 1, 5);
            Assert.Equal(7, buffer.BufferReadSize);

            var peeked = new byte[7];
            // Peek copies all 7 in order across the wrap without consuming them.
            buffer.Peek(peeked, 7);
            Assert.Equal(new byte[] { 5, 6, 7, 8, 9, 10, 11 }, peeked);
            Assert.Equal(7, buffer.BufferReadSize);

            // With 7 of 8 bytes held, a 2-byte write is more than the free space and throws rather
            // than overwriting unread data.
            Assert.Throws<ArgumentOutOfRangeException>(() => buffer.Write(new byte[2], 0, 2));
            // Asking for 10 returns only the 7 held. They land at indexes 1..7, while index 0
            // keeps the 1 from the first read.
            Assert.Equal(7, buffer.Read(read, 1, 10));
            Assert.Equal(new byte[] { 1, 5, 6, 7, 8, 9, 10, 11 }, read);
            Assert.Equal(0, buffer.BufferReadSize);

            // A write of all the free space keeps every byte readable.
            var full = new CircleBuffer(4);
            int free = full.BufferWriteSize;
            full.Write(new byte[] { 1, 2, 3, 4 }, 0, free);
            Assert.Equal(free, full.BufferReadSize);
        }
    }
}
