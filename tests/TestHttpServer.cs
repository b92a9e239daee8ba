/*
 * Serves one HTTP exchange per connection on a loopback port. The request head is read up to the
 * blank line, recorded, and handed to the answer function, whose text is written back before the
 * connection is closed. Clients are served one after another on a single background loop that the
 * constructor starts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace PelreNor.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 for the tests: each request's head goes to the answer function,
    /// whose text is sent back as the whole response.
    /// </summary>
    internal sealed class TestHttpServer : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, and Url reads back the one it chose.
        /// </summary>
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Func<string, string> answer;

        public readonly List<string> Requests = new List<string>();

        public TestHttpServer(Func<string, string> answer)
        {
            this.answer = answer;
            listener.Start();
            Task.Run(Serve);
        }

        public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";

        public static string Response(string status, string body, string headers = "")
        {
            // Content-Length counts UTF-8 bytes, the same encoding Serve uses to write the answer.
            return "HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nConnection: close\r\n" + headers
                + "Content-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\n\r\n" + body;
        }

        private async Task Serve()
        {
            while (true)
            {
                using (var client = await listener.AcceptTcpClientAsync())
                using (var stream = client.GetStream())
                {
                    var head = new StringBuilder();
                    var buffer = new byte[4096];
                    // Only the head is read, so a request body stays unread; a closed connection
                    // ends the loop with whatever has arrived.
                    while (!head.ToString().Contains("\r\n\r\n"))
                    {
                        var read = await stream.ReadAsync(buffer, 0, buffer.Length);
                        if (read == 0)
                        {
                            break;
                        }
                        head.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    }
                    // The lock guards Requests, which the test thread reads while this loop
                    // appends to it.
                    lock (Requests)
                    {
                        Requests.Add(head.ToString());
                    }
                    var response = Encoding.UTF8.GetBytes(answer(head.ToString()));
                    await stream.WriteAsync(response, 0, response.Length);
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
