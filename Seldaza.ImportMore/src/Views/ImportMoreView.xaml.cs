/*
 * Builds the control from its XAML, then gives each instance its own new ImportMoreViewModel as
 * DataContext for its bindings.
 */
using System.Windows.Controls;
 using Seldaza.ImportMore.ViewModels;

 namespace Seldaza.ImportMore.Views
 {
     public partial class ImportMoreView : UserControl
     {
         public ImportMoreView()
         {
             InitializeComponent();
             LoadDataContext();
         }

         private void LoadDataContext()
         {
             ImportMoreViewModel viewModel = new ImportMoreViewModel();
             DataContext = viewModel;
         }
     }
 }
