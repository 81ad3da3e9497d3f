/*
 * Runs a system-tray countdown that, when it expires, performs one chosen action: a message box,
 * beeps, a melody, a command line, starting or closing a program, copying, moving or deleting
 * files, or a power action such as shutdown or restart. Startup builds the tray icon, the hidden
 * indicator window and the context menu. Each preset item holds a submenu of actions; clicking one
 * runs that action's prompt, then arms the Forms timer through timerReload and timerTick. A
 * stopwatch restarted together with the timer gives the remaining time shown in balloons and in
 * the indicator. Fields such as message, program_path, mediaFile, FileList and DirectoryPath hold
 * what the last prompt chose, and the action reads them when the timer fires.
 */
using TellaVio.client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Windows.Forms;
using ThreadingTimer = System.Threading.Timer;

namespace TellaVio.TimerSwitchOff
{
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Tray icon that carries the menu, the mouse handler and most status updates, which go
        /// through its balloon tip via Default.
        /// </summary>
        public NotifyIcon systray = new NotifyIcon();
        public System.Timers.Timer ter;
        /// <summary>
        /// One-second refresh timer for the indicator window; it is disposed and recreated each
        /// time the window becomes visible.
        /// </summary>
        public System.Windows.Forms.Timer indicatorTimer;
        /// <summary>
        /// Countdown timer. timerReload disposes it and assigns a new instance, so code must read
        /// this field when it needs it rather than keep a reference. Its Interval also serves as
        /// the total length of the current countdown.
        /// </summary>
        public System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Measures time since the countdown was armed or resumed. Out_time_Span subtracts it from
        /// timer.Interval, so the two must be started, stopped and restarted together.
        /// </summary>
        public Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Unit labels are translated once, when the App instance is built. Lang caches the
        /// language on first use, so these labels do not follow later culture changes.
        /// </summary>
        public String second = t("sek");
        public String minute = t("min");
        public String hour = t("h");
        public String day = t("d");
        /// <summary>
        /// Whole seconds of the last interval picked from a submenu, after any prompt. Repeat mode
        /// and the click on a preset's parent item rearm the timer with this value.
        /// </summary>
        int timeSpanDefaultSeconds;


        /// <summary>
        /// program_path is set to an empty string before LoadContextMenu because AddContextItem
        /// splits it to build captions, and a null path would throw there. The initial 10-hour
        /// timeSpan equals the manual Timer item's marker interval.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            timeSpan = new TimeSpan(10, 0, 0);
            LoadIcon();
            // An empty or whitespace HistoryPath turns history logging off in HistorySet.
            HistoryPath = autorun.HistoryValue();
            mediaPlayer = new Media.Player();
            current_event = "";
            program_path = "";
            // message is shared payload: it is the message-box text here, and later holds a file
            // name, command line, process name or file count, depending on the last prompt.
            message = t("Time is up");
            // Lookup in t ignores case, so this text matches the lower-case key in the word list.
            text_tooltip = t("TellaVio - Message");
            LoadContextMenu();
            BeepOn = false;
        }

        /// <summary>
        /// Interval of the last chosen submenu item. It is written in parentheses into each history
        /// line and copied into message by Computer_BeepPlay.
        /// </summary>
        public TimeSpan TimeSpanMessageLog { get; set; }
        /// <summary>
        /// Indicator window. It is created hidden in LoadIcon and toggled by a double press on the
        /// tray icon or by the Indicator menu item.
        /// </summary>
        private WindowPOP win { get; set; }
        public string HistoryPath { get; set; }
        public string message { get; set; }
        /// <summary>
        /// Remaining time without seconds. For example, a 300000 ms interval with 120000 ms elapsed
        /// leaves 180000 ms, which is shown as 3 min.
        /// </summary>
        public string Out_time => strF(Out_time_Span);
        /// <summary>
        /// Same remaining time with seconds added. With the numbers above, strF uses the minute
        /// pattern plus seconds and gives 3 min 0 sek in English.
        /// </summary>
        public string Out_time_s => strF(Out_time_Span, true);
        public string title_message => t("Timer ") + Out_time;
        public string text_tooltip { get; set; }
        public string current_event { get; set; }
        /// <summary>
        /// Action the timer will run. menuItem sets it once its prompts succeed, and it is read by
        /// the repeat path, the parent-item click and the indicator text.
        /// </summary>
        public Action<string> action_default { get; set; }
        public string program_path { get; set; }
        /// <summary>
        /// Format patterns used by strF, which appends one more placeholder for seconds when asked.
        /// Example: strF2 with 1 and 20 gives 1 h 20 min.
        /// </summary>
        public string strF1 => "{0} " + minute;
        public string strF2 => "{0} " + hour + " {1} " + minute;
        public string strF3 => "{0} " + day + " {1} " + hour + " {2} " + minute;
        /// <summary>
        /// Time left on the countdown. It turns negative once the stopwatch runs past the interval,
        /// and systray_MouseClick resets the stopwatch in that case.
        /// </summary>
        public TimeSpan Out_time_Span => TimeSpan.FromMilliseconds(timer.Interval - stopwatch.ElapsedMilliseconds);
        public bool timerActive => timer.Enabled;
        /// <summary>
        /// Process picked in Get_Close_Program. Computer_CloseProgram releases it and sets the
        /// field back to null.
        /// </summary>
        private Process program_close { get; set; }
        public Media.Player mediaPlayer { get; set; }
        public string mediaFile { get; set; }
        public TimeSpan timeSpan { get; set; }
        /// <summary>
        /// Repeat mode. When it is true, timerTick rearms the countdown after each run, and every
        /// accepted submenu click clears it.
        /// </summary>
        public bool Infinitely { get; set; }
        /// <summary>
        /// Text put in front of every strF result. The Infinitely item switches it between an
        /// infinity sign and an empty string.
        /// </summary>
        public string prefix { get; set; }
        public String[] FileList { get; set; }
        public String DirectoryPath { get; set; }
        public bool BeepOn { get; set; } = false;
        public About about { get; set; }

        /// <summary>
        /// Sets up the tray icon, the MouseDown handler and the hidden indicator window. The
        /// indicator is refreshed by its own one-second timer, which is created whenever the window
        /// turns visible.
        /// </summary>
        void LoadIcon()
        {
            systray.BalloonTipIcon = ToolTipIcon.Info;
            // Icons load from resources embedded beside this type: _power.ico marks the idle state
            // and _Vertical.ico marks a running countdown throughout the file.
            systray.Icon = new System.Drawing.Icon(GetType(), "_power.ico");
            systray.Visible = true;
            // The handler is attached to MouseDown and checks e.Clicks to tell a double press from
            // a single one.
            systray.MouseDown += new System.Windows.Forms.MouseEventHandler(systray_MouseClick);
            prefix = string.Empty;

            win = new WindowPOP();

            // This event fires on both show and hide but acts only on show. It replaces any
            // previous indicator timer, so refresh timers do not stack.
            win.IsVisibleChanged += (s, e) =>
            {
                if (win.Visibility != System.Windows.Visibility.Visible) return;
                indicatorTimer?.Dispose();
                indicatorTimer = new System.Windows.Forms.Timer();
                indicatorTimer.Interval = 1000;
                indicatorTimer.Enabled = true;
                indicatorTimer.Tick += (a, e1) =>
                {
                    if (win == null) return;
                    // The indicator line shows the remaining time with seconds, the event word
                    // and, unless the action is Computer_BeepPlay, the last balloon text. Delegate
                    // inequality compares target and method, so the newly created
                    // Computer_BeepPlay delegate still matches the stored one.
                    win.message = Out_time_s + " " + current_event + (action_default != Computer_BeepPlay ? ": " + text_tooltip : "");
                    win.text.Content = win.message;
                    indicatorTimer.Start();
                };
                indicatorTimer.Start();
            };

            win.Visibility = System.Windows.Visibility.Hidden;
            Infinitely = false;
        }

        /// <summary>
        /// Tray mouse handler. A middle press pauses or resumes. A left double press toggles the
        /// indicator, and any left press shows the remaining time one second later.
        /// </summary>
        void systray_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // If the stopwatch has passed the interval, it is reset so that Out_time_Span shows
            // the full interval instead of a negative value.
            if (stopwatch.ElapsedMilliseconds >= timer.Interval) stopwatch.Reset();
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                // A running countdown is paused through timerStop; otherwise a paused melody is
                // played or the countdown is resumed through timerResume.
                if (timerActive && timer.Interval != 0) timerStop(current_event);
                else if (mediaPlayer.IsOpen && mediaPlayer.IsPaused && timer.Interval == 0) mediaPlayer.Play(false);
                else if (timer.Interval != 0) timerResume(current_event);
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (e.Clicks == 2)
                {
                    if (win.Visibility == System.Windows.Visibility.Visible) win.Visibility = System.Windows.Visibility.Hidden;
                    else win.Visibility = System.Windows.Visibility.Visible;
                }

                // One-shot System.Threading.Timer, due after 1000 ms with period -1 so it never
                // repeats. Its callback runs on a thread-pool thread and shows a balloon with the
                // event and the time left.
                ThreadingTimer _ter = new ThreadingTimer((sh) =>
                {
                    Default(current_event + " " + Out_time_s);
                }, null, 1000, -1);
            }
        }

        /// <summary>
        /// Builds the tray menu. Every preset passes action_default, which is still null at
        /// startup, so each preset's parent item gets the fallback click that rearms the last
        /// chosen action.
        /// </summary>
        void LoadContextMenu()
        {
            systray.ContextMenu = new System.Windows.Forms.ContextMenu();
            // Each preset adds a parent item captioned by strF, such as 2 min or 1 h 20 min,
            // holding the full action submenu for that interval.
            AddContextItem(new TimeSpan(0, 2, 0), true, action_default);
            AddContextItem(new TimeSpan(0, 5, 0), true, action_default);
            AddContextItem(new TimeSpan(0, 10, 0), true, action_default);
            AddContextItem(new TimeSpan(0, 15, 0), true, action_default);
            AddContextItem(new TimeSpan(0, 30, 0), true, action_default);
            AddContextItem(new TimeSpan(0, 45, 0), true, action_default);
            AddContextItem(new TimeSpan(1, 0, 0), true, action_default);
            AddContextItem(new TimeSpan(1, 20, 0), true, action_default);
            AddContextItem(new TimeSpan(1, 40, 0), true, action_default);
            AddContextItem(new TimeSpan(2, 0, 0), true, action_default);
            AddContextItem(new TimeSpan(2, 30, 0), true, action_default);
            AddContextItem(new TimeSpan(3, 0, 0), true, action_default);
            AddContextItem(new TimeSpan(4, 0, 0), true, action_default);
            AddContextItem(new TimeSpan(6, 0, 0), true, action_default);
            AddContextItem(new TimeSpan(8, 0, 0), true, action_default);
            // An interval of exactly 10 hours marks the manual duration item: menuItem detects it
            // and asks for a duration via Get_TimeSpan. A plain 10-hour preset would be caught by
            // the same check.
            AddContextItem(new TimeSpan(10, 0, 0), true, action_default, false, t("Timer"));
            // An interval of exactly 12 seconds marks the clock-time item: menuItem detects it and
            // asks for a target day and time via Get_TimeSpanFromTime.
            AddContextItem(new TimeSpan(0, 0, 12), true, action_default, false, t("Time"));
            systray.ContextMenu.MenuItems.Add("-");
            // Repeat has no action and no submenu. Its click only runs the fallback handler, which
            // rearms action_default with timeSpanDefaultSeconds.
            AddContextItem(caption: t("Repeat"), exist_items: false, default_set: false);
            // Toggles repeat mode and its infinity-sign prefix, then shows the remaining time with
            // the new prefix.
            AddContextItem(caption: t("Infinitely"), exist_items: false, default_set: false, action: (s) =>
            {
                if (Infinitely)
                {
                    Infinitely = false;
                    prefix = "";
                }
                else
                {
                    Infinitely = true;
                    prefix = "∞ ";
                }
                Default(Out_time_s + " " + message);
            });
            // Resume and Pause reuse the mouse handler's functions and receive the click text
            // built in AddContextItem as their caption.
            AddContextItem(caption: t("Resume"), exist_items: false, action: timerResume, default_set: false);
            AddContextItem(caption: t("Pause"), exist_items: false, action: timerStop, default_set: false);
            systray.ContextMenu.MenuItems.Add("-");
            // Select has a zero interval and a caption, so AddContextItem gives it the About,
            // website, history and startup submenu.
            AddContextItem(caption: t("Select"), default_set: false);
            systray.ContextMenu.MenuItems.Add("-");
            AddContextItem(caption: t("Indicator"), exist_items: false, action: IndicatorVisible, default_set: false);
            AddContextItem(caption: t("Beep"), exist_items: false, action: BeepActivation, default_set: false);
            AddContextItem(caption: t("RunCopy"), exist_items: false, action: RunCopy, default_set: false);
            AddContextItem(caption: t("Exit"), exist_items: false, action: Close, default_set: false);
        }

        /// <summary>
        /// Adds one top-level item. A zero interval with no caption yields a separator; exist_items
        /// adds a submenu whose entries each bind this interval to one action.
        /// </summary>
        void AddContextItem(TimeSpan time_interval = default(TimeSpan), bool exist_items = true,
            Action<string> action = null,
            bool default_set = false,
            string caption = ""
            )
        {
            if (time_interval.Equals(TimeSpan.Zero) && caption == "")
            {
                systray.ContextMenu.MenuItems.Add("-");
                return;
            }

            List<System.Windows.Forms.MenuItem> mi = new List<System.Windows.Forms.MenuItem>();
            if (exist_items)
            {
                // Last backslash-separated part of program_path, or empty when the path is empty.
                // It is read when this item is built, so the captions keep that value.
                string program_name = program_path.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries).DefaultIfEmpty(string.Empty).Last();

                // Zero interval means the settings submenu. Its two startup entries go through
                // menuItem and, having a zero interval, run at once; the other entries are plain
                // items with their own handlers.
                if (time_interval == TimeSpan.Zero)
                {
                    mi.Add(new System.Windows.Forms.MenuItem(t("About"), (s, ev) => { About(); }) { RadioCheck = true });
                    mi.Add(new System.Windows.Forms.MenuItem(t("Website of the program"), (s, ev) => { RunSite(); }) { RadioCheck = true });
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(new System.Windows.Forms.MenuItem(t("HystoryBrows"), (s, ev) => Computer_OpenExplorerFolderHistory()));
                    mi.Add(new System.Windows.Forms.MenuItem(t("History") + " " + t("On") + "/" + t("Off"), (s, ev) => Computer_SetPathFolderHistory()));
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(menuItem(t("Startup - On"),time_interval,(s)=>autorun.SetAutorunValue(true), true, default_set));
                    mi.Add(menuItem(t("Startup - Off"),time_interval,(s)=>autorun.SetAutorunValue(false), true, default_set));
                }
                else
                {
                    mi.Add(menuItem(t("Message"), time_interval, Computer_MessageShow, true, default_set));
                    mi.Add(menuItem(t("Gudok"), time_interval, Computer_BeepPlay, true, default_set));
                    mi.Add(menuItem(t("Melody"), time_interval, Computer_MelodyPlay, true, default_set));
                    mi.Add(menuItem(t("Run command string") + program_name, time_interval, Computer_RunString, true, default_set));
                    mi.Add(menuItem(t("Starting the pr. ") + program_name, time_interval, Computer_RunProgram, true, default_set));
                    mi.Add(menuItem(t("Closing the pr. ") + program_name, time_interval, Computer_CloseProgram, true, default_set));
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(menuItem(t("Copy"), time_interval, Computer_FileCopy, true, default_set));
                    mi.Add(menuItem(t("Move"), time_interval, Computer_FileMove, true, default_set));
                    mi.Add(menuItem(t("Delete"), time_interval, Computer_FileDelete, true, default_set));
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(menuItem(t("Log off"), time_interval, Computer_LogOff, true, default_set));
                    // Lock is added disabled; Computer_Lock only logs and shows a balloon.
                    mi.Add(menuItem(t("Lock"), time_interval, Computer_Lock, false, default_set));
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(menuItem(t("Restart"), time_interval, Computer_Restart, true, default_set));
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(menuItem(t("Hibernate"), time_interval, Computer_Hibernate, true, default_set));
                    mi.Add(menuItem(t("Sleep"), time_interval, Computer_Sleep, true, default_set));
                    mi.Add(new System.Windows.Forms.MenuItem("-"));
                    mi.Add(menuItem(t("Shut down"), time_interval, Computer_SwitchOff, true, default_set));
                }
            }

            System.Windows.Forms.MenuItem ibtn;
            // Parent item built with the MenuItem overload that takes a click handler and child
            // items. Its caption is strF of the interval unless a caption is given.
            ibtn = new System.Windows.Forms.MenuItem(System.Windows.Forms.MenuMerge.MergeItems,
                0, System.Windows.Forms.Shortcut.None,
                caption == "" ? strF(time_interval) : caption,
                (s, ev) =>
                {       //Click
                    // Shows the stored seconds as a TimeSpan, so 300 seconds prints as 00:05:00,
                    // then calls action if one was passed.
                    TimeSpan timeS = new TimeSpan(0, 0, timeSpanDefaultSeconds);
                    Default(timeS.ToString() + " " + caption);
                    action?.Invoke(timeS.ToString() + " " + caption);
                }, null, null, mi.ToArray());

            // Without an action the item also gets a rearm handler. It reads action_default at
            // click time, so it repeats whatever submenu choice came last with the stored seconds,
            // and does nothing if none was made.
            if (action == null)
                ibtn.Click += (s, ev) =>
                {       //Click
                    if (action_default == null) return;
                    systray.Icon = new System.Drawing.Icon(GetType(), "_Vertical.ico");
                    // timerReload must come before timerTick: it replaces the timer, and the new
                    // Tick handler has to attach to the new instance.
                    timerReload(timeSpanDefaultSeconds);
                    timerTick(action_default, caption);
                    timer.Start();
                };

            systray.ContextMenu.MenuItems.Add(ibtn);
        }

        /// <summary>
        /// Builds a submenu entry that binds one interval to one action. Its click runs the
        /// action's prompt, records the choice and arms the timer; a cancelled prompt returns
        /// before action_default or the timer change.
        /// </summary>
        System.Windows.Forms.MenuItem menuItem(String caption, TimeSpan time_interval,
            Action<string> action, Boolean enable = true, Boolean default_set = false)
        {
            return new System.Windows.Forms.MenuItem(caption, (s, Arg) =>                   //Click
            {
                // Clearing Infinitely here means any new choice starts in single-run mode; prefix
                // is left unchanged.
                timeSpan = time_interval;
                Infinitely = false;

                // With default_set the click only records the interval.
                if (default_set) return;
                // The marker intervals open a prompt whose result replaces timeSpan before
                // timeSpanDefaultSeconds is taken from it.
                if (time_interval == new TimeSpan(10, 0, 0) && !Get_TimeSpan(caption, time_interval)) return;
                if (time_interval == new TimeSpan(0, 0, 12) && !Get_TimeSpanFromTime(caption)) return;
                // Convert.ToInt32 rounds to the nearest whole second, with halves going to even,
                // so 3599.6 seconds from the clock-time prompt becomes 3600.
                timeSpanDefaultSeconds = Convert.ToInt32(timeSpan.TotalSeconds);
                // Actions are compared as delegates by target and method, so each branch runs the
                // prompt that fills the fields its action reads later.
                if (action == Computer_MessageShow) 
                {
                    if (!Get_MessageBox(caption, timeSpan)) return;
                }
                else if (action == Computer_CloseProgram) { if (!Get_Close_Program(caption, timeSpan)) return; }
                else if (action == Computer_RunProgram)
                {
                    // Only the first word of the caption is passed as the prompt's caption.
                    if (!Get_OpenProgram(caption.Split(' ').First(), timeSpan)) return;
                }
                else if (action == Computer_MelodyPlay) { if (!Get_MelodyPlay(caption, timeSpan)) return; }

                else if (action == Computer_FileMove)
                {
                    // Move and copy need both a source list and a target folder; cancelling either
                    // dialog aborts the choice.
                    if (!Get_FileList(caption, timeSpan) || !Get_Directory()) return;
                }
                else if (action == Computer_FileCopy)
                {
                    if (!Get_FileList(caption, timeSpan) || !Get_Directory()) return;
                }
                else if (action == Computer_FileDelete) { if (!Get_FileList(caption, timeSpan)) return; }
                else if (action == Computer_RunString) { if (!Get_MessageBox(t("Run command string"), timeSpan)) return; }
                else if (timeSpan == TimeSpan.Zero) action.Invoke(timeSpan.ToString() + " " + caption);

                Default(timeSpan.ToString() + " " + caption);

                TimeSpanMessageLog = time_interval;
                // current_event keeps only the first word of the caption, for example Shut from
                // Shut down.
                current_event = caption.Split(' ').First();
                action_default = action;
                // Only a nonzero interval arms the timer: it switches to the running icon,
                // rebuilds the timer, attaches the Tick handler and starts it.
                if (timeSpan != TimeSpan.Zero)
                {
                    systray.Icon = new System.Drawing.Icon(GetType(), "_Vertical.ico");
                    timerReload(Convert.ToInt32(timeSpan.TotalSeconds));
                    timerTick(action, caption);
                    timer.Start();
                }
            })
            { Enabled = enable };
        }

        /// <summary>
        /// Attaches a one-shot handler to the current timer instance. The Forms timer repeats, so
        /// the handler first stops it and the stopwatch; in repeat mode it rebuilds the timer and
        /// attaches a fresh handler to the new instance.
        /// </summary>
        void timerTick(Action<string> action, string caption)
        {
            timer.Tick += (s, a) =>
            {
                systray.Icon = new System.Drawing.Icon(GetType(), "_power.ico");
                timer.Stop();
                stopwatch.Stop();
                // BeepOn adds three beeps before the action runs, separate from the five beeps of
                // the Gudok action.
                if (BeepOn) { Console.Beep(); Console.Beep(); Console.Beep(); }

                // The action runs before rearming, so a modal action such as the message box
                // delays the next cycle until it is closed.
                action.Invoke(caption);
                if (Infinitely && action_default != null)
                {
                    systray.Icon = new System.Drawing.Icon(GetType(), "_Vertical.ico");
                    // Repeat uses timeSpanDefaultSeconds and action_default rather than the action
                    // captured here, so a newer choice made in between takes over.
                    timerReload(timeSpanDefaultSeconds);
                    timerTick(action_default, caption);
                }
            };
        }

        /// <summary>
        /// Formats a span by the largest unit it reaches, with optional seconds. Example: 1 day 2 h
        /// 5 min 7 s with seconds gives 1 d 2 h 5 min 7 sek. Under one minute, only seconds are
        /// shown.
        /// </summary>
        String strF(TimeSpan time_interval = default(TimeSpan), bool visibleSeconds = false)
        {
            if (time_interval.TotalDays >= 1)
            {
                // Math.Floor keeps whole days, and Hours then gives the remainder within the day.
                return prefix + string.Format(strF3 + (visibleSeconds ? " {3} " + second : ""), Math.Floor(time_interval.TotalDays), time_interval.Hours, time_interval.Minutes, time_interval.Seconds);
            }
            if (time_interval.TotalHours >= 1)
            {
                return prefix + string.Format(strF2 + (visibleSeconds ? " {2} " + second : ""), time_interval.Hours, time_interval.Minutes, time_interval.Seconds);
            }
            if (time_interval.TotalMinutes >= 1)
            {
                return prefix + string.Format(strF1 + (visibleSeconds ? " {1} " + second : ""), time_interval.Minutes, time_interval.Seconds);
            }

            return prefix + string.Format("{0} " + second, time_interval.Seconds);
        }
        /// <summary>
        /// Used by a middle press and by Pause. A paused melody is closed and a playing one is
        /// paused; only otherwise is the countdown frozen, and stopping the stopwatch keeps the
        /// remaining time fixed for timerResume.
        /// </summary>
        void timerStop(string caption)
        {
            try
            {
                if (mediaPlayer.IsOpen && mediaPlayer.IsPaused)
                {
                    mediaPlayer.Close();
                    return;
                }
                if (mediaPlayer.IsOpen && mediaPlayer.IsPlaying)
                {
                    mediaPlayer.Pause();
                    return;
                }
                timer.Stop();
                stopwatch.Stop();
                systray.Icon = new System.Drawing.Icon(GetType(), "_power.ico");
                Default(caption + " " + Out_time_s + t(" Stay"));
            }
            catch (Exception er)
            {
                // Errors are shown in a message box instead of escaping the click handler.
                System.Windows.MessageBox.Show(er.ToString());
            }
        }
        /// <summary>
        /// Resumes from the frozen remaining time. The interval is computed from the old stopwatch
        /// before the stopwatch restarts: a 300000 ms interval paused at 120000 ms resumes with
        /// 180000 ms and a stopwatch at zero. In the reverse order, the full old interval would
        /// count again.
        /// </summary>
        void timerResume(string caption)
        {
            try
            {
                if (mediaPlayer.IsOpen && mediaPlayer.IsPaused)
                {
                    mediaPlayer.Play(false);
                    return;
                }
                // Math.Max keeps the interval at least 1 ms, the smallest a Forms timer accepts,
                // when the remainder is zero or negative.
                timer.Interval = Math.Max(1, (int)Out_time_Span.TotalMilliseconds);
                timer.Start();
                stopwatch.Restart();
                systray.Icon = new System.Drawing.Icon(GetType(), "_Vertical.ico");
                Default(caption + " " + Out_time_s + t(" Continue"));
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show(er.ToString());
            }
        }
        /// <summary>
        /// Unlike timerResume, this keeps the current Interval and lets the stopwatch continue from
        /// its stopped count.
        /// </summary>
        void timerRestart(string caption)
        {
            try
            {
                if (mediaPlayer.IsOpen && mediaPlayer.IsPaused)
                {
                    mediaPlayer.Play(false);
                    return;
                }
                timer.Start();
                stopwatch.Start();
                systray.Icon = new System.Drawing.Icon(GetType(), "_Vertical.ico");
                Default(caption + " " + Out_time_s + t(" Continue"));
            }
            catch (Exception er)
            {
                System.Windows.MessageBox.Show(er.ToString());
            }
        }
        /// <summary>
        /// Replaces the countdown timer with a freshly started one of IntervalS seconds and
        /// restarts the stopwatch. Dropping the old instance drops its Tick handlers too, so
        /// callers attach a new one right after. IntervalS times 1000 must be at least 1 and fit in
        /// an int, up to about 24.8 days; otherwise the exception is caught and shown.
        /// </summary>
        void timerReload(int IntervalS)
        {
            try
            {
                timer.Stop();
                timer.Enabled = false;
                timer.Dispose();
                timer = new System.Windows.Forms.Timer();
                timer.Interval = IntervalS * 1000;
                timer.Enabled = true;
                timer.Start();

                stopwatch = new Stopwatch();
                stopwatch.Reset();
                stopwatch.Start();
            }
            catch (Exception e) { System.Windows.MessageBox.Show(e.ToString(), "timerReload"); }
        }

        /// <summary>
        /// Logging and the balloon come before the ExitWindows call, since the session may end with
        /// it.
        /// </summary>
        void Computer_SwitchOff(string caption)
        {
            Default(caption);
            HistorySet(caption);
            WindowsController.ExitWindows(RestartOptions.ShutDown, true);
        }
        void Computer_Sleep(string caption)
        {
            HistorySet(caption);
            Default(caption);
            WindowsController.ExitWindows(RestartOptions.Suspend, true);
        }
        void Computer_LogOff(string caption)
        {
            HistorySet(caption);
            Default(caption);
            WindowsController.ExitWindows(RestartOptions.LogOff, true);
        }
        void Computer_Lock(string caption)
        {
            HistorySet(caption);
            Default(caption);
        }
        void Computer_Restart(string caption)
        {
            HistorySet(caption);
            Default(caption);
            WindowsController.ExitWindows(RestartOptions.Reboot, true);
        }
        void Computer_Hibernate(string caption)
        {
            HistorySet(caption);
            Default(caption);
            WindowsController.ExitWindows(RestartOptions.Hibernate, true);
        }
        /// <summary>
        /// Modal box: the UI thread waits here until it is dismissed.
        /// </summary>
        void Computer_MessageShow(string caption)
        {
            Default(caption);
            HistorySet(caption);
            System.Windows.MessageBox.Show(message, title_message, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.None, System.Windows.MessageBoxOptions.DefaultDesktopOnly);
        }
        void Computer_MelodyPlay(string caption)
        {
            // Plays mediaFile if it still exists; otherwise a message box names the missing file
            // by the last part of its path.
            if (File.Exists(mediaFile))
            {
                Default(caption);
                HistorySet(caption);
                mediaPlayer.Play(mediaFile);
            }
            else Computer_MessageShow(t("File not found tunes!!!") + mediaFile.Split(new string[] { "\\" }, StringSplitOptions.None).Last());
        }
        /// <summary>
        /// Deletes each listed path, removing folders recursively. A failure on one entry is
        /// ignored and the rest continue.
        /// </summary>
        void Computer_FileDelete(string caption)
        {
            if (FileList == null || FileList.Count() == 0) { return; };
            Default(t("Delete") + ": " + message);
            HistorySet(caption);
            FileList.ToList().ForEach((f) =>
                    {
                        if (File.Exists(f))
                        {
                            try
                            {
                                File.Delete(f);
                            }
                            catch { }
                        }
                        else if (Directory.Exists(f))
                        {
                            try
                            {
                                Directory.Delete(f, true);
                            }
                            catch { }
                        }
                    });

        }
        void Computer_FileMove(string caption)
        {
            // Requires a non-empty list and an existing target folder; otherwise nothing happens
            // and nothing is logged.
            if (FileList == null || FileList.Count() == 0 || string.IsNullOrWhiteSpace(DirectoryPath)) { return; };
            if (!Directory.Exists(DirectoryPath)) return;

            Default(t("Move") + ": " + message);
            HistorySet(caption);
            FileList.ToList().ForEach((f) =>
                    {
                        if (File.Exists(f))
                        {
                            try
                            {
                                var name = Path.GetFileName(f);
                                var newname = Path.Combine(DirectoryPath, name);

                                // Each entry keeps its name inside DirectoryPath. A failure shows
                                // an error balloon and the loop goes on.
                                File.Move(f, newname);
                            }
                            catch { Default("Error Move !!!", ToolTipIcon.Error); }
                        }
                        else if (Directory.Exists(f))
                        {
                            try
                            {
                                Directory.Move(f, Path.Combine(DirectoryPath, Path.GetFileName(f)));
                            }
                            catch { Default("Error Move !!!", ToolTipIcon.Error); }
                        }
                    });

        }
        void Computer_FileCopy(string caption)
        {
            if (FileList == null || FileList.Count() == 0 || string.IsNullOrWhiteSpace(DirectoryPath)) { return; };
            if (!Directory.Exists(DirectoryPath)) return;

            Default(t("Copy") + ": " + message);
            HistorySet(caption);
            FileList.ToList().ForEach((f) =>
            {
                if (File.Exists(f))
                {
                    try
                    {
                        var name = Path.GetFileName(f);
                        var newname = Path.Combine(DirectoryPath, name);

                        // File.Copy without overwrite, so an existing target file raises an error
                        // balloon for that entry.
                        File.Copy(f, newname);
                    }
                    catch { Default("Error Copy !!!", ToolTipIcon.Error); }
                }
                else if (Directory.Exists(f))
                {
                    try
                    {
                        // Folders go through CopyDir, which also does not overwrite files.
                        CopyDir(f, Path.Combine(DirectoryPath, Path.GetFileName(f)));
                    }
                    catch { Default("Error Copy !!!", ToolTipIcon.Error); }
                }
            });
        }
        /// <summary>
        /// Recursive copy that overwrites files. end_dir must already exist, since only its
        /// subfolders are created here.
        /// </summary>
        void CopyDirOverwrite(string begin_dir, string end_dir)
        {
            DirectoryInfo dip = new DirectoryInfo(begin_dir);
            foreach (DirectoryInfo dir in dip.GetDirectories())
            {
                if (!Directory.Exists(end_dir + "\\" + dir.Name))
                    Directory.CreateDirectory(end_dir + "\\" + dir.Name);
                CopyDirOverwrite(dir.FullName, end_dir + "\\" + dir.Name);
            }
            foreach (string file in Directory.GetFiles(begin_dir))
            {
                string filename = file.Substring(file.LastIndexOf('\\'), file.Length - file.LastIndexOf('\\'));
                File.Copy(file, end_dir + "\\" + filename, true);
            }
        }
        /// <summary>
        /// Recursive copy: creates ToDir, copies files without overwrite, then recurses into each
        /// subfolder.
        /// </summary>
        void CopyDir(string FromDir, string ToDir)
        {
            Directory.CreateDirectory(ToDir);
            foreach (string s1 in Directory.GetFiles(FromDir)) File.Copy(s1, ToDir + "\\" + Path.GetFileName(s1));
            foreach (string s in Directory.GetDirectories(FromDir)) CopyDir(s, ToDir + "\\" + Path.GetFileName(s));
        }
        void Computer_BeepPlay(string caption)
        {
            Default(caption + " " + message);
            // After the balloon, message is replaced by the interval text, such as 00:05:00, so
            // the history line records how long was waited.
            message = TimeSpanMessageLog.ToString();
            HistorySet(caption);
            Console.Beep();
            Console.Beep();
            Console.Beep();
            Console.Beep();
            Console.Beep();
        }
        void Computer_RunString(string caption)
        {
            try
            {
                HistorySet(caption);
                Default(caption);
                // Asks for the command if message is blank; the zero interval makes the prompt's
                // balloon show the remaining time.
                if (string.IsNullOrWhiteSpace(message)) Get_MessageBox(caption, new TimeSpan(0));
                // cmd /c runs the stored text as one command line and closes the shell afterwards.
                System.Diagnostics.Process.Start("cmd.exe", "/c " + message);
            }
            catch { Default("Error Run Command String !!!", ToolTipIcon.Error); }
        }
        void Computer_RunProgram(string caption)
        {
            try
            {
                HistorySet(caption);
                Default(caption);
                // If the chosen file no longer exists, the file dialog is shown again before
                // starting.
                if (!File.Exists(program_path)) Get_OpenProgram(caption, new TimeSpan(0));
                System.Diagnostics.Process.Start(program_path);
            }
            catch { Default("Error Open Process !!!", ToolTipIcon.Error); }
        }
        void Computer_OpenExplorerFolderHistory()
        {
            try
            {
                // Opens the folder through the shell: the history folder, or the working directory
                // when history is off.
                if (string.IsNullOrWhiteSpace(HistoryPath)) System.Diagnostics.Process.Start(Environment.CurrentDirectory);
                else System.Diagnostics.Process.Start(HistoryPath);
            }
            catch { Default("Error Open Folder History !!!", ToolTipIcon.Error); }
        }
        /// <summary>
        /// Toggles history by passing true or false to autorun.HistoryValue and then reading the
        /// path back. message becomes that folder so the balloon shows it.
        /// </summary>
        void Computer_SetPathFolderHistory()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(HistoryPath))
                {
                    autorun.HistoryValue(true);
                    HistoryPath = autorun.HistoryValue();
                    message = string.IsNullOrWhiteSpace(HistoryPath) ? Environment.CurrentDirectory : HistoryPath;
                    Default(t("History") + ": " + t("On"));

                }
                else
                {
                    autorun.HistoryValue(false);
                    HistoryPath = autorun.HistoryValue();
                    message = string.IsNullOrWhiteSpace(HistoryPath) ? Environment.CurrentDirectory : HistoryPath;
                    Default(t("History") + ": " + t("Off"));
                }
            }
            catch { Default("Error Set Folder History !!!", ToolTipIcon.Error); }
        }
        void Computer_CloseProgram(string caption)
        {
            try
            {
                Default(caption);
                HistorySet(caption);
                // CloseMainWindow asks the process to close its main window, and the extra balloon
                // appears only when that request was sent. Close then releases this Process object
                // without killing the target. A null program_close ends in the catch with an error
                // balloon.
                if (program_close.CloseMainWindow())
                {
                    Default(caption + " " + message + " " + Out_time + " ");
                }
                program_close.Refresh();
                program_close.Close();
                program_close = null;
            }
            catch
            {
                Default("Error Close Process !!!", ToolTipIcon.Error);
            }
        }
        /// <summary>
        /// Shared notifier: copies message into text_tooltip, which the indicator also shows, then
        /// requests a balloon lasting 50000 ms.
        /// </summary>
        void Default(string caption, ToolTipIcon tipIcon = ToolTipIcon.Info)
        {
            text_tooltip = message;
            systray.ShowBalloonTip(50000, caption, text_tooltip, tipIcon);
        }
        /// <summary>
        /// Appends one line per event to a monthly text file in HistoryPath, named year-month
        /// without zero padding. The line holds the day, time, weekday, the interval in
        /// parentheses, the caption and message. A blank HistoryPath disables logging; write errors
        /// show a balloon.
        /// </summary>
        void HistorySet(string caption)
        {
            if (!string.IsNullOrWhiteSpace(HistoryPath))
            {
                try
                {
                    var name = DateTime.Now.Year + "-" + DateTime.Now.Month;
                    System.IO.File.AppendAllText(HistoryPath + "\\" + name + ".txt",
                         name + "-" + DateTime.Now.Day + " " + DateTime.Now.Hour + ":" + DateTime.Now.Minute + ":" + DateTime.Now.Second + " " + DateTime.Now.DayOfWeek.ToString() + ":(" + TimeSpanMessageLog + ") " + caption + ": " + message + Environment.NewLine);
                }
                catch { Default("Error save history event in file !!!", ToolTipIcon.Error); }
            }
        }
        /// <summary>
        /// Hides and disposes the tray icon so it does not linger after exit, closes the player,
        /// then ends the process with a fixed exit code.
        /// </summary>
        void Close(string caption)
        {
            Default(caption + " " + Out_time);
            systray.Visible = false;
            systray.Dispose();
            mediaPlayer.Close();
            Environment.Exit(332288);
        }
        /// <summary>
        /// The input prompts share one pattern: a default _t keeps the current timeSpan, OK stores
        /// the result and shows a balloon, and cancel returns false. In the balloon, a zero _t
        /// shows the live remaining time instead of the interval.
        /// </summary>
        bool Get_MessageBox(string caption, TimeSpan _t = default(TimeSpan))
        {
            timeSpan = _t == default(TimeSpan) ? timeSpan : _t;
            string mes = message;
            // The box opens with the current message, so the last text is offered for editing.
            if (Input.InputBox(caption, "", ref mes) == System.Windows.Forms.DialogResult.OK)
            {
                message = mes;
                Default((_t == TimeSpan.Zero ? Out_time : timeSpan.ToString()) + " " + caption + " " + message);
                return true;
            }
            return false;

        }
        bool Get_OpenProgram(string caption, TimeSpan _t = default(TimeSpan))
        {
            timeSpan = _t == default(TimeSpan) ? timeSpan : _t;
            try
            {
                // A missing or invalid path is replaced by the Desktop folder, which becomes the
                // starting value passed to the dialog.
                if (!File.Exists(program_path))
                    program_path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
            catch { program_path = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory); }

            object pp = program_path;
            if (Input.InputFile(ref pp, t("Select program"), t("Program"), t("All program file (.exe,.bat,.com)|*.exe;*.bat;*.com|Program file (.exe)|*.exe|Command file (.com)|*.com|Batch file (.bat)|*.bat|All files (*.*)|*.*")) == System.Windows.Forms.DialogResult.OK)
            {
                program_path = pp.ToString();
                // message becomes the file name only; program_path keeps the full path used by
                // Computer_RunProgram.
                message = System.IO.Path.GetFileName(program_path);
                Default((_t == TimeSpan.Zero ? Out_time : timeSpan.ToString()) + " " + caption.Split(' ').First() + ": " + message);
                return true;
            }
            return false;
        }
        bool Get_MelodyPlay(string caption, TimeSpan _t = default(TimeSpan))
        {
            timeSpan = _t == default(TimeSpan) ? timeSpan : _t;
            try
            {
                // As for programs, a missing file falls back to the Music folder as the dialog's
                // starting value.
                if (!File.Exists(mediaFile))
                    mediaFile = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }
            catch { mediaFile = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic); }

            Object myf = mediaFile;
            if (Input.InputFile(ref myf, t("Select music files"), t("Melody"), t("Melody file") + " (.mp3)|*.mp3|" + t("All files") + " (.*)|*.*") == DialogResult.OK)
            {
                mediaFile = myf.ToString();
                // message receives the last part of the path and is used in balloons and history.
                message = mediaFile.Split(new string[] { "\\" }, StringSplitOptions.None).Last();
                Default((_t == TimeSpan.Zero ? Out_time : timeSpan.ToString()) + " " + caption + " " + message);
                return true;
            }
            return false;
        }
        bool Get_Directory()
        {
            // The folder picked goes to DirectoryPath; cancel leaves the previous value in place.
            System.Windows.Forms.FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog() != System.Windows.Forms.DialogResult.OK) return false;
            DirectoryPath = fbd.SelectedPath;
            return true;
        }
        bool Get_FileList(string caption, TimeSpan _t = default(TimeSpan))
        {
            timeSpan = _t == default(TimeSpan) ? timeSpan : _t;

            object obj = "";
            if (Input.InputFile(ref obj, caption, caption + " " + t("Me"), t("All files") + " (.*)|*.*", "", true) == DialogResult.OK)
            {
                // The dialog's result is cast to a string array of the selected paths.
                FileList = (String[])obj;
                if (FileList == null || FileList.Count() <= 0) { return false; };
                // message is the single file's name, or the count, such as 3 for three files.
                if (FileList.Count() == 1) message = FileList.FirstOrDefault().Split(new string[] { "\\" }, StringSplitOptions.None).Last();
                else message = FileList.Count().ToString();

                Default((_t == TimeSpan.Zero ? Out_time : timeSpan.ToString()) + " " + caption + ": " + message);
                return true;
            }
            return false;
        }
        bool Get_TimeSpan(string caption, TimeSpan _t = default(TimeSpan))
        {
            // The dialog starts at _t, which for the manual Timer item is the 10-hour marker
            // passed by menuItem.
            TimeSpan tsp = _t == default(TimeSpan) ? timeSpan : _t;
            if (Input.InputTimeSpan(timeSpan.ToString(), caption, ref tsp) == System.Windows.Forms.DialogResult.OK)
            {
                timeSpan = tsp;
                Default((_t == TimeSpan.Zero ? Out_time : timeSpan.ToString()) + " " + caption + " " + message);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Converts a day of the month and a clock time into a delay from now. The prompt is
        /// prefilled with today's day and the current time.
        /// </summary>
        bool Get_TimeSpanFromTime(string caption)
        {
            TimeSpan tsp = new TimeSpan(DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            if (Input.InputTimeSpan(t("SetTime"), caption, ref tsp) == System.Windows.Forms.DialogResult.OK)
            {
                DateTime tt;
                int tc;
                // Days past the end of the month roll into the next month. In a 30-day month, 32
                // days 06:00 gives the 30th at 06:00 plus 2 days, which is the 2nd of the next
                // month at 06:00.
                if (tsp.TotalDays > DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month))
                {
                    tc = (int)Math.Floor(tsp.TotalDays) - DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                    tt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), tsp.Hours, tsp.Minutes, tsp.Seconds);
                    tt = tt.AddDays(tc);
                }
                else
                {
                    // Otherwise the result is the first of the month plus the entry minus one day,
                    // so 15 days 08:30 gives the 15th at 08:30.
                    tt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).Add(tsp).AddDays(-1);
                }

                // A time already past is rejected with a balloon formatted as dd hh:mm:ss, where
                // hh is the 12-hour clock.
                if (DateTime.Now > tt)
                {
                    Default(tt.ToString("dd hh:mm:ss") + " " + t("Error") + "!!!");
                    return false;
                }
                // The delay keeps fractional seconds; menuItem rounds it when storing
                // timeSpanDefaultSeconds.
                timeSpan = tt - DateTime.Now;
                Default(timeSpan.ToString() + " " + caption + " " + message);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Lists every running process sorted by sortName and preselects the current program_close.
        /// The list box shows the Name member; OK stores the chosen Process and puts its name in
        /// message.
        /// </summary>
        bool Get_Close_Program(string caption, TimeSpan _t = default(TimeSpan))
        {
            timeSpan = _t == default(TimeSpan) ? timeSpan : _t;
            Process[] process_start = Process.GetProcesses();
            object ms = new process(program_close);
            string mes = message;
            List<process> lp = process_start.Select(s => new process(s)).OrderBy(o => o.sortName).ToList();
            List<object> li = lp.Select(s => (object)s).ToList();

            if (Input.InputListBox(caption, "", li, ref ms, "Name") == DialogResult.OK)
            {
                program_close = ((process)ms).Proc;
                message = program_close.ProcessName;
                Default((_t == TimeSpan.Zero ? Out_time : timeSpan.ToString()) + " " + caption + " " + message);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Fills the About window with translated strings and shows it without blocking, then shows
        /// a thank-you balloon.
        /// </summary>
        void About(string caption = "")
        {
            about = new About();
            about.Title = t("Title");
            about.MyName = t("MyName");
            about._MyName = t("_MyName");
            about.Year = t("Year");
            about._Year = t("_Year");
            about.MySite = t("MySite");
            about._MySite = t("_MySite");
            about.Logo = t("thanksyou");
            about.Show();

            systray.ShowBalloonTip(50000, t("_MyName") + " " + t("MyName"), t("thanksyou"), ToolTipIcon.Info);
        }
        /// <summary>
        /// Opens the program's website through the shell and shows caption in a balloon.
        /// </summary>
        void RunSite(string caption = " www.vendor-site.example ")
        {
            System.Diagnostics.Process.Start("http://vendor-site.example/soft/20-timerswitchoff");
            Default(caption);
        }
        /// <summary>
        /// Toggles the triple beep that timerTick plays before each action.
        /// </summary>
        void BeepActivation(string caption = "")
        {
            if (BeepOn) { BeepOn = false; Default(t("Beep") + " " + t("Off")); }
            else { BeepOn = true; Default(t("Beep") + " " + t("On")); }
        }
        /// <summary>
        /// Changing Visibility raises the IsVisibleChanged handler from LoadIcon, which starts the
        /// one-second refresh on show.
        /// </summary>
        void IndicatorVisible(string caption = "")
        {
            if (win == null) return;
            if (win.Visibility == System.Windows.Visibility.Visible) win.Visibility = System.Windows.Visibility.Hidden;
            else win.Visibility = System.Windows.Visibility.Visible;
            Default(caption);
        }
        /// <summary>
        /// Starts another instance of the running executable, whose path comes from MainModule.
        /// </summary>
        void RunCopy(string caption = "")
        {
            Process myProcess = Process.GetCurrentProcess();
            if (caption == "") caption = t("RunedCopy");
            Process.Start(myProcess.MainModule.FileName);
            Default(caption);
        }

        /// <summary>
        /// Overrides the detected language when set before first use; Lang caches the culture's
        /// two-letter code on its first read.
        /// </summary>
        public static string lang;
        public static string Lang => lang ?? (lang = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName);

        /// <summary>
        /// Looks up a UI string. The word list is rebuilt on every call, and keys are matched
        /// ignoring case but as whole strings, trailing spaces included, so Timer and Timer with a
        /// trailing space are separate entries. Empty or null input gives an empty string.
        /// </summary>
        static public String t(String word = "")
        {
            if (word == "") return string.Empty;
            if (word == null) return string.Empty;

            var words = new List<Word>{
             new Word("History", "История", "History"),
             new Word("HistoryPath", "В папку Историю", "Set folder history"),
             new Word("HystoryBrows", "Историю смотреть", "History show"),

             new Word("About", "Обо мне", "My about"),
             new Word("Title", "Обо мне", "My about"),
             new Word("MyName", "Иванов Иван Иванович", "Ivanov Ivan Ivanovich"),
             new Word("_MyName", "Я:", "I:"),
             new Word("Year", "2014", "2014"),
             new Word("_Year", "Год:", "Year:"),
             new Word("MySite", "vendor-site.example", "vendor-site.example"),
             new Word("_MySite", "Мой сайт:", "My site:"),
             new Word("thanksyou", "Спасибо. Плодите и раздавайте.", "Thanks you. Fetus and distributed."),

             new Word("On", "Вкл", "On"),
             new Word("Off", "Выкл", "Off"),
                 
             new Word("Beep", "Пипнуть событие ♫ ", "Beep event ♫"),

             new Word("Melody file", "Файл мелодии", "Melody file"),
             new Word("All files", "Все файлы", "All files"),
             new Word("Select program", "Выбирете программу", "Select program"),
             new Word("Select music files", "Выбирете музыкальный файл", "Select music files"),

             new Word("Program", "Программа", "Program"),
             new Word("Error Close Process !!!", "Ошибка закрытия процесса !!!", "Error Close Process !!!"),
             new Word("Error Open Process !!!", "Ошибка открытия процесса !!!", "Error Open Process !!!"),
             new Word("Error", "Ошибка", "Error"),

             new Word("File not found tunes!!!", "Файл мелодии не найден!!!", "File not found tunes!"),

             new Word(" Continue", " Продолженно", " Continue"),
             new Word(" Stay", " Приостановленно", " Stay"),

             new Word("Shut down", "Завершение работы", "Shut down"),
             new Word("Sleep", "Сон", "Sleep"),
             new Word("Hibernate", "Гиперка", "Hibernate"),
             new Word("Restart", "Перезагрузка", "Restart"),
             new Word("Repeat", "Повтор", "Repeat"),
             new Word("Lock", "Блокировать", "Lock"),
             new Word("Log off", "Выход из системы", "Log off"),

             new Word("Startup - Off", "Автозагрузка - Выкл", "Startup - Off"),
             new Word("Startup - On", "Автозагрузка - Вкл", "Startup - On"),


             new Word("Closing the pr. ", "Закрыть программу ", "Close program "),
             new Word("Starting the pr. ", "Запуск программы ", "Start program "),
             new Word("Melody", "Мелодия", "Melody"),
             new Word("Message", "Сообщение", "Message"),
             new Word("Website of the program", "Сайт: vendor-site.example", "Website of the program: vendor-site.example"),

             new Word("Select", "Выбор", "Select"),
             new Word("Pause", "Приостановить", "pause"),
             new Word("Resume", "Продолжить", "Resume"),
             new Word("Infinitely", "Бесконечно", "Infinitely"),

             new Word("Exit", "Выход", "Exit"),
             new Word("Timer ", "Таймер ", "Timer "),
             new Word("Timer", "Таймер", "Timer"),
             new Word("Time", "Время", "Time"),
             new Word("SetTime", "Задать Время", "Set Time"),
             new Word("sek", "сек", "sek"),
             new Word("min", "мин", "min"),
             new Word("h", "ч", "h"),
             new Word("d", "д", "d"),
             new Word("m", "м", "m"),
             new Word("s", "c", "s"),

             new Word("Time is up", "Время вышло", "Time is up"),
             new Word("TellaVio - message", "TellaVio - Сообщение", "TellaVio - message"),

             new Word("manually", "Задать", "Ask"),
             new Word("Gudok", "Гудки", "Beep"),
             new Word("RunCopy", "Запустить копию", "Run copy"),
             new Word("RunedCopy", "Копия запущена", "Runed copyes"),
             new Word("H", "Ч", "H"),
             new Word("D", "Д", "D"),
             new Word("M", "M", "M"),
             new Word("S", "С", "S"),
             new Word("OK", "Готово", "Оk"),
             new Word("Cancel", "Закрыть", "Cancel"),
             new Word("Indicator", "Индикатор", "Indicator"),
             new Word("Move", "Переместить", "Move"),
             new Word("Copy", "Скопировать", "Copy"),
             new Word("Delete", "Удалить", "Delete"),
             new Word("Me","Меня","Me"),
             new Word("Run command string", "Пуск командной строки", "Run command string"),
};

            // An unknown key falls back to an entry whose texts are all the key itself, so
            // untranslated words show as written. When a key is listed twice, the first entry
            // wins.
            var currWord = words.Where(w => w.Key.ToLower() == word.ToLower()).DefaultIfEmpty(new Word(word, word, word)).FirstOrDefault();
            if (currWord == null || currWord.Eng == null || currWord.Rus == null) System.Windows.MessageBox.Show("ERORR!!!!!!!");

            // Only the code ru selects the Rus text; every other language gets Eng.
            if (Lang == "ru") return currWord.Rus;
            return currWord.Eng;
        }
    }
}
