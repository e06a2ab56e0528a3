/*
 * Connects the export settings dialog to the application's event aggregator and to the shared
 * exporter. On construction it listens for application mode changes and passes each one to
 * whatever handler is set in ApplicationModeChanged. ContinueExport converts the chosen preset,
 * starts the export in the background and closes the dialog. CloseDialog hides the dialog and the
 * main content, but only while this model has not started an export.
 */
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
    
    
    internal class ExportSettingModel {
        
        private readonly IEventAggregator _eventAggregator;
        
        private readonly Exporter _exporter;
        
        private bool _isExporting;
        
        internal ExportSettingModel() {
            this._eventAggregator = EventContainer.EventInstance.EventAggregator;
            this._exporter = Exporter.Instance;
            // The handler runs on the UI thread. Passing false means Prism keeps only a weak
            // reference to it, so the subscription lasts only while something else still
            // references this model.
            _eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ApplicationEvents.ApplicationModeChanged>().Subscribe(this.RiseApplicationModeChanged, ThreadOption.UIThread, false);
        }
        
        public Action<ApplicationModesEnum> ApplicationModeChanged;
        
        private void RiseApplicationModeChanged(ApplicationModesEnum applicationMode) {
            this.ApplicationModeChanged?.Invoke(applicationMode);
        }
        
        internal void CloseDialog() {
            if (_isExporting) {
                return;
            }
            this._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ExportEvents.HideExportSettingEvent>().Publish();
            this._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.NavigationEvents.HideMainContent>().Publish();
        }
        
        internal void ContinueExport(PresetItemViewModel currentPreset) {
            // Nothing in this class clears the flag, so every later CloseDialog call on this model
            // returns at once.
            _isExporting = true;
            var preset = PresetDataConverter.ConvertToDto(currentPreset);
            // Task.Run returns without waiting, so the dialog is hidden and closed while the
            // export still runs on a pool thread.
            Task.Run(async () => await _exporter.Export(ExportSettingDialog.ImagesSelectionMode, LicensingModel.Instance.IsFreeVersion(), preset));
            this._eventAggregator.GetEvent<Common.Infrastructure.Events.CommonEvents.ExportEvents.HideExportSettingEvent>().Publish();
            ExportSettingDialog.CloseDialog();
        }
    }
}
