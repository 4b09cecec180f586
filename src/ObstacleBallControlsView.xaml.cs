/*
 * Loads its markup and inherits ObstacleBallView's mouse-highlight handlers for menu labels.
 */
namespace Obstacleball
{
    public partial class ObstacleBallControlsView : ObstacleBallView
    {
        public ObstacleBallControlsView()
        {
            InitializeComponent();
        }
    }
}
