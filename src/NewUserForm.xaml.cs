/*
 * A user control whose code-behind only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace Obstacleball
{
    public partial class NewUserForm : UserControl
    {
        public NewUserForm()
        {
            InitializeComponent();
        }
    }
}
