using Common.ImageExport.Enums;
using System;
using System.Drawing;
using static Common.ImageExport.Enums.NamingEnums;

namespace Common.ImageExport.DataModels
{
    /// <summary>
    /// Auto-property backing fields are what binary serialization records, so renaming or retyping
    /// properties changes the serialized form.
    /// </summary>
    [Serializable]
    public class ExportParameters
    {
        /// <summary>
        /// Prevent an image from being enlarged during resizing
        /// </summary>
        public bool IsNotEnlarge { get; set; }

        /// <summary>
        /// True if user choose be acknowledged before overwrite else false
        /// </summary>
        public bool CanOverwrite { get; set; }

        /// <summary>
        /// Passed on only when the format is JPEG.
        /// </summary>
        public long Quality { get; set; }

        /// <summary>
        /// Slected folder path to save auto generated folder
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Custom value for selected Naming type
        /// </summary>
        public string CustomName { get; set; }

        /// <summary>
        /// Name of the selected Preset
        /// </summary>
        public string PresetName { get; set; }

        /// <summary>
        /// Start counter value for COUNTER naming type
        /// </summary>
        public string Counter { get; set; }

        /// <summary>
        /// The position where naming will be inserted
        /// </summary>
        public BaseNamingEnum BaseNaming { get; set; }
        
        /// <summary>
        /// Naming type
        /// </summary>
        public NamingEnum Naming { get; set; }
        
        /// <summary>
        /// Color profile for image
        /// </summary>
        public ProfileEnum ColorProfile { get; set; }
        
        /// <summary>
        /// Extension of exported image
        /// </summary>
        public FormatEnum Format { get; set; }
        
        /// <summary>
        /// Resize type
        /// </summary>
        public ResizeEnum Resize { get; set; }

        /// <summary>
        /// Pattern for timestamp to generate name for image
        /// </summary>
        public TimestampEnum Timestamp { get; set; }

        /// <summary>
        /// Compression type for exported image
        /// </summary>
        public CompressionEnum Compression { get; set; }

        /// <summary>
        /// Depth of exported image
        /// </summary>
        public DepthEnum Depth { get; set; }

        /// <summary>
        /// Current size of image after Enlarge, Downsize, Dimensions
        /// </summary>
        public Size ResultSize { get; set; }

        /// <summary>
        /// Long edge of the rectangle
        /// </summary>
        public int DimensionLong { get; set; }

        /// <summary>
        /// Short edge of the rectangle
        /// </summary>
        public int DimensionShort { get; set; }

        /// <summary>
        /// Width or Height value for ResizeEnum.<<<width>>>_EDGE
        /// </summary>
        public int Edge { get; set; }

        /// <summary>
        /// With Naming NONE, GetName returns the original name. Edge and both dimensions default to
        /// 0, and Counter and CustomName to null.
        /// </summary>
        public ExportParameters()
        {
            this.Quality = 100;
            this.Format = FormatEnum.JPEG;
            this.ColorProfile = ProfileEnum.sRGB;
            this.Resize = ResizeEnum.ORIGINAL;
            this.CanOverwrite = false;
            this.BaseNaming = BaseNamingEnum.BASE;
            this.Naming = NamingEnum.NONE;
        }
    }
}
