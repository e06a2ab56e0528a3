/*
 * Holds one export preset as a bindable object: folder, naming, format, quality, colour profile,
 * bit depth, compression and resize. Every notifying property change also invokes DataChanged with
 * the preset itself, which is how an owner learns that it was edited. Equals compares every
 * setting that Clone copies, so a clone is equal but independent. Quality is clamped into 20–100
 * on write, and IsValid checks only the resize size limit.
 */
using Common.ImageExport.Enums;
using static Common.ImageExport.Enums.NamingEnums;
using Common.MVVM;
using System;
using System.Linq.Expressions;

namespace Seldaza.ExportSetting.ViewModels
{
    public class PresetItemViewModel : ObservableItem
    {
        /// <summary>
        /// _maxEdge is the upper bound IsSizeValid applies to every resize dimension. _minQuality
        /// and _maxQuality bound Quality.
        /// </summary>
        private const int _maxEdge = 15000;
        private const int _minQuality = 20;
        private const int _maxQuality = 100;

        private bool _isCreated;
        private bool _isNotEnlarge;
        private bool _canOverwrite;
        private long _quality;
        private string _customName;
        private string _presetName;

        private string _counter;

        private BaseNamingEnum _baseNaming;
        private NamingEnum _naming;
        private ProfileEnum _colorProfile;
        private FormatEnum _format;
        private ResizeEnum _resize;
        private TimestampEnum _timestamp;
        private DepthEnum _depth;
        private CompressionEnum _compression;

        /// <summary>
        /// DataChanged is invoked after every notification that goes through RaisePropertyChanged,
        /// including those raised while the constructor sets defaults, when nothing can be
        /// subscribed yet.
        /// </summary>
        public Action<PresetItemViewModel> DataChanged;

        /// <summary>
        /// These public auto-properties back DimensionLong, DimensionShort and Edge. Writing them
        /// directly skips change notification and DataChanged.
        /// </summary>
        public int _dimensionLong { get; set; }
        public int _dimensionShort { get; set; }
        public int _edge { get; set; }

        public PresetItemViewModel()
        {
            Path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            CustomName = "Example";
            Edge = 1000;
            DimensionShort = 600;
            DimensionLong = 900;
            Counter = "0";

            BaseNaming = BaseNamingEnum.PREFIX;
            ColorProfile = ProfileEnum.sRGB;
            Format = FormatEnum.JPEG;
            // This value passes through GetValidQuality like any other write.
            Quality = 80;
            Resize = ResizeEnum.ORIGINAL;
            Depth = DepthEnum._8_Bits;
            Compression = CompressionEnum.NONE;

            // MaxEdge only exposes the limit. IsSizeValid reads the constant, so changing MaxEdge
            // does not change validation.
            MaxEdge = _maxEdge;
        }

        public PresetItemViewModel(string presetName) : this()
        {
            PresetName = presetName;
        }

        /// <summary>
        /// Path raises no notification and no DataChanged, so a change to it alone does not
        /// reselect presets, although Equals still compares it.
        /// </summary>
        public string Path { get; set; }
        public bool IsCreated
        {
            get { return _isCreated; }
            set
            {
                if (value == _isCreated)
                {
                    return;
                }

                _isCreated = value;
                RaisePropertyChanged(() => IsCreated);
            }
        }

        public bool IsNotEnlarge
        {
            get { return _isNotEnlarge; }
            set
            {
                if (value == _isNotEnlarge)
                {
                    return;
                }

                _isNotEnlarge = value;
                RaisePropertyChanged(() => IsNotEnlarge);
            }
        }

        public bool CanOverwrite
        {
            get { return _canOverwrite; }
            set
            {
                if (value == _canOverwrite)
                {
                    return;
                }

                _canOverwrite = value;
                RaisePropertyChanged(() => CanOverwrite);
            }
        }

        public long Quality
        {
            get { return _quality; }
            set
            {
                if (value == _quality)
                {
                    return;
                }

                // The equality check above compares the raw value against the clamped one. Writing
                // 150 twice stores 100 both times and raises a notification both times.
                _quality = GetValidQuality(value);
                RaisePropertyChanged(() => Quality);
            }
        }

        public string CustomName
        {
            get { return _customName; }
            set
            {
                if (value == _customName)
                {
                    return;
                }

                _customName = value;
                RaisePropertyChanged(() => CustomName);
            }
        }

        public string PresetName
        {
            get { return _presetName; }
            set
            {
                if (value == _presetName)
                {
                    return;
                }

                _presetName = value;
                RaisePropertyChanged(() => PresetName);
            }
        }

        public string Counter
        {
            get
            {
                return _counter;
            }
            set
            {
                if (value == _counter)
                {
                    return;
                }

                _counter = value;

                RaisePropertyChanged(() => Counter);
            }
        }

        public BaseNamingEnum BaseNaming
        {
            get { return _baseNaming; }
            set
            {
                if (value == _baseNaming)
                {
                    return;
                }

                _baseNaming = value;
                RaisePropertyChanged(() => BaseNaming);
            }
        }

        public NamingEnum Naming
        {
            get { return _naming; }
            set
            {
                if (value == _naming)
                {
                    return;
                }

                _naming = value;
                RaisePropertyChanged(() => Naming);
            }
        }

        public ProfileEnum ColorProfile
        {
            get { return _colorProfile; }
            set
            {
                if (value == _colorProfile)
                {
                    return;
                }

                _colorProfile = value;
                RaisePropertyChanged(() => ColorProfile);
            }
        }

        public FormatEnum Format
        {
            get { return _format; }
            set
            {
                if (value == _format)
                {
                    return;
                }

                _format = value;
                RaisePropertyChanged(() => Format);
            }
        }

        public ResizeEnum Resize
        {
            get { return _resize; }
            set
            {
                if (value == _resize)
                {
                    return;
                }

                _resize = value;
                RaisePropertyChanged(() => Resize);
            }
        }

        public TimestampEnum Timestamp
        {
            get { return _timestamp; }
            set
            {
                if (value == _timestamp)
                {
                    return;
                }

                _timestamp = value;
                RaisePropertyChanged(() => Timestamp);
            }
        }

        public CompressionEnum Compression
        {
            get { return _compression; }
            set
            {
                if (value == _compression)
                {
                    return;
                }

                _compression = value;
                RaisePropertyChanged(() => Compression);
            }
        }

        public DepthEnum Depth
        {
            get 
            { 
                return _depth; 
            }
            set
            {
                if (value == _depth)
                {
                    return;
                }

                _depth = value;
                RaisePropertyChanged(() => Depth);
            }
        }

        public int DimensionLong
        {
            get => _dimensionLong;
            set
            {
                if (value == _dimensionLong) return;

                _dimensionLong = value;
                RaisePropertyChanged(() => DimensionLong);
            }
        }

        public int DimensionShort
        {
            get => _dimensionShort;
            set
            {
                if (value == _dimensionShort) return;

                _dimensionShort = value;
                RaisePropertyChanged(() => DimensionShort);
            }
        }

        public int Edge
        {
            get => _edge;
            set
            {
                if (value == _edge) return;

                _edge = value;
                RaisePropertyChanged(() => Edge);
            }
        }

        public int MaxEdge { get; set; }

        public bool IsValid()
        {
            return IsSizeValid();
        }

        /// <summary>
        /// DataChanged handlers are not copied, so edits to a clone notify no one until an owner
        /// subscribes. MaxEdge gets its value again from the constructor.
        /// </summary>
        public PresetItemViewModel Clone()
        {
            return new PresetItemViewModel()
            {
                BaseNaming = this.BaseNaming,
                CanOverwrite = this.CanOverwrite,
                ColorProfile = this.ColorProfile,
                Format = this.Format,
                CustomName = this.CustomName,
                IsNotEnlarge = this.IsNotEnlarge,
                Naming = this.Naming,
                Path = this.Path,
                PresetName = this.PresetName,
                Quality = this.Quality,
                Resize = this.Resize,
                IsCreated = this.IsCreated,
                Edge = this.Edge,
                DimensionLong = this.DimensionLong,
                DimensionShort = this.DimensionShort,
                Timestamp = this.Timestamp,
                Counter = this.Counter,
                Depth = this.Depth,
                Compression = this.Compression
            };
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            var value = obj as PresetItemViewModel;
            // Nineteen settings are compared, the same set Clone copies; MaxEdge and DataChanged
            // are ignored. Strings are compared by value, so a null Counter differs from "0".
            return value != null && (BaseNaming == value.BaseNaming
                                && CanOverwrite == value.CanOverwrite
                                && ColorProfile == value.ColorProfile
                                && Format == value.Format
                                && CustomName == value.CustomName
                                && IsNotEnlarge == value.IsNotEnlarge
                                && Naming == value.Naming
                                && Path == value.Path
                                && PresetName == value.PresetName
                                && Quality == value.Quality
                                && Resize == value.Resize
                                && IsCreated == value.IsCreated
                                && Edge == value.Edge
                                && DimensionLong == value.DimensionLong
                                && DimensionShort == value.DimensionShort
                                && Timestamp == value.Timestamp
                                && Counter == value.Counter
                                && Depth == value.Depth
                                && Compression == value.Compression);
        }

        /// <summary>
        /// Every notifying setter in this class goes through this override, so setting three
        /// properties raises DataChanged three times.
        /// </summary>
        protected override void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            base.RaisePropertyChanged(propertyExpression);
            DataChanged?.Invoke(this);
        }

        /// <summary>
        /// ORIGINAL and any unlisted mode are always valid, and only the upper limit is checked.
        /// For example, Edge 16000 fails under LONG_EDGE but passes under ORIGINAL.
        /// </summary>
        private bool IsSizeValid()
        {
            switch (Resize)
            {
                case ResizeEnum.ORIGINAL:
                    return true;
                case ResizeEnum.LONG_EDGE:
                case ResizeEnum.SHORT_EDGE:
                    return Edge <= _maxEdge;
                case ResizeEnum.DIMENSIONS:
                    return DimensionLong <= _maxEdge && DimensionShort <= _maxEdge;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Clamps into the inclusive range 20–100: 10 becomes 20, 150 becomes 100, and 55 stays 55.
        /// </summary>
        private long GetValidQuality(long value)
        {
            if (value < _minQuality)
            {
                return _minQuality;
            }

            if (value > _maxQuality)
            {
                return _maxQuality;
            }

            return value;
        }
    }
}
