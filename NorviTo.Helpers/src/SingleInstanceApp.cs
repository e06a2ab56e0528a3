using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Common.Infrastructure.Tools;
using Common.MessageDialog;

namespace NorviTo.Helpers
{
    /// <summary>
    /// Lets the program run once per user: a second start hands its arguments to the running
    /// program through a named pipe and ends. Unhandled errors on the UI thread are reported
    /// with the program's message instead of ending it.
    /// </summary>
    public abstract class SingleInstanceApp : Application
    {
        private Mutex _instanceMutex;
        private string _channelName;

        protected override void OnStartup(StartupEventArgs e)
        {
            _channelName = string.Format("{0}_{1}", AppTools.GetName(), Environment.UserName);
            _instanceMutex = new Mutex(true, _channelName, out bool isFirstInstance);
            if (!isFirstInstance)
            {
                SendArgumentsToFirstInstance(e.Args);
                Shutdown();
                return;
            }

            DispatcherUnhandledException += OnDispatcherUnhandledException;
            new Thread(ListenForSecondInstances) { IsBackground = true }.Start();
            base.OnStartup(e);
        }

        protected abstract void OnFirstInstanceActivated();

        protected abstract void OnSecondInstanceParametersSent(List<string> args);

        protected abstract string GetApplicationExceptionMessage();

        protected abstract void OnExceptionHandled(Exception ex);

        /// <summary>
        /// One argument a line; the files among them are sent with their full paths, since the
        /// running program has another working folder.
        /// </summary>
        private void SendArgumentsToFirstInstance(string[] args)
        {
            using (var client = new NamedPipeClientStream(".", _channelName, PipeDirection.Out))
            {
                client.Connect(3000);
                using (var writer = new StreamWriter(client))
                {
                    foreach (var arg in args)
                    {
                        writer.WriteLine(File.Exists(arg) ? Path.GetFullPath(arg) : arg);
                    }
                }
            }
        }

        private void ListenForSecondInstances()
        {
            while (true)
            {
                var args = new List<string>();
                using (var server = new NamedPipeServerStream(_channelName, PipeDirection.In))
                {
                    server.WaitForConnection();
                    using (var reader = new StreamReader(server))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            args.Add(line);
                        }
                    }
                }

                Dispatcher.BeginInvoke(new Action(() =>
                {
                    OnFirstInstanceActivated();
                    OnSecondInstanceParametersSent(args);
                }));
            }
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            OnExceptionHandled(e.Exception);
            MessageBoxWorker.Instance.ShowMessage(GetApplicationExceptionMessage(), AppTools.GetName());
        }
    }
}
