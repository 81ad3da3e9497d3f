/*
 * Code-behind for a pop-up message window. The OK button hides the window instead of closing it,
 * so the same instance can be shown again, and a left press on the window or its label drags it.
 */
using System.Windows;
using System.Windows.Input;

namespace TellaVio.TimerSwitchOff
{
    public partial class WindowPOP : Window
    {
        public WindowPOP()
        {
            message = string.Empty;
            InitializeComponent();
        }

        public string message {get;set;}

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }


        private void windowClock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Visibility == System.Windows.Visibility.Visible)
            {
                try
                {
                    // DragMove throws when the left button is no longer pressed. Such a failure is
                    // swallowed and the window simply stays put.
                    DragMove();
                }catch{}
            }
        }

    }
}
