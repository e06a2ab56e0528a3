/*
 * Drives the single-image display, where a DisplayModel does the loading, processing and export
 * work and reports back through events that this view model turns into bound images, flags and
 * texts. A load first shows a prepared thumbnail alone, then a finished process supplies the
 * original, processed and prepared images and turns on the comparer. Export, dialog and
 * style-container events change which of the export, plugin export and slider buttons are visible,
 * mostly through CheckControlsVisibility. The processing amount travels both ways: it is read from
 * the model after each load and written back only when the bound value differs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Common.ImageExport;
using Common.ImageExport.Enums;
using Common.Infrastructure;
using ImageContainer = Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure.Enums;
using Common.Infrastructure.ImageLogics;
using Common.ImageLogic;
using Common.Localization;
using Common.MessageDialog;
using Common.MVVM;
using Common.Plugin;

using Seldaza.ImageView.Models;
using Seldaza.UI.Controls;
using Seldaza.UI.Controls.DataModels;
using Seldaza.UI.Controls.Enums;
using Seldaza.UI.Helpers;
using Prism.Commands;

namespace Seldaza.ImageView.ViewModels
{
    public class SingleImageViewModel : ObservableItem
    {
        private readonly IPluginManager _plugin;
        private readonly ApplicationState _applicationState;
        private readonly MessageBoxWorker _messageBoxWorker;

        private DisplayModel _model;
        private ProgressStatusModel _progressStatusModel;

        private BitmapSource _originalImage;
        private BitmapSource _preparedImage;
        private BitmapSource _processedImage;

        private double _processAmount;

        private bool _isExportDialogMode;
        private bool _isBackgroundCollapsed;
        private bool _isComparerVisible;
        private bool _isComparerAnimationEnabled;
        private bool _isSingleImageMode;
        private bool _isExporting;
        private bool _isExportButtonVisible;
        private bool _isSliderButtonVisible;
        private bool _isPluginExportVisible;

        private string _exportProcessText;
        private string _exportTitle;
        private string _cancelTitle;
        private string _doneTitle;
        private FontFamily _appFontFamily;

        /// <summary>
        /// Public delegate raised after every load that refreshes ProcessAmount; SingleImageView
        /// subscribes to it to reset its slider.
        /// </summary>
        public Action ImageLoaded;
        /// <summary>
        /// Created on first access and then reused, so every read of DpiChangedCommand returns the
        /// same instance, while the other commands build a new one on each get.
        /// </summary>
        private DelegateCommand<Image> _dpiChangedCommand;

        public DelegateCommand PluginExportCommand
        {
            get
            {
                return new DelegateCommand(OnPluginExportCommand);
            }
        }

        public DelegateCommand<SelectionChangedEventArgs> ExportCommand
        {
            get
            {
                return new DelegateCommand<SelectionChangedEventArgs>(OnExportTo);
            }
        }

        public DelegateCommand<bool?> ButtonStateChangedCommand
        {
            get
            {
                return new DelegateCommand<bool?>(OnButtonStateChangedCommand);
            }
        }

        public DelegateCommand ValueChangedCommand
        {
            get
            {
                return new DelegateCommand(OnValueChangedCommand);
            }
        }

        public DelegateCommand<Image> DpiChangedCommand
        {
            get
            {
                return _dpiChangedCommand
                       ?? (_dpiChangedCommand = new DelegateCommand<Image>(DpiChangedExecute));
            }
        }

        private void DpiChangedExecute(Image image)
        {
            // Without a prepared image there are no pixel dimensions to pass, so the DPI change is
            // ignored; otherwise the model re-renders and answers through ImageRenderedForNewDpi,
            // which replaces PreparedImage.
            if (PreparedImage != null)
            {
                _model.DpiChanged(image, PreparedImage.PixelWidth, PreparedImage.PixelHeight);
            }
        }

        public SingleImageViewModel(bool isSecondView = false)
        {
            _applicationState = ApplicationState.Instance;
            _messageBoxWorker = MessageBoxWorker.Instance;

            // _plugin has to be assigned before Init, because CheckControlsVisibility reads
            // IsPluginMode during Init.
            _plugin = PluginManager.Instance;
            MenuViewModel = new MenuViewModel();
            Init(isSecondView);
        }

        private bool _isApplyToAllVisibile;
        public bool IsApplyToAllVisibile
        {
            get
            {
                return _isApplyToAllVisibile;
            }
            set
            {
                _isApplyToAllVisibile = value;
                RaisePropertyChanged();
            }
        }

        public MenuViewModel MenuViewModel { get; set; }

        public IList<ButtonItem> ExportButtons { get; private set; }

        public BitmapSource OriginalImage
        {
            get
            {
                return _originalImage;
            }
            set
            {
                // The image and flag setters raise a change notification only when the value
                // really differs, so repeated assignments from model events cause no extra
                // refresh.
                if (_originalImage != value)
                {
                    _originalImage = value;
                    RaisePropertyChanged(() => OriginalImage);
                }
            }
        }

        public BitmapSource PreparedImage
        {
            get
            {
                return _preparedImage;
            }
            set
            {
                if (_preparedImage != value)
                {
                    _preparedImage = value;
                    RaisePropertyChanged(() => PreparedImage);
                }
            }
        }

        public BitmapSource ProcessedImage
        {
            get
            {
                return _processedImage;
            }
            set
            {
                if (_processedImage != value)
                {
                    _processedImage = value;
                    RaisePropertyChanged(() => ProcessedImage);
                }
            }
        }

        public double ProcessAmount
        {
            get
            {
                return _processAmount;
            }
            set
            {
                if (_processAmount != value)
                {
                    _processAmount = value;
                    RaisePropertyChanged(() => ProcessAmount);
                }
            }
        }

        public bool IsExportDialogMode
        {
            get
            {
                return _isExportDialogMode;
            }
            set
            {
                if (_isExportDialogMode != value)
                {
                    _isExportDialogMode = value;
                    RaisePropertyChanged(() => IsExportDialogMode);
                }
            }
        }

        public bool IsExporting
        {
            get
            {
                return _isExporting;
            }
            set
            {
                if (_isExporting != value)
                {
                    _isExporting = value;
                    RaisePropertyChanged(() => IsExporting);
                }
            }
        }

        public bool IsBackgroundCollapsed
        {
            get
            {
                return _isBackgroundCollapsed;
            }
            set
            {
                if (_isBackgroundCollapsed != value)
                {
                    _isBackgroundCollapsed = value;
                    RaisePropertyChanged(() => IsBackgroundCollapsed);
                }
            }
        }

        public bool IsComparerVisible
        {
            get
            {
                return _isComparerVisible;
            }
            set
            {
                if (value != _isComparerVisible)
                {
                    _isComparerVisible = value;
                    RaisePropertyChanged(() => IsComparerVisible);

                    // Only on a real change does the comparer state reach the model as its
                    // controls-enabled flag: showing the comparer enables controls and hiding it
                    // disables them.
                    RaiseControlsEnabled(value);
                }
            }
        }

        public bool IsComparerAnimationEnabled
        {
            get
            {
                return _isComparerAnimationEnabled;
            }
            set
            {
                if (_isComparerAnimationEnabled != value)
                {
                    _isComparerAnimationEnabled = value;
                    RaisePropertyChanged(() => IsComparerAnimationEnabled);
                }
            }
        }

        public bool IsSingleImageMode
        {
            get
            {
                return _isSingleImageMode;
            }
            set
            {
                if (_isSingleImageMode != value)
                {
                    _isSingleImageMode = value;
                    RaisePropertyChanged(() => IsSingleImageMode);
                }
            }
        }

        public bool IsExportButtonVisible
        {
            get
            {
                return _isExportButtonVisible;
            }
            set
            {
                if (_isExportButtonVisible != value)
                {
                    _isExportButtonVisible = value;
                    RaisePropertyChanged(() => IsExportButtonVisible);
                }
            }
        }

        public bool IsSliderButtonVisible
        {
            get
            {
                return _isSliderButtonVisible;
            }
            set
            {
                if (_isSliderButtonVisible != value)
                {
                    _isSliderButtonVisible = value;
                    RaisePropertyChanged(() => IsSliderButtonVisible);
                }
            }
        }

        public bool IsPluginExportVisible
        {
            get
            {
                return _isPluginExportVisible;
            }
            set
            {
                if (_isPluginExportVisible != value)
                {
                    _isPluginExportVisible = value;
                    RaisePropertyChanged(() => IsPluginExportVisible);
                }
            }
        }

        public string ExportProcessText
        {
            set
            {
                _exportProcessText = value;
                RaisePropertyChanged(() => ExportProcessText);
            }
            get
            {
                return _exportProcessText;
            }
        }

        public string ExportTitle
        {
            set
            {
                _exportTitle = value;
                RaisePropertyChanged(() => ExportTitle);
            }
            get
            {
                return _exportTitle;
            }
        }

        public string CancelTitle
        {
            set
            {
                _cancelTitle = value;
                RaisePropertyChanged(() => CancelTitle);
            }
            get
            {
                return _cancelTitle;
            }
        }

        public string DoneTitle
        {
            set
            {
                _doneTitle = value;
                RaisePropertyChanged(() => DoneTitle);
            }
            get
            {
                return _doneTitle;
            }
        }

        public FontFamily AppFontFamily
        {
            set
            {
                _appFontFamily = value;
                RaisePropertyChanged(() => AppFontFamily);
            }
            get
            {
                return _appFontFamily;
            }
        }

        private void Init(bool isSecondView = false)
        {
            // The field already defaults to false, so this assignment changes nothing and never
            // reaches RaiseControlsEnabled, whose _model is still null at this point.
            IsComparerVisible = false;
            IsBackgroundCollapsed = false;

            ExportTitle = TranslatorExtension.Translate("Export").ToUpper();
            CancelTitle = TranslatorExtension.Translate("Cancel").ToUpper();
            DoneTitle = TranslatorExtension.Translate("Done").ToUpper();
            ExportButtons = GetExportButtons();

            // Single mode is read once here; IsSingleImageMode is not updated later in this class.
            var mode = ApplicationState.Instance.CurrentMode;
            IsSingleImageMode = mode == ApplicationModesEnum.Single;

            // Button visibility is first computed from the mode just read, before any model event
            // can change the dialog or export flags.
            CheckControlsVisibility();

            // The progress model is reset on each new thumbnail, and the status strings it reports
            // are translated before display.
            _progressStatusModel = new ProgressStatusModel();
            _progressStatusModel.ExportStatusChanged += OnExportStatusChanged;

            _model = new DisplayModel(isSecondView);
            _model.ThumbnailLoaded += OnThumbnailLoaded;
            _model.ProcessedImageLoaded += OnProcessedImageLoaded;
            _model.ShowErrorMessage += OnShowErrorMessage;
            _model.ExportModeChanged += OnExportModeChanged;
            // ExportDialogModeChanged and StartOverRequested are assigned with = rather than +=,
            // so each replaces any handler already set on the model.
            _model.ExportDialogModeChanged = OnExportDialogVisibilityChanged;
            _model.StartOverRequested = OnStartOverRequested;
            _model.ImageRenderedForNewDpi += OnImageRenderedForNewDpi;
            _model.StyleContainerOpen += OnStyleContainerOpen;
            _model.StyleContainerClose += OnStyleContainerClose;
            _model.CleanView += CleanView;
            // Called only after the handlers above are attached, so any thumbnail, processed-image
            // or error event it raises while checking is already handled.
            _model.CheckInitialImage();

            // Both a finished image add and an explicit change refresh IsApplyToAllVisibile; the
            // add event carries no flag, so StateHelper.CanAplyToAll is asked again.
            _model.ImageAddFinished += (image) => OnCanAplyToAllChanged(StateHelper.CanAplyToAll());
            _model.CanAplyToAllChanged += OnCanAplyToAllChanged;

            ProcessAmount = _model.GetProcessAmount();
            // Sets the initial visibility, since neither event may have fired yet.
            OnCanAplyToAllChanged(StateHelper.CanAplyToAll());

            // When there is no main window yet, the null-conditional yields null and the font
            // stays unset.
            AppFontFamily = System.Windows.Application.Current.MainWindow?.FontFamily;
        }

        private void OnCanAplyToAllChanged(bool isApplyToAllVisibile)
        {
            IsApplyToAllVisibile = isApplyToAllVisibile;
        }

        private void OnStyleContainerOpen()
        {
            // While the style container is open, the slider button is hidden along with the export
            // entry of the current mode: the plugin export button in plugin mode, the regular
            // export button otherwise.
            if (!PluginManager.Instance.IsPluginMode)
            {
                IsExportButtonVisible = false;
            }
            else
            {
                IsPluginExportVisible = false;
            }
            IsSliderButtonVisible = false;
        }

        private void OnStyleContainerClose()
        {
            if (!PluginManager.Instance.IsPluginMode)
            {
                IsExportButtonVisible = true;
            }
            else
            {
                // On close, the plugin export button returns only outside license-free mode; these
                // flags are set directly, not through CheckControlsVisibility.
                IsPluginExportVisible = ApplicationState.Instance.CurrentMode != ApplicationModesEnum.LicenseFree;
            }
            IsSliderButtonVisible = true;
        }

        private void OnImageRenderedForNewDpi(BitmapSource bitmapSource)
        {
            PreparedImage = bitmapSource;
        }

        private void OnExportTo(SelectionChangedEventArgs arg)
        {
            // The first newly selected item decides the target; a null item or a type not listed
            // falls to the default branch and throws ArgumentException.
            var item = arg.AddedItems[0] as ButtonItem;
            switch (item?.ButtonType)
            {
                case ExportButtonsEnum.Disk:
                    ExportCommandExecute();
                    break;
                case ExportButtonsEnum.Facebook:
                    ExportToFacebookCommandExecute();
                    break;
                case ExportButtonsEnum.Twitter:
                    ExportToTwitterCommandExecute();
                    break;
                default:
                    throw new ArgumentException("Not implemented type of command");
            }
        }

        private void OnPluginExportCommand()
        {
            // Runs the model's plugin export on a thread-pool task, so the command returns at once
            // and the export does not run on the UI thread.
            System.Threading.Tasks.Task.Run(() => _model.ShowPluginExport());
        }

        private IList<ButtonItem> GetExportButtons()
        {
            // Only the disk target is offered here, and OnExportTo maps it to the export dialog.
            return new List<ButtonItem>
            {
                new ButtonItem(@"pack://application:,,,/Seldaza.UI;component/Resources/disk@32.png",
                    @"pack://application:,,,/Seldaza.UI;component/Resources/disk_white@32.png",
                    TranslatorExtension.Translate("disk").ToUpper(), ExportButtonsEnum.Disk)
            };
        }

        private void UpdateProcessAmount()
        {
            // Reads the amount after the model has switched images, then notifies ImageLoaded
            // listeners.
            ProcessAmount = _model.GetProcessAmount();
            ImageLoaded?.Invoke();
        }

        private void OnThumbnailLoaded(BitmapSource thumbnail)
        {
            // A new thumbnail starts a fresh load: progress is reset, only the prepared thumbnail
            // is shown, and the comparer stays hidden until processing finishes.
            _progressStatusModel.ResetStatus();

            PreparedImage = thumbnail;
            ProcessedImage = null;
            OriginalImage = null;

            IsComparerAnimationEnabled = true;
            IsComparerVisible = false;
            IsBackgroundCollapsed = false;

            UpdateProcessAmount();
        }

        private void CleanView()
        {
            PreparedImage = null;
            ProcessedImage = null;
            OriginalImage = null;

            // Unlike a thumbnail load, clearing also turns comparer animation off and neither
            // refreshes ProcessAmount nor raises ImageLoaded.
            IsComparerAnimationEnabled = false;
            IsComparerVisible = false;
            IsBackgroundCollapsed = false;
        }

        private void OnProcessedImageLoaded(BitmapSource original, BitmapSource processed, BitmapSource prepared)
        {
            OriginalImage = original;
            PreparedImage = prepared;
            ProcessedImage = processed;

            IsComparerAnimationEnabled = true;
            // If the comparer was hidden before, showing it also re-enables the model's controls
            // through RaiseControlsEnabled.
            IsComparerVisible = true;
            IsBackgroundCollapsed = true;

            UpdateProcessAmount();
        }

        private void OnShowErrorMessage(string message)
        {
            // Every error shows the same fixed translated texts.
            string mainMessage = TranslatorExtension.Translate("Something went wrong");
            string additionalMessage = TranslatorExtension.Translate("No stress. Let’s try again.");

            _messageBoxWorker.ShowMessage(additionalMessage, mainMessage);
        }

        private void OnExportDialogVisibilityChanged(bool isVisible)
        {
            IsExportDialogMode = isVisible;
            CheckControlsVisibility();
        }

        private void OnExportModeChanged(bool isExporting)
        {
            IsExporting = isExporting;
            CheckControlsVisibility();
        }

        /// <summary>
        /// Starting over leaves the dialog and the export state together, then recomputes button
        /// visibility once.
        /// </summary>
        private void OnStartOverRequested()
        {
            IsExportDialogMode = false;
            IsExporting = false;
            CheckControlsVisibility();
        }

        private void OnExportStatusChanged(string status)
        {
            ExportProcessText = TranslatorExtension.Translate(status);
        }

        private void CheckControlsVisibility()
        {
            // Example: in non-plugin single mode with no dialog and no export running, both slider
            // and export buttons show; opening the export dialog hides both.
            IsSliderButtonVisible = !IsExportDialogMode && !IsExporting;
            // The second clause keeps the export button visible in non-plugin multi-image mode
            // whenever more than one image is loaded, even while a dialog or export is active.
            IsExportButtonVisible = (!IsExportDialogMode && !IsExporting && IsSingleImageMode) ||
                                    (!_plugin.IsPluginMode && !IsSingleImageMode && ImageContainer.AllImages.InstanceGet.GetImagesCount() > 1);
            // Together with the expression above, this hides the regular export button in every
            // plugin-mode case: single mode is forced off here, and in multi mode both clauses are
            // already false.
            if (_plugin.IsPluginMode)
            {
                if ((!IsSingleImageMode && ImageContainer.AllImages.InstanceGet.GetImagesCount() > 1) 
                     || IsSingleImageMode)
                {
                    IsExportButtonVisible = false;
                }
            }
            // Plugin export is the plugin-mode counterpart, shown only in single mode and outside
            // the dialog and export.
            IsPluginExportVisible = !IsExportDialogMode && !IsExporting && IsSingleImageMode && _plugin.IsPluginMode;
        }
        
        private void OnButtonStateChangedCommand(bool? isButtonMode)
        {
            // A null state is ignored, and so is any state before a processed image exists, so the
            // background stays expanded while only a thumbnail is shown.
            if (!isButtonMode.HasValue || ProcessedImage == null)
            {
                return;
            }

            IsBackgroundCollapsed = isButtonMode.Value;
        }

        private void ExportCommandExecute()
        {
            _model.ShowExportDialogEvent();
        }

        private void ExportToFacebookCommandExecute()
        {
            // A paid result falls back to the regular export dialog, a user cancel does nothing,
            // and any other result opens the Facebook view.
            var type = Exporter.Instance.CheckExportType(ExportTypeEnum.Facebook);
            if(type == ExportTypeEnum.CanceledByUser)
            {
                return;
            }

            if(type == ExportTypeEnum.Paid)
            {
                ExportCommandExecute();
                return;
            }

            _model.ShowFacebookView();
        }

        private void ExportToTwitterCommandExecute()
        {
            // Same decision as the Facebook path, with the Twitter view as the last case.
            var type = Exporter.Instance.CheckExportType(ExportTypeEnum.Twitter);
            if (type == ExportTypeEnum.CanceledByUser)
            {
                return;
            }

            if (type == ExportTypeEnum.Paid)
            {
                ExportCommandExecute();
                return;
            }

            _model.ShowTwitterView();
        }

        private void OnValueChangedCommand()
        {
            var amount = _model.GetProcessAmount();
            // The write is skipped when the bound value equals the model's, as it does right after
            // UpdateProcessAmount copied it from the model, so a refresh is not sent back as a
            // change.
            if (ProcessAmount == amount)
            {
                return;
            }

            _model.SetProcessAmount(ProcessAmount);
        }

        private void RaiseControlsEnabled(bool isEnabled)
        {
            _model.SetControlsEnabled(isEnabled);
        }
    }
}
