using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Obstacleball
{
    /// <summary>
    /// A screen over the main menu; its goMainMenuLabel lights up under the mouse as the menu's items do.
    /// </summary>
    public class ObstacleBallView : UserControl
    {
        protected void ItemMenuMouseEnter(object sender, MouseEventArgs e)
        {
            (sender as TextBlock).SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.White));
        }

        protected void ItemMenuMouseLeave(object sender, MouseEventArgs e)
        {
            (sender as TextBlock).SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.DarkGray));
        }
    }
}
