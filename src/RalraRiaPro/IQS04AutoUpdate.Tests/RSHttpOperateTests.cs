/*
 * Starts an HttpListener on a free loopback port and checks GetFileContentLength against it. It
 * expects the length of a served file, zero for a path that gets 404, and zero again once the
 * listener is stopped and nothing answers.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace RalraRia.Tests
{
    public class RSHttpOperateTests
    {
        private static int FreePort()
        {
            // Port 0 lets the system choose an unused port; the probe is stopped so that Serve can
            // bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Serves one file at /update.ini on 127.0.0.1 and answers 404 to anything else, until stopped.
        /// </summary>
        private static HttpListener Serve(int port, byte[] content)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(() =>
            {
                // GetContext blocks until a request arrives; once Stop is called it throws, the
                // empty catch swallows that, and the loop ends because IsListening is now false.
                while (listener.IsListening)
                {
                    try
                    {
                        HttpListenerContext context = listener.GetContext();
                        if (context.Request.Url.AbsolutePath == "/update.ini")
                        {
                            // Setting ContentLength64 before writing sends a Content-Length
                            // header, which is the number the test compares: 5000 for the
                            // 5000-byte array.
                            context.Response.ContentLength64 = content.Length;
                            context.Response.OutputStream.Write(content, 0, content.Length);
                        }
                        else
                        {
                            context.Response.StatusCode = 404;
                        }
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            });
            return listener;
        }

        [Fact]
        public void GetFileContentLengthGivesTheServedLengthElseZero()
        {
            int port = FreePort();
            HttpListener listener = Serve(port, new byte[5000]);
            try
            {
                Assert.Equal(5000, RSHttpOperate.GetFileContentLength("http://127.0.0.1:" + port + "/update.ini"));
                Assert.Equal(0, RSHttpOperate.GetFileContentLength("http://127.0.0.1:" + port + "/WBUpdatePack.exe"));
            }
            finally
            {
                listener.Stop();
            }
            Assert.Equal(0, RSHttpOperate.GetFileContentLength("http://127.0.0.1:" + port + "/update.ini"));
        }
    }
}
