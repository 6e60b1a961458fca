using System.Windows.Controls;

namespace Updater.Views
{
    /// <summary>
    ///     Interaction logic for UpdaterWindow.xaml
    /// </summary>
    public partial class UpdaterWindow : UserControl
    {

        /// <summary>
        /// Content of the update dialog window built by Check.
        /// </summary>
        public UpdaterWindow()
        {
            InitializeComponent();
            
        }
        
    }
}
