/*
 * Works out the pixel size of an exported image from its original size and the resize mode in
 * ExportParameters. Size is a struct, so the method edits its own copy and returns it. Scaled
 * sides are truncated to whole pixels. With IsNotEnlarge, each mode resizes only when the source
 * is already big enough, so the image can only shrink. For trial exports, the result is then
 * capped so neither side exceeds 1200 pixels, keeping its proportions.
 */
using Common.ImageExport.DataModels;
using Common.ImageExport.Enums;
using System.Drawing;

namespace Common.ImageExport.Helpers
{
    public static class ResizeHelper
    {
        /// <summary>
        /// Largest side allowed for trial exports, used by GetLimitedSize.
        /// </summary>
        private static readonly int _edgeTrialLimit = 1200;

        public static Size GetSize(Size originalSize, ExportParameters parameters, bool isTrial)
        {
            double currentAspectRatio = (double)originalSize.Width / originalSize.Height;

            switch (parameters.Resize)
            {
                case ResizeEnum.DIMENSIONS:
                    // The larger and smaller target sides are picked whichever field holds them,
                    // so the order of DimensionLong and DimensionShort does not matter.
                    int firstDimension = parameters.DimensionLong > parameters.DimensionShort ? parameters.DimensionLong : parameters.DimensionShort;
                    int secondDimension = parameters.DimensionShort < parameters.DimensionLong ? parameters.DimensionShort : parameters.DimensionLong;

                    // currentRatio uses integer division. For a 1500x400 target it is 3, so a
                    // 3000x1000 source (aspect 3.0) becomes exactly 1500x400. A 3000x2000 source
                    // (aspect 1.5) does not match, so it becomes 1500x1000, with the short side
                    // following the source proportions.
                    int currentRatio = secondDimension != 0 ? firstDimension / secondDimension : 0;

                    if (originalSize.Width > originalSize.Height)
                    {
                        // With IsNotEnlarge, a landscape source is resized only if both of its
                        // sides already reach the target box.
                        if (!parameters.IsNotEnlarge || (originalSize.Width >= firstDimension && originalSize.Height >= secondDimension))
                        {
                            originalSize.Width = firstDimension;
                            originalSize.Height = currentAspectRatio == currentRatio ? secondDimension : (int)(firstDimension / currentAspectRatio);
                        }
                    }
                    else if (originalSize.Width < originalSize.Height)
                    {
                        if (!parameters.IsNotEnlarge || (originalSize.Height >= firstDimension && originalSize.Width >= secondDimension))
                        {
                            // For portrait sources the ratio is taken as height over width, so the
                            // same matching works with the axes swapped.
                            currentAspectRatio = (double)originalSize.Height / originalSize.Width;
                            originalSize.Height = firstDimension;
                            originalSize.Width = currentAspectRatio == currentRatio ? secondDimension : (int)(firstDimension / currentAspectRatio);
                        }
                    }
                    else if (!parameters.IsNotEnlarge || (originalSize.Width >= firstDimension && originalSize.Height >= secondDimension))
                    {
                        // A square source becomes firstDimension on both sides.
                        originalSize.Width = firstDimension;
                        originalSize.Height = firstDimension;
                    }
                    break;
                case ResizeEnum.LONG_EDGE:
                    // With IsNotEnlarge, the long side must reach Edge, so 3000x800 with Edge 1000
                    // gives 1000x266 and 800x600 stays as it is.
                    if (!parameters.IsNotEnlarge || (originalSize.Height >= parameters.Edge || originalSize.Width >= parameters.Edge))
                    {
                        if (originalSize.Width > originalSize.Height)
                        {
                            originalSize.Width = parameters.Edge;
                            originalSize.Height = (int)(originalSize.Width / currentAspectRatio);
                        }
                        else if (originalSize.Height > originalSize.Width)
                        {
                            originalSize.Height = parameters.Edge;
                            originalSize.Width = (int)(originalSize.Height * currentAspectRatio);
                        }
                        else
                        {
                            originalSize.Height = parameters.Edge;
                            originalSize.Width = parameters.Edge;
                        }
                    }
                    break;
                case ResizeEnum.SHORT_EDGE:
                    // With IsNotEnlarge, both sides must reach Edge. A 3000x2000 source with Edge
                    // 1000 becomes 1500x1000, while 800x600 stays as it is.
                    if (!parameters.IsNotEnlarge || (originalSize.Height >= parameters.Edge && originalSize.Width >= parameters.Edge))
                    {
                        if (originalSize.Width < originalSize.Height)
                        {
                            originalSize.Width = parameters.Edge;
                            originalSize.Height = (int)(originalSize.Width / currentAspectRatio);
                        }
                        else if (originalSize.Width > originalSize.Height)
                        {
                            originalSize.Height = parameters.Edge;
                            originalSize.Width = (int)(currentAspectRatio * originalSize.Height);
                        }
                        else
                        {
                            originalSize.Height = parameters.Edge;
                            originalSize.Width = parameters.Edge;
                        }
                    }
                    break;
            }

            // The trial cap is applied after resizing, so it also limits ORIGINAL exports.
            if (isTrial)
            {
                originalSize = GetLimitedSize(originalSize);
            }

            return originalSize;
        }

        /// <summary>
        /// Scales the larger side down to 1200 and the other side in proportion; equal sides take
        /// the width branch. For example, 3000x2000 gives a ratio of 2.5 and becomes 1200x800, and
        /// 1000x1500 becomes 800x1200.
        /// </summary>
        private static Size GetLimitedSize(Size size)
        {
            double width = size.Width;
            double height = size.Height;

            if (width <= _edgeTrialLimit && height <= _edgeTrialLimit)
            {
                return size;
            }

            if (width >= height)
            {
                double currentRatio = width / _edgeTrialLimit;
                width = _edgeTrialLimit;
                height = height / currentRatio;
            }
            else
            {
                double currentRatio = height / _edgeTrialLimit;
                height = _edgeTrialLimit;
                width = width / currentRatio;
            }

            return new Size((int)width, (int)height);
        }
    }
}
