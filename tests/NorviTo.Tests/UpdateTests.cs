/*
 * Exercises the update check and download against a local HttpListener on a free loopback port.
 * The update server setting points at the listener's /win path. The listener answers each request
 * by the last URL segment, looking it up in the per-test _files map. The UpdateFinished event is
 * counted, so each test can tell whether the update flow ended. Dispose closes the listener, which
 * ends the serving loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.UpdateEvents;
using Common.Update.Helpers;
using Common.Update.Models;
using Prism.Events;
using Xunit;

namespace NorviTo.Tests
{
    public class UpdateTests : IDisposable
    {
        /// <summary>
        /// Maps a file name to its response body; a test that adds nothing gets 404 on every
        /// request.
        /// </summary>
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();
        private readonly HttpListener _server = new HttpListener();
        /// <summary>
        /// Number of UpdateFinished events seen in this test.
        /// </summary>
        private int _finishedCount;

        public UpdateTests()
        {
            TestEnvironment.UseDirectEventDelivery();
            // Subscribed on the publisher thread so the count rises as soon as the event is
            // published.
            EventContainer.EventInstance.EventAggregator.GetEvent<UpdateFinished>().Subscribe(OnUpdateFinished, ThreadOption.PublisherThread);

            var port = GetFreePort();
            _server.Prefixes.Add($"http://127.0.0.1:{port}/");
            _server.Start();
            Task.Run(Serve);
            // Requests go under /win; the listener matches only the final segment, so the prefix
            // does not affect lookup.
            Common.Update.Properties.Settings.Default["UpdateServerUri"] = $"http://127.0.0.1:{port}/win";
        }

        public void Dispose()
        {
            _server.Close();
        }

        [Fact]
        public void VersionTakenAsNewerLeadsToItsDescription()
        {
            // Only the first line is expected to be read as the version.
            _files["version.txt"] = "2.1.0.0\nnot read";
            _files["description.txt"] = "Faster export.\nNew presets.";

            var description = new CheckUpdateModel(new HttpRequestHelper(), new VersionTakenAsNewer(true)).CheckUpdate();

            Assert.Equal("2.1.0.0", description.GetUpdateVersion());
            Assert.Equal("Faster export.\nNew presets.", description.GetUpdateDecription());
            // A newer version does not end the update flow.
            Assert.Equal(0, _finishedCount);
        }

        [Fact]
        public void VersionNotTakenAsNewerEndsTheUpdate()
        {
            _files["version.txt"] = "1.0.0.0";

            // A version that is not newer gives no description and ends the flow once.
            Assert.Null(new CheckUpdateModel(new HttpRequestHelper(), new VersionTakenAsNewer(false)).CheckUpdate());
            Assert.Equal(1, _finishedCount);
        }

        [Fact]
        public void MissingVersionFileEndsTheUpdate()
        {
            // With no files set, version.txt gets 404, which is expected to end the flow.
            Assert.Null(new CheckUpdateModel(new HttpRequestHelper(), new VersionTakenAsNewer(true)).CheckUpdate());
            Assert.Equal(1, _finishedCount);
        }

        [Fact]
        public void FailedDownloadEndsTheUpdateAndStartsNothing()
        {
            // No files are served, so the download cannot succeed.
            var loadModel = new LoadUpdateModel(new HttpRequestHelper());
            var isLoaded = false;
            loadModel.UpdateLoaded += (sender, e) => isLoaded = true;

            loadModel.InstallUpdate();

            // Waits up to five seconds, because the finish may be published after InstallUpdate
            // returns.
            Assert.True(SpinWait.SpinUntil(() => _finishedCount > 0, 5000));
            // UpdateLoaded must not fire after a failed download.
            Assert.False(isLoaded);
        }

        private void OnUpdateFinished()
        {
            _finishedCount++;
        }

        private static int GetFreePort()
        {
            // Port 0 lets the system pick a free port, which is read back and released for the
            // HttpListener.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Answers any path that ends in a known file name; anything else is not found.
        /// </summary>
        private async Task Serve()
        {
            while (_server.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener in Dispose makes this call throw, and the catch ends
                    // the loop.
                    context = await _server.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                // For example, /win/version.txt yields "version.txt".
                var fileName = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
                if (_files.TryGetValue(fileName, out string text))
                {
                    var body = Encoding.UTF8.GetBytes(text);
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                // Closing the response sends it to the client.
                context.Response.Close();
            }
        }

        /// <summary>
        /// Takes the server's version as newer or not, as the test says: VersionHelper needs an
        /// entry assembly, which the test host lacks.
        /// </summary>
        private class VersionTakenAsNewer : IVersionHelper
        {
            private readonly bool _isNewer;

            public VersionTakenAsNewer(bool isNewer)
            {
                _isNewer = isNewer;
            }

            public bool IsVersionActual(string version)
            {
                // The version string is ignored; the answer fixed by the test is returned.
                return _isNewer;
            }
        }
    }
}
