/*
 * Loads the statistics screen's markup; its base class supplies the label highlighting.
 */
namespace Obstacleball
{
    public partial class ObstacleBallStatisticsView : ObstacleBallView
    {
        public ObstacleBallStatisticsView()
        {
            InitializeComponent();
        }
    }
}
