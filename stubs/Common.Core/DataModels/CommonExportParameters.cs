// Stand-in for the imaging engine's export parameters (Common.Core.DataModels).
using Common.Core.Enums;

namespace Common.Core.DataModels
{
    public class CommonExportParameters
    {
        public ExportFileTypeEnum Ext { get; set; }

        public ColorProfileEnum Profile { get; set; }

        /// <summary>
        /// Dots per inch written into the file.
        /// </summary>
        public int Resolution { get; set; }

        /// <summary>
        /// JPEG quality, 1 to 100.
        /// </summary>
        public long Quality { get; set; }

        /// <summary>
        /// Bits per channel for TIFF, 8 or 16.
        /// </summary>
        public int ColorDepth { get; set; }

        public ExportCompressionTypeEnum Compression { get; set; }
    }
}
