/*
 * Drives the export settings dialog. It loads the stored user presets, the built-in defaults and
 * the last used settings, then keeps an editable CurrentPreset in step with whichever listed
 * preset matches it. Picking a preset copies it into CurrentPreset. Editing CurrentPreset raises
 * DataChanged, which reselects a listed preset with identical content or clears the selection.
 * Save, accept and remove change the user list and write it through UserPresetModel. The two
 * continue commands validate the preset, store it as the last settings and pass a preset to
 * ExportSettingModel for export. The file name comes from the selected image and is filled in only
 * when the dialog opens in Edit mode.
 */
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;
using static Common.ImageExport.Enums.NamingEnums;
using Common.ImageExport.Helpers;
using ImageContainer = Common.ImageLogic.ImageLogics.ImageContainer;
using Common.Infrastructure.Enums;
using Common.Infrastructure.ImageLogics;
using Common.Infrastructure.Interfaces;
using Common.Localization;
using Common.MVVM;
using Seldaza.ExportSetting.Factories;
using Seldaza.ExportSetting.Models;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Seldaza.ExportSetting.ViewModels
{
    public class ExportSettingViewModel : ObservableItem
    {
        /// <summary>
        /// These collaborators are created in the constructor and are readonly, so the
        /// null-conditional calls on them below never see null.
        /// </summary>
        private readonly UserPresetModel _userPresetModel;
        private readonly ExportSettingModel _exportSettingModel;
        private readonly DefaultPresetFactory _defaultPresetFactory;

        /// <summary>
        /// _currentPreset is the working copy the editor binds to, and _selectedPreset is the list
        /// entry shown as selected. Selecting an entry copies it into the working preset, so edits
        /// never reach list entries directly.
        /// </summary>
        private PresetItemViewModel _currentPreset;
        private PresetItemViewModel _selectedPreset;
        private List<PresetItemViewModel> _defaultPresetCollection;
        private ObservableCollection<PresetItemViewModel> _userPresetCollection;

        private string _path;
        private bool _isSdvancedSettingsVisiblity;
        private string _fileName;
        private bool _isFileNameVisible;

        private DelegateCommand _onBrowse;
        private DelegateCommand _onClose;
        private DelegateCommand _onSave;
        private DelegateCommand _onContinue;
        private DelegateCommand _onSimpleContinue;


        private DelegateCommand<object> _onRemove;
        private DelegateCommand<object> _onAcceptPreset;

        public ExportSettingViewModel()
        {
            _userPresetModel = new UserPresetModel();
            _exportSettingModel = new ExportSettingModel();
            _defaultPresetFactory = new DefaultPresetFactory();

            Init();
        }

        /// <summary>
        /// Each command is created on first access and then reused. Only SaveCommand has a
        /// CanExecute check.
        /// </summary>
        public DelegateCommand BrowseCommand => _onBrowse ?? (_onBrowse = new DelegateCommand(OnBrowse));
        public DelegateCommand CloseCommand => _onClose ?? (_onClose = new DelegateCommand(OnClose));
        public DelegateCommand SaveCommand => _onSave ?? (_onSave = new DelegateCommand(OnSave, CanSave));
        public DelegateCommand ContinueCommand => _onContinue ?? (_onContinue = new DelegateCommand(OnContinue));
        public DelegateCommand SimpleContinueCommand => _onSimpleContinue ?? (_onSimpleContinue = new DelegateCommand(OnSimpleContinue));
        public DelegateCommand<object> RemoveCommand => _onRemove ?? (_onRemove = new DelegateCommand<object>(OnRemove));
        public DelegateCommand<object> AcceptPresetCommand => _onAcceptPreset ?? (_onAcceptPreset = new DelegateCommand<object>(OnAcceptPreset));

        public PresetItemViewModel SelectedPreset
        {
            get { return _selectedPreset; }
            set
            {
                // This is a reference comparison: PresetItemViewModel overrides Equals but not ==,
                // so assigning a different object with equal content still goes on to
                // OnSelectedPresetChanged.
                if (value == _selectedPreset)
                {
                    return;
                }

                _selectedPreset = value;
                // OnSelectedPresetChanged runs before the notification, so CurrentPreset is
                // already updated when listeners see the new selection.
                OnSelectedPresetChanged();
                RaisePropertyChanged(() => SelectedPreset);
            }
        }

        public PresetItemViewModel CurrentPreset
        {
            get { return _currentPreset; }
            set
            {
                if (value == _currentPreset)
                {
                    return;
                }

                _currentPreset = value;
                // The subscription sends each property change of the working preset to
                // OnDataChanged, which re-derives SelectedPreset from its content.
                CurrentPreset.DataChanged += OnDataChanged;
                RaisePropertyChanged(() => CurrentPreset);
            }
        }


        /// <summary>
        /// Created once in Init.
        /// </summary>
        public CollectionsViewModel CollectionsViewModel { get; set; }


        public List<PresetItemViewModel> DefaultPresetCollection
        {
            get { return _defaultPresetCollection; }
            set
            {
                if (value == _defaultPresetCollection)
                {
                    return;
                }

                _defaultPresetCollection = value;
                RaisePropertyChanged(() => DefaultPresetCollection);
            }
        }

        public ObservableCollection<PresetItemViewModel> UserPresetCollection
        {
            get { return _userPresetCollection; }
            set
            {
                if (value == _userPresetCollection)
                {
                    return;
                }

                _userPresetCollection = value;
                RaisePropertyChanged(() => UserPresetCollection);
            }
        }

        public string Path
        {
            get { return _path; }
            set
            {
                if (value == _path)
                {
                    return;
                }

                _path = value;
                RaisePropertyChanged(() => Path);
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (_fileName == value)
                {
                    return;
                }

                _fileName = value;
                RaisePropertyChanged(nameof(FileName));
            }
        }

        public bool IsFileNameVisible
        {
            get { return _isFileNameVisible; }
            set
            {
                if (_isFileNameVisible == value)
                {
                    return;
                }

                _isFileNameVisible = value;
                RaisePropertyChanged(nameof(IsFileNameVisible));
            }
        }

        public bool IsAdvancedSettingsVisiblity
        {
            get
            {
                // Advanced settings are visible in every application version except Home.
                return ApplicationState.Instance.CurrentVersion != ApplicationVersion.Home;
            }
            set
            {
                if (_isSdvancedSettingsVisiblity == value)
                {
                    return;
                }

                _isSdvancedSettingsVisiblity = value;
                RaisePropertyChanged(nameof(IsAdvancedSettingsVisiblity));
            }
        }

        /// <summary>
        /// Order matters here. InitPresets must set CurrentPreset before Path is read from it, and
        /// IsFileNameVisible must be set before SetFileName, which does nothing while it is false.
        /// </summary>
        private void Init()
        {
            _exportSettingModel.ApplicationModeChanged += OnApplicationModeChanged;

            CollectionsViewModel = new CollectionsViewModel();

            InitPresets();

            Path = CurrentPreset.Path;

            // Only Edit mode fills in a file name at start-up. Later mode changes arrive through
            // OnApplicationModeChanged.
            IsFileNameVisible = ApplicationState.Instance.CurrentMode == ApplicationModesEnum.Edit;
            SetFileName();
        }

        private void SetFileName()
        {
            if (!IsFileNameVisible)
            {
                return;
            }

            // The stem comes from the original URI string of the image selected in the shared
            // image container. For example, "photos/beach.jpg" gives "beach".
            IFullImage selectedImage = ImageContainer.AllImages.InstanceGet.GetSelectedFullImage();

            try
            {
                FileName = System.IO.Path.GetFileNameWithoutExtension(selectedImage.OriginalUri.OriginalString);
            }
            catch (ArgumentException)
            {
                // GetFileNameWithoutExtension throws ArgumentException for a string with
                // characters that are invalid in a path. The name then becomes empty, which
                // OnSimpleContinue treats as having no custom name.
                FileName = string.Empty;
            }            
        }

        /// <summary>
        /// Only the visibility changes here; FileName is not refreshed. In View mode it stays null
        /// if it was never set. Any other mode leaves visibility as it was.
        /// </summary>
        private void OnApplicationModeChanged(ApplicationModesEnum applicationMode)
        {
            switch (applicationMode)
            {
                case ApplicationModesEnum.Edit:
                    IsFileNameVisible = true;
                    break;
                case ApplicationModesEnum.View:
                    IsFileNameVisible = false;
                    break;
            }
        }

        /// <summary>
        /// A null or empty result from storage or the factory gives an empty collection, so later
        /// code uses both lists without null checks. The default list is copied, so changes here do
        /// not reach the factory's list. The last used settings become the working preset.
        /// </summary>
        private void InitPresets()
        {
            var userPresetCollection = _userPresetModel?.GetUserPresetCollection(); 

            UserPresetCollection = userPresetCollection != null && userPresetCollection.Count > 0 
                                 ? new ObservableCollection<PresetItemViewModel>(userPresetCollection) 
                                 : new ObservableCollection<PresetItemViewModel>();

            List<PresetItemViewModel> list = _defaultPresetFactory?.GetDefaultPresetCollection();

            DefaultPresetCollection = list != null && list.Count > 0 
                                    ? new List<PresetItemViewModel>(list) 
                                    : new List<PresetItemViewModel>();

            CurrentPreset = _userPresetModel?.GetLastPresetSettings();
        }

        /// <summary>
        /// Clearing the selection first means that an edit matching no entry leaves nothing
        /// selected. Equals compares every setting, including PresetName and IsCreated, so the
        /// working copy only matches an entry with the same name. Defaults are searched before user
        /// presets. Because the matched entry equals CurrentPreset, OnSelectedPresetChanged does
        /// not replace the preset being edited.
        /// </summary>
        private void OnDataChanged(PresetItemViewModel preset)
        {
            SelectedPreset = null;

            var selected = DefaultPresetCollection.FirstOrDefault(x => x.Equals(preset));

            if (selected != null)
            {
                SelectedPreset = selected;
                return;
            }

            if (UserPresetCollection.Count == 0)
            {
                return;
            }

            selected = UserPresetCollection.FirstOrDefault(x => x.Equals(preset));

            if (selected != null)
            {
                SelectedPreset = selected;
                return;
            }
        }

        private void OnBrowse()
        {
            using (FolderBrowserDialog fdBasic = new FolderBrowserDialog())
            {
                // The dialog opens at the current folder only if that folder still exists. Path
                // changes only when the user confirms with OK.
                if (!string.IsNullOrEmpty(Path) && Directory.Exists(Path))
                {
                    fdBasic.SelectedPath = Path;
                }

                if (fdBasic.ShowDialog() == DialogResult.OK)
                {
                    Path = fdBasic.SelectedPath;
                }
            }
        }

        private void OnClose()
        {
            _exportSettingModel.CloseDialog();
        }

        private void OnSave()
        {
            // The copy equals CurrentPreset at the moment of assignment, so selecting it does not
            // replace the working preset. Renaming it and flagging it IsCreated then makes the
            // list entry differ from the working copy.
            SelectedPreset = _currentPreset.Clone();
            SelectedPreset.PresetName = "My Preset".Translate();
            SelectedPreset.IsCreated = true;

            // The new entry is not written to storage here. RefreshUserData runs only when a
            // preset is accepted or removed.
            UserPresetCollection.Add(SelectedPreset);
            // Save now stays disabled until this unaccepted entry is accepted or removed.
            SaveCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Only one unaccepted, newly created preset may exist at a time. CanExecute is re-queried
        /// after adding, accepting or removing a preset.
        /// </summary>
        private bool CanSave()
        {
            return UserPresetCollection == null ||
                   UserPresetCollection.Count == 0 ||
                   UserPresetCollection.FirstOrDefault(x => x.IsCreated) == null;
        }

        private void OnSimpleContinue()
        {
            // An oversized resize stops the export silently.
            if (!CurrentPreset.IsValid())
            {
                return;
            }

            CurrentPreset.Path = Path;

            // The working preset is stored as the last settings before the copy below is altered,
            // so the simplified settings are never written back as the last settings.
            _userPresetModel?.SaveLastPresetSettings(CurrentPreset);

            // The export uses a copy with overwrite off, sRGB, no resize and the image's own name
            // as the base name.
            var temp = CurrentPreset.Clone();
            temp.CanOverwrite = false;
            temp.ColorProfile = ProfileEnum.sRGB;
            temp.Resize = ResizeEnum.ORIGINAL;
            temp.CustomName = FileName;

            // Both branches force BASE; only the Naming mode (NONE or CUSTOM_TEXT) depends on
            // whether a file name exists.
            if (string.IsNullOrEmpty(FileName))
            {
                temp.Naming = NamingEnum.NONE;
                temp.BaseNaming = BaseNamingEnum.BASE;
            }
            else
            {
                temp.Naming = NamingEnum.CUSTOM_TEXT;
                temp.BaseNaming = BaseNamingEnum.BASE;
            }

            _exportSettingModel.ContinueExport(temp);
        }

        private void OnContinue()
        {
            // Unlike OnSimpleContinue, this exports the working preset itself, so the changes
            // below also go into the saved last settings.
            if (!CurrentPreset.IsValid())
            {
                return;
            }

            // Custom text entered by the user survives only in CUSTOM_TEXT mode. In every other
            // mode CustomName is replaced by FileName, which may be null in View mode. These
            // writes raise DataChanged, so the list selection is re-derived before export.
            if (CurrentPreset.Naming != NamingEnum.CUSTOM_TEXT)
            {
                CurrentPreset.CustomName = FileName;
            }

            CurrentPreset.Path = Path;

            _userPresetModel?.SaveLastPresetSettings(CurrentPreset);

            _exportSettingModel.ContinueExport(CurrentPreset);
        }

        private void OnRemove(object parameter)
        {
            // Non-preset parameters, including null, are ignored.
            if (!(parameter is PresetItemViewModel preset))
            {
                return;
            }

            // The remaining list is written to storage, and Save is re-queried in case the removed
            // entry was the unaccepted one.
            UserPresetCollection.Remove(preset);
            RefreshUserData();
            SaveCommand.RaiseCanExecuteChanged();
            // Selection falls to the first user preset, or to the first default if no user presets
            // remain. A non-null choice that differs from the working copy is then copied into
            // CurrentPreset. If the default list is also empty, the selection becomes null and
            // CurrentPreset stays as it is.
            SelectedPreset = UserPresetCollection.Count > 0
                          ? UserPresetCollection.FirstOrDefault()
                          : DefaultPresetCollection.FirstOrDefault();
        }

        private void OnAcceptPreset(object parameter)
        {
            if (!(parameter is PresetItemViewModel preset))
            {
                return;
            }

            // Clearing IsCreated lets CanSave allow another new preset. The whole list is then
            // written to storage.
            preset.IsCreated = false;

            RefreshUserData();
            SaveCommand.RaiseCanExecuteChanged();
        }

        private void RefreshUserData()
        {
            // This writes a snapshot of the whole user list, including any entry not yet accepted.
            _userPresetModel.SaveUserPreset(UserPresetCollection.ToList());
        }

        private void OnSelectedPresetChanged()
        {
            // A null selection and an entry equal to the working copy are skipped, so a
            // reselection from OnDataChanged keeps the preset being edited. Otherwise the working
            // preset becomes a new copy, and later edits leave the list entry unchanged.
            if (SelectedPreset == null || SelectedPreset.Equals(CurrentPreset))
            {
                return;
            }

            CurrentPreset = SelectedPreset.Clone();
        }
    }
}
