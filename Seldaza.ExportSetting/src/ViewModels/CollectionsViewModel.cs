/*
 * Holds the choice lists for the export settings: each enum's values as a list a view can bind to.
 * The constructor fills all eight lists once through Init. Each property setter raises
 * PropertyChanged only when a different list object is assigned.
 */
namespace Seldaza.ExportSetting.ViewModels {
    using Common.ImageExport.Enums;
    using static Common.ImageExport.Enums.NamingEnums;
    using Common.MVVM;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    /// <summary>
    /// ObservableItem supplies RaisePropertyChanged. The lists are plain List objects, so a bound
    /// view sees a change only when a whole list is replaced, not when items are added to or
    /// removed from the current list.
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
        
        public CollectionsViewModel() {
            // Init runs before any view can subscribe, so the notifications it raises through the
            // setters reach no one.
            this.Init();
        }
        
        public List<BaseNamingEnum> BaseNamingCollection {
            get {
                return this._baseNamingCollection;
            }
            set {
                // List has no == overload, so this is a reference check. Assigning a new list with
                // the same items still raises PropertyChanged, and changing the items inside the
                // current list raises nothing.
                if (this._baseNamingCollection == value) {
                    return;
                }
                this._baseNamingCollection = value;
                // The property is passed as an expression rather than as a string, so the name
                // stays tied to the property in code.
                this.RaisePropertyChanged(() => this.BaseNamingCollection);
            }
        }
        
        public List<NamingEnum> NamingCollection {
            get {
                return this._namingCollection;
            }
            set {
                if (this._namingCollection == value) {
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
                if (this._formatCollection == value) {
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
                if (this._colorProfilesCollection == value) {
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
                if (this._resizeCollection == value) {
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
                if (this._timestampCollection == value) {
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
                if (this._depthCollection == value) {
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
                if (this._compressionCollection == value) {
                    return;
                }
                this._compressionCollection = value;
                this.RaisePropertyChanged(() => this.CompressionCollection);
            }
        }
        
        private void Init() {
            // GetValues returns an untyped Array sorted by each constant's underlying value, and
            // Cast types it. Wrapping the result in a new List gives each property its own object,
            // which differs from the null field, so every first assignment passes the check.
            this.BaseNamingCollection = new List<BaseNamingEnum>(Enum.GetValues(typeof(BaseNamingEnum)).Cast<BaseNamingEnum>());
            this.NamingCollection = new List<NamingEnum>(Enum.GetValues(typeof(NamingEnum)).Cast<NamingEnum>());
            this.FormatCollection = new List<FormatEnum>(Enum.GetValues(typeof(FormatEnum)).Cast<FormatEnum>());
            this.ColorProfileCollection = new List<ProfileEnum>(Enum.GetValues(typeof(ProfileEnum)).Cast<ProfileEnum>());
            this.ResizeCollection = new List<ResizeEnum>(Enum.GetValues(typeof(ResizeEnum)).Cast<ResizeEnum>());
            this.TimestampCollection = new List<TimestampEnum>(Enum.GetValues(typeof(TimestampEnum)).Cast<TimestampEnum>());
            this.DepthCollection = new List<DepthEnum>(Enum.GetValues(typeof(DepthEnum)).Cast<DepthEnum>());
            this.CompressionCollection = new List<CompressionEnum>(Enum.GetValues(typeof(CompressionEnum)).Cast<CompressionEnum>());
        }
    }
}
