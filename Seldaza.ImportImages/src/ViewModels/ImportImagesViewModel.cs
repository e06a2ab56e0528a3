/*
 * Connects the import screen to the shared Importer instance, exposing a translated, upper-cased
 * title and two commands. LoadCommand opens a file dialog and, on OK, passes every chosen file
 * name to the importer, while LoadSampleImageCommand asks it for sample images.
 */
using System.Windows.Forms;
using Common.ImageLoader;
using Common.ImageLogic.Helpers;
using Common.Localization;
using Common.MVVM;
using Prism.Commands;

namespace Seldaza.ImportImages.ViewModels
{
    public class ImportImagesViewModel : ObservableItem
    {
        #region PRIVATE_VARS

        private Importer _importModel;
        private string _importTitle;

        #endregion  // PRIVATE_VARS
        #region PUBLIC_VARS

        public string ImportTitle
        {
            get => _importTitle;
            set
            {
                _importTitle = value;
                // Notifies bindings so the title shown in the view follows each assignment.
                RaisePropertyChanged(() => ImportTitle);
            }
        }

        /// <summary>
        /// Each read of these properties builds a new DelegateCommand instance.
        /// </summary>
        public DelegateCommand LoadCommand => new DelegateCommand(OnLoad);
        public DelegateCommand LoadSampleImageCommand => new DelegateCommand(OnLoadSampleImage);

        #endregion  // PUBLIC_VARS
        #region CTOR

        public ImportImagesViewModel()
        {
            Init();
        }

        #endregion  // CTOR
        #region PRIVATE_METHODS

        private void Init()
        {
            _importModel    = Importer.Instance;
            ImportTitle     = "Import".Translate().ToUpper();
        }

        private async void OnLoad()
        {
            var dialog = FileDialogHelper.CreateOpenFileDialog();
            // Cancelling or closing the dialog imports nothing.
            if (dialog.ShowDialog() == DialogResult.OK)
                await _importModel.AddResetImagesOnButton(dialog.FileNames);
        }

        private async void OnLoadSampleImage()
            => await _importModel.AddSampleImages();

        #endregion  // PRIVATE_METHODS
    }
}
