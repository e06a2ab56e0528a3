/*
 * Starts up a single-instance WPF app. Init builds the trackers, plugin manager, licensing, import
 * model and main window. OnStartup then shows the window and shuts down if licensing does not
 * start; otherwise it opens the update dialog, logs the launch and imports image paths given on
 * the command line. Later launches send their arguments through OnSecondInstanceParametersSent
 * into the same import path unless plugin mode is on. Handled exceptions are reported differently
 * depending on whether the main window is visible.
 */
using Common.Core;
using Common.ImageLoader;
using Common.ImageLogic;
using Common.Infrastructure;
using Common.Infrastructure.Enums;
using Common.Infrastructure.ImageLogics;
using Common.Infrastructure.Interfaces;
using Common.Infrastructure.Tools;
using Common.Licensing.Models;
using Common.Localization;
using Common.Plugin;
using Common.Tracking;
using Common.Tracking.Interfaces;
using Common.Tracking.Trackers;
using Common.Update;
using Common.Update.Models;
using MiplWrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NorviTo.Helpers;
using Seldaza.ImportMore.Models;

namespace NorviTo
{
    public partial class App : SingleInstanceApp
    {
        private ImportMoreModel _importMoreModel;
        private LicensingModel _licensing;
        private IPluginManager _pluginManager;
        private IErrorTracker _errorTracker;
        private IActionTracker _actionTracker;

        private void OnStartup(object sender, StartupEventArgs e)
        {
            // Init must run first because it creates _pluginManager, _licensing and MainWindow,
            // which every later step here uses.
            Init();

            var pluginName = _pluginManager.GetPluginName();
            MainWindow.Show();

            // A false result shuts the app down and returns, so the update dialog, launch tracking
            // and argument import are skipped.
            if (!_licensing.Start(pluginName))
            {
                Shutdown();
                return;
            }

            // Shows the window again in case it is not visible after the licensing step.
            if (!MainWindow.IsVisible)
                MainWindow.Show();

            UpdateDialog.Show(true);

            _actionTracker = new ActionTracker();
            // Launch tracking runs on the thread pool and is not awaited, so startup does not wait
            // on it.
            Task.Run(() => _actionTracker.AppLaunchSucces(_pluginManager.GetPluginName()));

            if (e.Args == null || e.Args.Count() == 0)
                return;

            HandleArguments(e.Args.ToList());
        }

        private void HandleArguments(List<string> arguments)
        {
            if (arguments == null || arguments.Count == 0)
                return;

            ImportImages(arguments);
        }

        private void ImportImages(List<string> arguments)
        {
            // Keeps only the arguments that GetStartupCorrectImagesPathes accepts as image paths;
            // if none remain, nothing is imported.
            var correctPathes = ImageFileTypes.GetStartupCorrectImagesPathes(arguments);

            if (correctPathes == null || correctPathes.Count() == 0)
                return;

            // The import is started but not awaited, so the caller returns at once.
            Task.Run(async () =>
            {
                await _importMoreModel.AddImages(correctPathes);
            });
        }

        private void Init()
        {
            _errorTracker = new ErrorTracker();

            _pluginManager = PluginManager.Instance;

            // CoreInit.Init is not awaited and may still be running while the rest of Init
            // proceeds.
            Task.Run(() => { CoreInit.Init(); });

            _importMoreModel = new ImportMoreModel();
            _licensing = LicensingModel.Instance;
            Translator.Instance.InitTranslateConverter();

            MainWindow = new MainWindow();

            Task.Run(async () => { await TrackLogger.Instance.CheckTrackingLog(); });

            Common.Infrastructure.ImageLogics.ApplicationState.Instance.CurrentVersion = ApplicationVersion.ExpressForMobile;
        }

        protected override void OnFirstInstanceActivated()
        {
            var window = Application.Current?.MainWindow;
            if (window == null)
                return;

            var state = window.WindowState;
            // Only a minimized window is restored to Normal, so a maximized window stays maximized
            // when activated.
            if (state == WindowState.Minimized)
                state = WindowState.Normal;

            window.WindowState = state;
            window.Activate();
        }

        protected override void OnSecondInstanceParametersSent(List<string> args)
        {
            // In plugin mode, arguments from later launches are ignored.
            if (_pluginManager.IsPluginMode)
                return;

            HandleArguments(args);
        }

        protected override string GetApplicationExceptionMessage()
        {
            return "Pardon me, but I’m facing an unknown error, which I cannot handle. Sorry to disappoint, but it looks like we need to start over.".Translate();
        }

        protected override void OnExceptionHandled(Exception ex)
        {
            // A hidden main window means the failure is logged as a launch error rather than an
            // undefined error.
            if (!MainWindow.IsVisible)
            {
                Task.Run(() => _errorTracker.LaunchError(ex.StackTrace, _pluginManager.GetPluginName()));
            }
            else
            {
                Task.Run(() => _errorTracker.UndefinedError(ex.StackTrace, _pluginManager.GetPluginName()));
            }
        }

        private void OnExit(object sender, ExitEventArgs e)
        {
            MiplInit.TearDown();
        }
    }
}
