/*
 * Code-behind that only loads markup; hover coloring comes from ObstacleBallView.
 */
namespace Obstacleball
{
    public partial class ObstacleBallDescView : ObstacleBallView
    {
        public ObstacleBallDescView()
        {
            InitializeComponent();
        }
    }
}
