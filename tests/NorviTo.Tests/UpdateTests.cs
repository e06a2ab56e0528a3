using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();
        private readonly HttpListener _server = new HttpListener();
        private int _finishedCount;

        public UpdateTests()
        {
            TestEnvironment.UseDirectEventDelivery();
            EventContainer.EventInstance.EventAggregator.GetEvent<UpdateFinished>().Subscribe(OnUpdateFinished, ThreadOption.PublisherThread);

            var port = GetFreePort();
            _server.Prefixes.Add($"http://127.0.0.1:{port}/");
            _server.Start();
            Task.Run(Serve);
            Common.Update.Properties.Settings.Default["UpdateServerUri"] = $"http://127.0.0.1:{port}/win";
        }

        public void Dispose()
        {
            _server.Close();
        }

        [Fact]
        public void VersionIsTheFirstLineAndDescriptionTheWholeText()
        {
            _files["version.txt"] = "2.1.0.0\nnot read";
            _files["description.txt"] = "Faster export.\nNew presets.";
            var requestHelper = new HttpRequestHelper();

            Assert.Equal("2.1.0.0", requestHelper.GetActualVersion());
            Assert.Equal("Faster export.\nNew presets.", requestHelper.GetUpdateDescription());
        }

        [Fact]
        public void NewerVersionOnTheServerLeadsToItsDescription()
        {
            _files["version.txt"] = "2.1.0.0";
            _files["description.txt"] = "Faster export.";

            var description = new CheckUpdateModel(new HttpRequestHelper(), new RunningVersion()).CheckUpdate();

            Assert.Equal("2.1.0.0", description.GetUpdateVersion());
            Assert.Equal("Faster export.", description.GetUpdateDecription());
            Assert.False(string.IsNullOrEmpty(description.GetAppName()));
            Assert.Equal(0, _finishedCount);
        }

        [Fact]
        public void SameOrOlderVersionEndsTheUpdate()
        {
            _files["version.txt"] = "1.0.0.0";

            Assert.Null(new CheckUpdateModel(new HttpRequestHelper(), new RunningVersion()).CheckUpdate());
            Assert.Equal(1, _finishedCount);
        }

        [Fact]
        public void MissingVersionFileEndsTheUpdate()
        {
            Assert.Null(new CheckUpdateModel(new HttpRequestHelper(), new RunningVersion()).CheckUpdate());
            Assert.Equal(1, _finishedCount);
        }

        private void OnUpdateFinished()
        {
            _finishedCount++;
        }

        private static int GetFreePort()
        {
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
                    context = await _server.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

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
                context.Response.Close();
            }
        }

        /// <summary>
        /// The program's own version: the test host has no entry assembly for VersionHelper.
        /// </summary>
        private class RunningVersion : IVersionHelper
        {
            public bool IsVersionActual(string version)
            {
                return new Version(1, 0, 0, 0).CompareTo(new Version(version)) < 0;
            }
        }
    }
}
