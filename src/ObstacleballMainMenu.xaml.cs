/*
 * Shows the main menu and keeps its install prompt in step with the application's install state.
 * The prompt is hidden when the app is installed or installing, and shown when it is not installed
 * or the install failed. The constructor sets the starting state and subscribes to
 * InstallStateChanged for later changes. The hover handlers brighten a menu item under the pointer
 * and dim it again when the pointer leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Obstacleball
{
    public partial class ObstacleBallMainMenu : UserControl
    {
        public ObstacleBallMainMenu()
        {
            InitializeComponent();
            // Subscribing before the check below means later changes of install state keep
            // updating the label after construction.
            Application.Current.InstallStateChanged+=new EventHandler(Current_InstallStateChanged);
            if (Application.Current.InstallState == InstallState.Installed)
            {
                InstallLabel.Visibility = Visibility.Collapsed;
            }
        }

        void Current_InstallStateChanged(object sender, EventArgs e)
        {
            switch (Application.Current.InstallState)
            { 
                case InstallState.Installed:
                    InstallLabel.Visibility = Visibility.Collapsed;
                    break;
                case InstallState.NotInstalled:
                    InstallLabel.Visibility = Visibility.Visible;
                    break;
                case InstallState.Installing:
                    InstallLabel.Visibility = Visibility.Collapsed;
                    break;
                case InstallState.InstallFailed:
                    InstallLabel.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// Expects to be wired only to TextBlock items, since the as-cast yields null for any other
        /// sender.
        /// </summary>
        private void ItemMenuMouseEnter(object sender, MouseEventArgs e)
        {
            (sender as TextBlock).SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.White));
        }

        private void ItemMenuMouseLeave(object sender, MouseEventArgs e)
        {
            (sender as TextBlock).SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(Colors.DarkGray));
        }

        /// <summary>
        /// Any exception thrown by Install is shown in a message box, with its text after a new
        /// line, instead of reaching the application's unhandled-exception handler.
        /// </summary>
        private void InstallClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Application.Current.Install();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Ошибка установки." + Environment.NewLine + exc.Message);
            }
        }
    }
}
