#pragma warning disable 1591

namespace Seldaza.ExportSetting {
    
    
    /// <summary>
    /// ExportSettingDialog
    /// </summary>
    public static class ExportSettingDialog {
        
        private static readonly Prism.Events.IEventAggregator _eventAggregator;

        private static Seldaza.ExportSetting.Views.ExportSettingView _dialogView;
        
        static ExportSettingDialog() {
            _eventAggregator = Common.Infrastructure.Events.EventContainer.EventInstance.EventAggregator;
        }

        public static Common.Infrastructure.Enums.ImageSelectionEnum ImagesSelectionMode { get; set; }
        
        /// <summary>
        /// This relies on ShowDialog having run first. Otherwise _dialogView is null and Close
        /// throws.
        /// </summary>
        public static void CloseDialog() {
            ((Prism.Events.PubSubEvent)(ExportSettingDialog._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ExportEvents.HideExportSettingEvent>())).Publish();
            ExportSettingDialog._dialogView.Close();
        }
        
        /// <summary>
        /// Opens the dialog modally under the main window and blocks until it closes. The mode is
        /// stored before the view is built because ContinueExport reads it later. Each call
        /// replaces the stored view, so only the latest window can be closed through CloseDialog.
        /// </summary>
        public static void ShowDialog(Common.Infrastructure.Enums.ImageSelectionEnum imageSelectionEnum) {
            ExportSettingDialog.ImagesSelectionMode = imageSelectionEnum;
            ExportSettingDialog._dialogView = new Seldaza.ExportSetting.Views.ExportSettingView();
            ((Prism.Events.PubSubEvent)(ExportSettingDialog._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.NavigationEvents.ShowMainContent>())).Publish();
            // Owner must be set before ShowDialog, because WPF does not allow it to change the
            // owner of a window that is already shown modally.
            ExportSettingDialog._dialogView.Owner = System.Windows.Application.Current.MainWindow;
            ExportSettingDialog._dialogView.ShowDialog();
        }
    }
}


namespace Seldaza.ExportSetting.Views {
    using Seldaza.ExportSetting.ViewModels;
    using Seldaza.UI.Controls;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    
    
    /// <summary>
    /// ExportSettingView
    /// </summary>
    public partial class ExportSettingView : Seldaza.UI.Controls.CustomWindow {
        
        /// <summary>
        /// ExportSettingView
        /// </summary>
        public ExportSettingView() {
            // The XAML is loaded before the view model is set, so bindings are resolved against
            // the new DataContext once it is assigned.
            this.InitializeComponent();
            this.LoadDataContext();
        }
        
        private void LoadDataContext() {
            base.DataContext = new ExportSettingViewModel();
        }        

        private void OnAdvanced(object sender, RoutedEventArgs e) {
            // The window grows to 765×544 for the advanced settings. The false argument is passed
            // through to ResizeWithAnimation.
            base.ResizeWithAnimation(new Size(765, 544), false);
        }

        /// <summary>
        /// The simple view is hidden only after the fade-out finishes, so it stays visible during
        /// the animation. After that the base handling runs.
        /// </summary>
        protected override void OnFadeOutAnimationCompleted(object sender, EventArgs e) {
            simpleSettingView.Visibility = Visibility.Hidden;
            base.OnFadeOutAnimationCompleted(sender, e);
        }

        private void OnCancel(object sender, RoutedEventArgs e) {
            base.Close();
        }

        /// <summary>
        /// The simple view's Advanced and Cancel buttons lead to this window's handlers.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            simpleSettingView.AdvansedClick += OnAdvanced;
            simpleSettingView.CancelClick += OnCancel;
        }

        /// <summary>
        /// The window has no system title bar, so it is dragged by its title area.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton == MouseButton.Left) {
                base.DragMove();
            }
        }

        /// <summary>
        /// Both preset lists show SelectedPreset; choosing in either of them selects that preset.
        /// </summary>
        private void OnPresetSelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems.Count > 0) {
                ((ExportSettingViewModel)base.DataContext).SelectedPreset = (PresetItemViewModel)e.AddedItems[0];
            }
        }
    }
    
    /// <summary>
    /// SimpleSettingView
    /// </summary>
    public partial class SimpleSettingView : System.Windows.Controls.UserControl {
        
        public event RoutedEventHandler AdvansedClick;

        public event RoutedEventHandler CancelClick;
        
        /// <summary>
        /// SimpleSettingView
        /// </summary>
        public SimpleSettingView() {
            this.InitializeComponent();
        }
        
        private void OnCancel(object sender, RoutedEventArgs e) {
            // Only re-raises the click to whatever listens on CancelClick. With no subscriber
            // nothing happens.
            CancelClick?.Invoke(sender, e);
        }        

        private void OnAdvanced(object sender, RoutedEventArgs e) {
            AdvansedClick?.Invoke(sender, e);
        }
    }
}


namespace Seldaza.ExportSetting.Models {
    using Common.ImageExport;
    using Common.ImageExport.DataModels;
    using Common.Infrastructure.Enums;
    using Common.Infrastructure.Events;
    using Common.Infrastructure.Tools;
    using Common.Licensing.Models;
    using Seldaza.ExportSetting.Converters;
    using Seldaza.ExportSetting.ViewModels;
    using Prism.Events;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Threading.Tasks;
    
    
    /// <summary>
    /// ExportSettingModel
    /// </summary>
    internal class ExportSettingModel {
        
        private readonly IEventAggregator _eventAggregator;
        
        private readonly Exporter _exporter;
        
        private bool _isExporting;
        
        /// <summary>
        /// ExportSettingModel
        /// </summary>
        internal ExportSettingModel() {
            this._eventAggregator = EventContainer.EventInstance.EventAggregator;
            this._exporter = Exporter.Instance;
            // Handlers run on the UI thread. Passing false keeps only a weak reference to this
            // model, so the subscription ends when the model is collected.
            _eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ApplicationEvents.ApplicationModeChanged>().Subscribe(new Action<ApplicationModesEnum>(this.RiseApplicationModeChanged), ThreadOption.UIThread, false);
        }
        
        public Action<ApplicationModesEnum> ApplicationModeChanged;
        
        private void RiseApplicationModeChanged(ApplicationModesEnum applicationMode) {
            // The delegate is copied to a local so that a handler removed between the null check
            // and the call cannot cause a null call.
            Action<ApplicationModesEnum> applicationModeChanged = this.ApplicationModeChanged;
            if ((applicationModeChanged != null)) {
                applicationModeChanged(applicationMode);
            }
        }
        
        /// <summary>
        /// This is a no-op once an export has started. Otherwise it hides the export settings and
        /// then the main content, in that order.
        /// </summary>
        internal void CloseDialog() {
            if (_isExporting) {
                return;
            }
            ((Prism.Events.PubSubEvent)(this._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ExportEvents.HideExportSettingEvent>())).Publish();
            ((Prism.Events.PubSubEvent)(this._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.NavigationEvents.HideMainContent>())).Publish();
        }
        
        internal void ContinueExport(PresetItemViewModel currentPreset) {
            // This is set before the export starts so that CloseDialog on this model returns
            // without publishing anything from this point on. Nothing shown ever sets it back to
            // false.
            _isExporting = true;
            // The preset is converted on the calling thread, so the background task works on its
            // own copy and not on the live view model.
            var preset = PresetDataConverter.ConvertToDto(currentPreset);
            // The export runs on a thread-pool task and is not awaited, so the dialog closes
            // straight away while the export keeps going. Any exception from Export stays on that
            // task and never reaches this method. The selection mode and the free-version flag are
            // read here, at the moment the task starts.
            Task.Run(async () => await _exporter.Export(ExportSettingDialog.ImagesSelectionMode, LicensingModel.Instance.IsFreeVersion(), preset));
            ((Prism.Events.PubSubEvent)(this._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ExportEvents.HideExportSettingEvent>())).Publish();
            // The static CloseDialog publishes HideExportSettingEvent again before closing the
            // window. Subscribers therefore receive that event twice on the export path.
            ExportSettingDialog.CloseDialog();
        }
    }
}


namespace Seldaza.ExportSetting.Models {
    using Common.ImageExport.DataModels;
    using Common.Infrastructure.Tools;
    using Seldaza.ExportSetting.Converters;
    using Seldaza.ExportSetting.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    
    /// <summary>
    /// UserPresetModel
    /// </summary>
    public class UserPresetModel {
        
        private const string _userDataFileName = "prsts.dat";
        
        private const string _lastSettingsFileName = "rsntprst.dat";
        
        private readonly string _settingsDirectory;
        
        private readonly string _presetDataFilePath;
        
        private readonly string _lastSettingsFilePath;
        
        /// <summary>
        /// UserPresetModel
        /// </summary>
        public UserPresetModel() {
            // Settings live in the per-user roaming AppData folder, under a subfolder named by
            // AppTools.GetName().
            string appData = global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.ApplicationData);
            this._settingsDirectory = global::System.IO.Path.Combine(appData, AppTools.GetName());
            Directory.CreateDirectory(this._settingsDirectory);
            // Both paths are fixed when the object is built, so every instance reads and writes
            // the same two files.
            this._presetDataFilePath = this.GetSettingsFilePath(UserPresetModel._userDataFileName);
            this._lastSettingsFilePath = this.GetSettingsFilePath(UserPresetModel._lastSettingsFileName);
        }
        
        public List<PresetItemViewModel> GetUserPresetCollection() {
            // Whatever GetData returns goes straight to the converter, including null when there
            // are no saved presets.
            return PresetDataConverter.ConvertFromDto(this.GetData<List<ExportParameters>>(this._presetDataFilePath));
        }
        
        public bool SaveUserPreset(List<PresetItemViewModel> userPreset) {
            List<ExportParameters> presetDto = PresetDataConverter.ConvertToDto(userPreset);
            return this.SaveData<List<ExportParameters>>(presetDto, this._presetDataFilePath);
        }
        
        public PresetItemViewModel GetLastPresetSettings() {
            return PresetDataConverter.ConvertFromDto(this.GetData<ExportParameters>(this._lastSettingsFilePath));
        }
        
        public bool SaveLastPresetSettings(PresetItemViewModel userPreset) {
            ExportParameters preset = PresetDataConverter.ConvertToDto(userPreset);
            return this.SaveData<ExportParameters>(preset, this._lastSettingsFilePath);
        }
        
        /// <summary>
        /// Returns default(T) when the file is missing or when reading, decrypting or parsing
        /// fails. A corrupt file therefore looks the same as no file: null for the preset list and
        /// for the last settings.
        /// </summary>
        private T GetData<T>(string path) {
            T result;
            result = default(T);
            if ((File.Exists(path) == false)) {
                return result;
            }
            try {
                result = WebTool.GetObjectFromJson<T>(EncodingTool.Decrypt(File.ReadAllText(path)));
            }
            catch {
            }
            return result;
        }
        
        /// <summary>
        /// Returns false when any step fails. File.Delete does not throw when the file is already
        /// missing.
        /// </summary>
        private bool SaveData<T>(T data, string path) {
            try {
                // The new content is encrypted before the old file is removed, so a failed
                // encryption keeps the previous data; a failed write loses it and returns false.
                string jsonSetting = EncodingTool.Encrypt(WebTool.GetJsonFromObject(data));
                File.Delete(path);
                File.WriteAllText(path, jsonSetting);
                return true;
            }
            catch {
                return false;
            }
        }
        
        private string GetSettingsFilePath(string settingsFileName) {
            string path = global::System.IO.Path.Combine(this._settingsDirectory, settingsFileName);
            return path;
        }
    }
}


namespace Seldaza.ExportSetting.Factories {
    using Common.ImageExport.Enums;
    using static Common.ImageExport.Enums.NamingEnums;
    using Common.Localization;
    using Seldaza.ExportSetting.ViewModels;
    using System;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// DefaultPresetFactory
    /// </summary>
    public class DefaultPresetFactory {
        
        /// <summary>
        /// A new list and new items are built on each call, so callers may change them without
        /// affecting later calls. Only the second name goes through Translate. Both presets export
        /// JPEG in sRGB and scale the longest edge without enlarging. For example, a 4000×3000
        /// photo becomes 1200×900 with the first preset and 500×375 with the second, while an
        /// 800×600 photo stays 800×600 under the first preset but becomes 500×375 under the second.
        /// </summary>
        public List<PresetItemViewModel> GetDefaultPresetCollection() {
            List<PresetItemViewModel> defaultPresetCollection = new List<PresetItemViewModel>() {
                    new PresetItemViewModel("WEB JPEG") {
                            BaseNaming=BaseNamingEnum.BASE,
                            Naming=NamingEnum.NONE,
                            Format=FormatEnum.JPEG,
                            Quality=87,
                            ColorProfile=ProfileEnum.sRGB,
                            Resize=ResizeEnum.LONG_EDGE,
                            Edge=1200,
                            IsNotEnlarge=true},
                    new PresetItemViewModel("FOR EMAIL".Translate()) {
                            BaseNaming=BaseNamingEnum.BASE,
                            Naming=NamingEnum.NONE,
                            Format=FormatEnum.JPEG,
                            Quality=70,
                            ColorProfile=ProfileEnum.sRGB,
                            Resize=ResizeEnum.LONG_EDGE,
                            Edge=500,
                            IsNotEnlarge=true,
                    }};
            return defaultPresetCollection;
        }
    }
}


namespace Seldaza.ExportSetting.ViewModels {
    using Common.ImageExport.Enums;
    using static Common.ImageExport.Enums.NamingEnums;
    using Common.MVVM;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <summary>
    /// CollectionsViewModel
    /// </summary>
    public class CollectionsViewModel : ObservableItem {
        
        private List<BaseNamingEnum> _baseNamingCollection;
        
        private List<NamingEnum> _namingCollection;
        
        private List<FormatEnum> _formatCollection;
        
        private List<ProfileEnum> _colorProfilesCollection;
        
        private List<ResizeEnum> _resizeCollection;
        
        private List<TimestampEnum> _timestampCollection;
        
        private List<DepthEnum> _depthCollection;
        
        private List<CompressionEnum> _compressionCollection;
        
        /// <summary>
        /// CollectionsViewModel
        /// </summary>
        public CollectionsViewModel() {
            this.Init();
        }
        
        public List<BaseNamingEnum> BaseNamingCollection {
            get {
                return this._baseNamingCollection;
            }
            set {
                // This is reference equality. Assigning the same list instance raises no change
                // notification, even if its contents were altered.
                if ((this._baseNamingCollection == value)) {
                    return;
                }
                this._baseNamingCollection = value;
                this.RaisePropertyChanged(() => this.BaseNamingCollection);
            }
        }
        
        public List<NamingEnum> NamingCollection {
            get {
                return this._namingCollection;
            }
            set {
                if ((this._namingCollection == value)) {
                    return;
                }
                this._namingCollection = value;
                this.RaisePropertyChanged(() => this.NamingCollection);
            }
        }
        
        public List<FormatEnum> FormatCollection {
            get {
                return this._formatCollection;
            }
            set {
                if ((this._formatCollection == value)) {
                    return;
                }
                this._formatCollection = value;
                this.RaisePropertyChanged(() => this.FormatCollection);
            }
        }
        
        public List<ProfileEnum> ColorProfileCollection {
            get {
                return this._colorProfilesCollection;
            }
            set {
                if ((this._colorProfilesCollection == value)) {
                    return;
                }
                this._colorProfilesCollection = value;
                this.RaisePropertyChanged(() => this.ColorProfileCollection);
            }
        }
        
        public List<ResizeEnum> ResizeCollection {
            get {
                return this._resizeCollection;
            }
            set {
                if ((this._resizeCollection == value)) {
                    return;
                }
                this._resizeCollection = value;
                this.RaisePropertyChanged(() => this.ResizeCollection);
            }
        }
        
        public List<TimestampEnum> TimestampCollection {
            get {
                return this._timestampCollection;
            }
            set {
                if ((this._timestampCollection == value)) {
                    return;
                }
                this._timestampCollection = value;
                this.RaisePropertyChanged(() => this.TimestampCollection);
            }
        }
        
        public List<DepthEnum> DepthCollection {
            get {
                return this._depthCollection;
            }
            set {
                if ((this._depthCollection == value)) {
                    return;
                }
                this._depthCollection = value;
                this.RaisePropertyChanged(() => this.DepthCollection);
            }
        }
        
        public List<CompressionEnum> CompressionCollection {
            get {
                return this._compressionCollection;
            }
            set {
                if ((this._compressionCollection == value)) {
                    return;
                }
                this._compressionCollection = value;
                this.RaisePropertyChanged(() => this.CompressionCollection);
            }
        }
        
        /// <summary>
        /// Enum.GetValues returns members sorted by their underlying value, so the lists follow
        /// that order. A member added to any of these enums appears in its list automatically.
        /// </summary>
        private void Init() {
            IEnumerable<BaseNamingEnum> baseNamingCollection = Enum.GetValues(typeof(BaseNamingEnum)).Cast<BaseNamingEnum>();
            IEnumerable<NamingEnum> nameCollection = Enum.GetValues(typeof(NamingEnum)).Cast<NamingEnum>();
            IEnumerable<FormatEnum> formatCollection = Enum.GetValues(typeof(FormatEnum)).Cast<FormatEnum>();
            IEnumerable<ProfileEnum> colorProfileCollection = Enum.GetValues(typeof(ProfileEnum)).Cast<ProfileEnum>();
            IEnumerable<ResizeEnum> resizeCollection = Enum.GetValues(typeof(ResizeEnum)).Cast<ResizeEnum>();
            IEnumerable<TimestampEnum> timestampCollection = Enum.GetValues(typeof(TimestampEnum)).Cast<TimestampEnum>();
            IEnumerable<DepthEnum> depthCollection = Enum.GetValues(typeof(DepthEnum)).Cast<DepthEnum>();
            IEnumerable<CompressionEnum> compressionCollection = Enum.GetValues(typeof(CompressionEnum)).Cast<CompressionEnum>();
            this.BaseNamingCollection = new List<BaseNamingEnum>(baseNamingCollection);
            this.NamingCollection = new List<NamingEnum>(nameCollection);
            this.FormatCollection = new List<FormatEnum>(formatCollection);
            this.ColorProfileCollection = new List<ProfileEnum>(colorProfileCollection);
            this.ResizeCollection = new List<ResizeEnum>(resizeCollection);
            this.TimestampCollection = new List<TimestampEnum>(timestampCollection);
            this.DepthCollection = new List<DepthEnum>(depthCollection);
            this.CompressionCollection = new List<CompressionEnum>(compressionCollection);
        }
    }
}
