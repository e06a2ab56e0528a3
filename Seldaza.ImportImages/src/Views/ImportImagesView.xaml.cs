/*
 * Code-behind that builds the view and gives it a new ImportImagesViewModel as DataContext, so its
 * bindings resolve against that model.
 */
using Seldaza.ImportImages.ViewModels;

namespace Seldaza.ImportImages.Views
{
    public partial class ImportImagesView
    {
        public ImportImagesView()
        {
            InitializeComponent();
            LoadDataContext();
        }

        private void LoadDataContext()
        {
            DataContext = new ImportImagesViewModel();
        }
    }
}
