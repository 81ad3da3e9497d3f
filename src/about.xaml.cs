/*
 * Code-behind for a draggable About window: clicking the site label starts the site address, a
 * left-button press elsewhere drags the window, and any mouse release schedules closing 30 seconds
 * later; setter-only properties fill the labels.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Threading;

namespace TellaVio.TimerSwitchOff
{
    public partial class About : Window
    {
        /// <summary>
        /// Cleared by the site label's handler so the window's MouseDown skips DragMove for that
        /// click, then set again.
        /// </summary>
        private bool move;

        public About()
        {
            InitializeComponent();
            move = true;
            mySite.MouseDown += (obj, arg) =>
            {
                if (move)
                {
                    Process.Start("http://product-home.example/");
                }
                move = false;
            };

            MouseUp += (obj, arg) =>
            {
                // Each release starts its own timer, and the first tick closes the window.
                var timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(30000);
                timer.Tick += (o, a) =>
                {
                    Close();
                    timer.Stop();
                };
                timer.Start();                
            };

            // MouseDown bubbles from mySite to the window, so this runs after the label handler; a
            // label click only restores move instead of dragging.
            MouseDown += (ojb, arg) =>
            {
                if (!move)
                {
                    move = true;
                    return;
                }
                if (arg.ChangedButton == MouseButton.Left)
                    DragMove();
            };
        }

        /// <summary>
        /// Write-only; each property just sets its label's Content.
        /// </summary>
        public string Logo
        {
            set { _Logo.Content = value; }
        }

        public string MyName
        {
            set { myName.Content = value; }
        }

        public string _MyName
        {
            set { _myName.Content = value; }
        }

        public string Year
        {
            set { year.Content = value; }
        }

        public string _Year
        {
            set { _year.Content = value; }
        }

        public string MySite
        {
            set { mySite.Content = value; }
        }

        public string _MySite
        {
            set { _mySite.Content = value; }
        }
    }
}
