/*
 * Downloads an application's update files over HTTP from a server folder named after the
 * application, and reports download progress through Prism events. The version and description
 * text are fetched synchronously on the caller's thread. The installer is streamed on a
 * BackgroundWorker to a file under the user's application-data folder. The worker's DoWork,
 * ProgressChanged and RunWorkerCompleted handlers publish LoadingStarted, LoadingProgressChanged
 * and LoadingFinished. An UpdateFinished event received on the UI thread cancels a running
 * download.
 */
using Prism.Events;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Shell;
using Common.Infrastructure.Events;
using Common.Infrastructure.Events.CommonEvents.UpdateEvents;
using Common.Infrastructure.Tools;

namespace Common.Update.Helpers
{
    public class HttpRequestHelper : IRequestHelper
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly BackgroundWorker _loadingWorker;
        private readonly string InstallFileName;
        private readonly string ServerUri;
        private const string VersionFileName = @"version.txt";
        private const string DescriptionFileName = @"description.txt";

        private double _size;
        private double _progress;

        public HttpRequestHelper()
        {
            _eventAggregator = EventContainer.EventInstance.EventAggregator;
            _eventAggregator.GetEvent<UpdateFinished>().Subscribe(OnUpdateFinishedEvent, ThreadOption.UIThread);
            _loadingWorker = new BackgroundWorker
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            _loadingWorker.DoWork += OnDoWork;
            _loadingWorker.ProgressChanged += OnProgressChanged;
            _loadingWorker.RunWorkerCompleted += OnWorkCompleted;

            // Spaces are stripped so the name fits a URL and a file name: "Demo Tool" gives
            // "DemoTool_Setup.exe", fetched from <UpdateServerUri>/DemoTool.
            var appName = AppTools.GetName().Replace(" ", string.Empty);

            InstallFileName = $"{appName}_Setup.exe";
            ServerUri = $"{Properties.Settings.Default.UpdateServerUri}/{appName}";
        }

        public void DownloadApplicationAsync()
        {
            // RunWorkerAsync throws InvalidOperationException if a download is already running.
            _loadingWorker.RunWorkerAsync();
        }
        
        public string GetInstallFileName()
        {
            return InstallFileName;
        }

        public string GetActualVersion()
        {
            using (var response = this.GetResponse(VersionFileName))
            {
                using (var stream = response.GetResponseStream())
                {
                    if (stream is null)
                        return null;

                    // Only the first line is taken as the version; ReadLine gives null for an
                    // empty file.
                    return new StreamReader(stream).ReadLine();
                }
            }
        }

        public string GetUpdateDescription()
        {
            using (var response = this.GetResponse(DescriptionFileName))
            {
                using (var stream = response.GetResponseStream())
                {
                    if (stream is null)
                        return null;

                    return new StreamReader(stream).ReadToEnd();
                }
            }
        }

        private double GetSize()
        {
            using (var response = this.GetResponse(InstallFileName, "HEAD"))
            {
                // ContentLength in bytes becomes megabytes of 1,000,000 bytes, rounded to two
                // places: 15,234,567 bytes gives 15.23.
                return Math.Round(response.ContentLength / 1000000.0, 2);
            }
        }

        private void OnUpdateFinishedEvent()
        {
            // Only a running download is cancelled; OnDoWork polls CancellationPending between
            // chunks.
            if (_loadingWorker.IsBusy)
                _loadingWorker.CancelAsync();
        }

        private void OnDoWork(object sender, DoWorkEventArgs e)
        {
            using (var response = this.GetResponse(InstallFileName))
            {
                // The size comes from a separate HEAD request, made while the GET response is
                // still open.
                _size = this.GetSize();

                _eventAggregator.GetEvent<LoadingStarted>().Publish(_size);

                using (var stream = response.GetResponseStream())
                using (var fstream = new FileStream(this.GetDownloadPath(), FileMode.Create))
                {
                    byte[] buffer = new byte[1024 * 4];

                    if (stream is null)
                        return;

                    int bytesSize = stream.Read(buffer, 0, buffer.Length);

                    _progress = 0d;

                    while (bytesSize > 0)
                    {
                        // Checked before each write, so a cancelled download stops with a partial
                        // file and LoadingFinished publishes false.
                        if (_loadingWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        fstream.Write(buffer, 0, bytesSize);
                        bytesSize = stream.Read(buffer, 0, buffer.Length);
                        // The percentage argument is unused. OnProgressChanged instead reads the
                        // shared _progress field, which holds the megabytes written so far, at the
                        // time the report is handled.
                        _loadingWorker.ReportProgress(0);
                        _progress = fstream.Position / 1000000.0;
                    }
                }
            }
        }

        public string GetDownloadPath()
        {
            // The path is %AppData%\<resource assembly name>\<InstallFileName>. The folder is
            // created on first use, and the path is returned even if creation fails.
            var installPath =
                Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    Application.ResourceAssembly.GetName().Name);

            if (Directory.Exists(installPath))
                return Path.Combine(installPath, InstallFileName);

            try
            {
                Directory.CreateDirectory(installPath);
            }
            catch { }

            return Path.Combine(installPath, InstallFileName);
        }

        private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions from OnDoWork, such as a failed request, arrive here as e.Error. True is
            // published only when there is no error and no cancellation.
            _eventAggregator.GetEvent<LoadingFinished>().Publish(e.Error == null && !e.Cancelled);
        }

        private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            _eventAggregator.GetEvent<LoadingProgressChanged>().Publish(Math.Round(_progress, 2));
        }

        private HttpWebResponse GetResponse(string fileName, string requestMethod = null)
        {
            HttpWebRequest request = WebRequest.CreateHttp($"{ServerUri}/{fileName}");

            // Without a method the request stays a GET.
            if (!string.IsNullOrEmpty(requestMethod))
                request.Method = requestMethod;

            request.KeepAlive = true;

            // The caller must dispose the response; HttpWebRequest throws WebException for error
            // status codes.
            return (HttpWebResponse)request.GetResponse();
        }
    }
}
