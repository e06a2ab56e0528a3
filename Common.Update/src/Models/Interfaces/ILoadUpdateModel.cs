/*
 * Model for downloading an update: it reports the start and the progress as doubles, signals
 * completion and installs.
 */
using System;

namespace Common.Update.Models.Interfaces
{
    public interface ILoadUpdateModel
    {
        event EventHandler<double> LoadingStarted;
        event EventHandler<double> ProgressChanged;
        event EventHandler UpdateLoaded;

        void FinishUpdating();
        void InstallUpdate();
    }
}
