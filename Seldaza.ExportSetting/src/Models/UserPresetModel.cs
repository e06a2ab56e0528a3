/*
 * Stores the user's preset list and the last used preset as encrypted JSON in two files. The files
 * sit in a folder under the application data path, named by AppTools.GetName(). Each public call
 * converts between view models and ExportParameters through PresetDataConverter, then reads or
 * replaces a whole file through GetData or SaveData. Reading never throws: a missing or unreadable
 * file gives default(T), which is then handed to the converter.
 */
namespace Seldaza.ExportSetting.Models {
    using Common.ImageExport.DataModels;
    using Common.Infrastructure.Tools;
    using Seldaza.ExportSetting.Converters;
    using Seldaza.ExportSetting.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.IO;
    
    
    public class UserPresetModel {
        
        private const string _userDataFileName = "prsts.dat";
        
        private const string _lastSettingsFileName = "rsntprst.dat";
        
        private readonly string _settingsDirectory;
        
        private readonly string _presetDataFilePath;
        
        private readonly string _lastSettingsFilePath;
        
        public UserPresetModel() {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            this._settingsDirectory = Path.Combine(appData, AppTools.GetName());
            // CreateDirectory does nothing when the folder already exists, so the constructor can
            // run each time. It throws if the folder cannot be made.
            Directory.CreateDirectory(this._settingsDirectory);
            this._presetDataFilePath = this.GetSettingsFilePath(UserPresetModel._userDataFileName);
            this._lastSettingsFilePath = this.GetSettingsFilePath(UserPresetModel._lastSettingsFileName);
        }
        
        public List<PresetItemViewModel> GetUserPresetCollection() {
            return PresetDataConverter.ConvertFromDto(this.GetData<List<ExportParameters>>(this._presetDataFilePath));
        }
        
        public bool SaveUserPreset(List<PresetItemViewModel> userPreset) {
            List<ExportParameters> presetDto = PresetDataConverter.ConvertToDto(userPreset);
            // Saving replaces the whole stored list with the given one; nothing is merged with
            // what the file held before.
            return this.SaveData<List<ExportParameters>>(presetDto, this._presetDataFilePath);
        }
        
        public PresetItemViewModel GetLastPresetSettings() {
            return PresetDataConverter.ConvertFromDto(this.GetData<ExportParameters>(this._lastSettingsFilePath));
        }
        
        public bool SaveLastPresetSettings(PresetItemViewModel userPreset) {
            ExportParameters preset = PresetDataConverter.ConvertToDto(userPreset);
            return this.SaveData<ExportParameters>(preset, this._lastSettingsFilePath);
        }
        
        private T GetData<T>(string path) {
            T result = default(T);
            // A missing file, as on the first run, returns default(T) without trying to read
            // anything.
            if (!File.Exists(path)) {
                return result;
            }
            try {
                // Any failure to read, decrypt or parse is swallowed and default(T) is returned,
                // so a corrupt file looks the same as no file.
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
                // The exception is discarded; callers learn only that the save did not complete.
                return false;
            }
        }
        
        private string GetSettingsFilePath(string settingsFileName) {
            return Path.Combine(this._settingsDirectory, settingsFileName);
        }
    }
}
