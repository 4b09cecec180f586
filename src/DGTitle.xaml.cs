using System.Windows;
using System.Windows.Controls;

namespace Obstacleball
{
    public partial class DGTitle : UserControl
    {
        public DGTitle()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(DGTitle_Loaded);
        }

        /// <summary>
        /// The title plays once it is shown; Page brings the menu when it completes.
        /// </summary>
        void DGTitle_Loaded(object sender, RoutedEventArgs e)
        {
            titleStoryboard.Begin();
        }
    }
}
