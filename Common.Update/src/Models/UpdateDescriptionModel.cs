/*
 * Is the description step of an update: it carries the server's version, its description text and
 * the program name for UpdateDescriptionView. It ends either by raising InstallRequested, which
 * UpdateModel turns into the download step, or by finishing the update.
 */
using System;
using Common.Update.Models.Interfaces;

namespace Common.Update.Models
{
    public class UpdateDescriptionModel : UpdateStepModel, IUpdateDescriptionModel
    {
        private readonly string _version;
        private readonly string _description;
        private readonly string _appName;

        public UpdateDescriptionModel(string version, string description, string appName)
        {
            _version = version;
            _description = description;
            _appName = appName;
        }

        /// <summary>
        /// The user chose to install; the download follows.
        /// </summary>
        public event EventHandler InstallRequested;

        public string GetUpdateVersion()
        {
            return _version;
        }

        public string GetUpdateDecription()
        {
            return _description;
        }

        public string GetAppName()
        {
            return _appName;
        }

        public void InstallUpdate()
        {
            // With no subscriber nothing happens, and the update neither moves on nor ends.
            InstallRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Nothing is kept: the next start asks the server again.
        /// </summary>
        public void RemindLater()
        {
            // The published UpdateFinished reaches the update window, which closes, and any
            // download step still listening.
            FinishUpdating();
        }
    }
}
