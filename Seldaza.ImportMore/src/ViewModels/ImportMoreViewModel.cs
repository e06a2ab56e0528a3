/*
 * Decides whether the "+ OPEN MORE..." button fits and may run, and runs it. Both model callbacks
 * recompute ImportMoreIsVisible. They compare the measured label width, widened by the upgrade
 * label on the free version, with half the space left beside a 200-unit middle. Afterwards they
 * refresh the command, whose CanExecute mirrors that flag. Running the command opens a file dialog
 * and hands the chosen files to the model. Load failures come back through ShowMessageError as a
 * translated dialog.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Common.ImageLoader;
using Common.ImageLogic.Helpers;
using Common.Infrastructure.Events;
using Common.Licensing.Models;
using Common.Localization;
using Common.MessageDialog;
using Common.MVVM;
using Common.Plugin;
using Seldaza.ImportMore.Models;
using Seldaza.UI.Helpers;
using Prism.Commands;

namespace Seldaza.ImportMore.ViewModels
{
    class ImportMoreViewModel : ObservableItem
    {
        #region Fields

        private readonly IPluginManager _plugin;
        private readonly LicensingModel _licensing;
        private readonly MessageBoxWorker _messageBoxWorker;
        private ImportMoreModel _importMoreModel;
        private string _importMoreText;
        private bool _importMoreIsVisible;
        private DelegateCommand _importMoreCommand;

        #endregion Fields

        #region Properties

        public bool ImportMoreIsVisible
        {
            get { return _importMoreIsVisible; }
            set
            {
                if (_importMoreIsVisible != value)
                {
                    _importMoreIsVisible = value;
                    RaisePropertyChanged(() => ImportMoreIsVisible);
                }
            }
        }

        public string ImportMoreText
        {
            get { return _importMoreText; }
            set
            {
                if (_importMoreText != value)
                {
                    _importMoreText = value;
                    RaisePropertyChanged(() => ImportMoreText);
                }
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// The command is created lazily on first read, and its CanExecute returns the current
        /// ImportMoreIsVisible.
        /// </summary>
        public DelegateCommand ImportMoreCommand
        {
            get
            {
                if (_importMoreCommand == null)
                {
                    _importMoreCommand = new DelegateCommand(ImportMoreCommandExecute, ImportMoreCommandCanExecute);
                }
                return _importMoreCommand;
            }
        }

        #endregion Commands

        #region Constructors

        public ImportMoreViewModel()
        {
            _messageBoxWorker = MessageBoxWorker.Instance;
            _plugin = PluginManager.Instance;
            _licensing = LicensingModel.Instance;
            Init();
        }

        #endregion Constructors

        #region Methods

        private void Init()
        {
            _importMoreModel = new ImportMoreModel
            {
                CanExecuteImportMoreAction = RaiseCanExecuteImportMoreCommand,
                ShowMessageError = ShowMessageError
            };
            _importMoreModel.SingleImageSizeChanged += OnSingleImageSizeChanged;
            ImportMoreText = "+ OPEN MORE...".Translate();
        }

        private void OnSingleImageSizeChanged(double singleImageWidth)
        {
            // This only acts when exactly one image is loaded; otherwise the visibility stays as
            // it was.
            if (Common.ImageLogic.ImageLogics.ImageContainer.AllImages.InstanceGet.GetImagesCount() != 1)
            {
                return;
            }
            // Example: a width of 1000 gives (1000 - 200) / 2 = 400. A label of 150 plus, on the
            // free version, an upgrade label of 180 and a gap of 20 totals 350. Since 350 ≤ 400,
            // the button shows unless plugin mode is on.
            double leftRightMargins = (singleImageWidth - 200) / 2;
            int textWidth = GetTextWidth(ImportMoreText);
            textWidth += _licensing.IsFreeVersion() ? GetTextWidth("Unlock Full Version".Translate()) + 20 : 0;
            ImportMoreIsVisible = textWidth <= leftRightMargins && !_plugin.IsPluginMode;
            // Unlike RaiseCanExecuteImportMoreCommand, this path also copies the result into
            // StateHelper.
            StateHelper.ImportMoreIsVisible = ImportMoreIsVisible;
            ImportMoreCommand.RaiseCanExecuteChanged();
        }

        private async void ImportMoreCommandExecute()
        {
            OpenFileDialog dialog = FileDialogHelper.CreateOpenFileDialog();
            // If the dialog is cancelled or closed, nothing is imported.
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            await _importMoreModel.AddImages(dialog.FileNames.ToList());
        }

        private bool ImportMoreCommandCanExecute()
        {
            return ImportMoreIsVisible;
        }

        private void RaiseCanExecuteImportMoreCommand(bool isVisible)
        {
            // This uses integer division on the window width: 1023 gives 411. With no main window
            // the width is 0, which gives -100. GetTextWidth is always at least 66, so the button
            // is then hidden.
            int leftRightMargins = (_importMoreModel.GetUIWidth()-200) / 2;
            int textWidth = GetTextWidth(ImportMoreText);
            textWidth += _licensing.IsFreeVersion() ? GetTextWidth("Unlock Full Version".Translate()) + 20 : 0;
            // Besides fitting, the button also needs the visibility value carried by the event.
            ImportMoreIsVisible = textWidth <= leftRightMargins && isVisible && !_plugin.IsPluginMode;
            ImportMoreCommand.RaiseCanExecuteChanged();
        }

        private void ShowMessageError(string message)
        {
            string title = "Something went wrong".Translate();
            string streszText = "No stress. Let’s try again.".Translate();
            // The dialog body is the importer's message, then a line break, then the translated
            // reassurance line.
            _messageBoxWorker.ShowMessage(string.Format("{0}{1}{2}", message, System.Environment.NewLine, streszText), title);
        }

        private int GetTextWidth(string text)
        {
            // This throwaway TextBlock at font size 15 is only used for measuring, and it is never
            // shown.
            TextBlock textBlock = new TextBlock
            {
                FontSize = 15,
                Text = text
            };

            textBlock.Arrange(new Rect(0, 0, 1000, 1000));
            // The measured width is truncated and a fixed 66 is added. For example, 83.4 gives 83
            // + 66 = 149.
            return (int)textBlock.DesiredSize.Width + 66;
        }

        #endregion Methods
    }
}
