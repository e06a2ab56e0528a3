using Seldaza.UI.Controls.Enums;

namespace Seldaza.UI.Controls.DataModels
{
    public class ButtonItem
    {
        /// <summary>
        /// The images are pack URIs; the hover image shows while the pointer is over the button.
        /// </summary>
        public ButtonItem(string imagePath, string hoverImagePath, string text, ExportButtonsEnum buttonType)
        {
            ImagePath = imagePath;
            HoverImagePath = hoverImagePath;
            Text = text;
            ButtonType = buttonType;
        }

        public string ImagePath { get; }

        public string HoverImagePath { get; }

        public string Text { get; }

        public ExportButtonsEnum ButtonType { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
