using System.Linq;
using System.Windows.Forms;
using Common.Infrastructure;

namespace Common.ImageLogic.Helpers
{
    public static class FileDialogHelper
    {
        /// <summary>
        /// A dialog that picks one or more of the image files the program opens.
        /// </summary>
        public static OpenFileDialog CreateOpenFileDialog()
        {
            string patterns = string.Join(";", ImageFileTypes.SupportedExtensions.Select(x => "*" + x));
            return new OpenFileDialog
            {
                Multiselect = true,
                Filter = $"Images ({patterns})|{patterns}"
            };
        }
    }
}
