/*
 * Builds modal dialogs in code for typing a string, choosing one item from a list in a combo box
 * or a list box, choosing one or more files, and entering days, hours and minutes. Each call
 * creates a new form and controls and blocks until it closes. The choice comes back through a ref
 * parameter and the dialog result is returned. Button captions are taken from App.t. Layout sets
 * anchors, adds the controls at a base size and then resizes the form, so anchored controls follow
 * the final width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace TellaVio.client
{
    public class PrivilegeException : Exception
    {
        public PrivilegeException() { }
        public PrivilegeException(string message) : base(message) { }
    }

    public static class Input
    {
        /// <summary>
        /// value fills the text box first and afterwards is overwritten with its text whatever
        /// button closed the form, so callers must check for OK before using it.
        /// </summary>
        public static DialogResult InputBox(string title, string promptText, ref string value)
        {
            Form form = new Form();
            Label label = new Label();
            TextBox textBox = new TextBox(){BorderStyle = BorderStyle.FixedSingle};
            Button buttonOk = new Button(){FlatStyle = FlatStyle.Popup};
            Button buttonCancel = new Button(){FlatStyle = FlatStyle.Popup};

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            buttonOk.Text = TellaVio.TimerSwitchOff.App.t("OK");
            buttonCancel.Text = TellaVio.TimerSwitchOff.App.t("Cancel");

            // Giving each button a DialogResult makes a click close the modal form with that
            // result. AcceptButton and CancelButton below map Enter and Escape to the same
            // buttons.
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            // Adding Right to the default Top and Left anchors makes the text box stretch or
            // shrink with the form's width.
            textBox.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            // Controls are added at this base width of 396, so their anchor distances are measured
            // against it. The next line then resizes the form. A short prompt drops to the 300
            // floor, shrinking the text box by 96 to 276 and moving the buttons 96 left. A label
            // ending at x=409 gives 419, widening the text box by 23.
            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text;
            form.Dispose();
            return dialogResult;
        }

        /// <summary>
        /// A null or empty list returns Cancel before anything is shown and leaves value untouched.
        /// Otherwise value afterwards receives SelectedValue whichever button closed the form. With
        /// no ValueMember set, SelectedValue is the bound item itself.
        /// </summary>
        public static DialogResult InputComboBox(string title, string promptText, List<object> combobox_objects, ref object value, string DisplayMember = "")
        {
            Form form = new Form();
            Label label = new Label();

            if (combobox_objects == null || combobox_objects.Count == 0)
            {
                // Nothing has been displayed yet. The form is released and Cancel returned, so
                // callers can treat it like a dismissed dialog.
                form.DialogResult = DialogResult.Cancel;
                form.Close();
                form.Dispose();
                return DialogResult.Cancel;
            }

            ComboBox comboBox = new ComboBox { FlatStyle = FlatStyle.Popup };
            Button buttonOk = new Button() { FlatStyle = FlatStyle.Popup };
            Button buttonCancel = new Button() { FlatStyle = FlatStyle.Popup };

            comboBox.DataSource = combobox_objects;

            // With an empty DisplayMember each item shows its ToString text. Otherwise the string
            // names the item property to display.
            if (DisplayMember != "")
            {
                comboBox.DisplayMember = DisplayMember;
            }

            form.Text = title;
            label.Text = promptText;
            buttonOk.Text = TellaVio.TimerSwitchOff.App.t("OK");
            buttonCancel.Text = TellaVio.TimerSwitchOff.App.t("Cancel");

            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(9, 20, 372, 13);
            comboBox.SetBounds(12, 36, 372, 20);
            buttonOk.SetBounds(228, 72, 75, 23);
            buttonCancel.SetBounds(309, 72, 75, 23);

            label.AutoSize = true;
            comboBox.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { label, comboBox, buttonOk, buttonCancel });
            // The items exist only once the form gives the combo box its binding context.
            // SelectedItem compares with Equals. An absent value leaves the first item selected,
            // and null leaves nothing selected.
            comboBox.SelectedItem = value;
            // As in InputBox, the width is never under 300 and grows for a long prompt, and the
            // anchored combo box and buttons follow.
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = comboBox.SelectedValue;
            form.Dispose();
            return dialogResult;
        }

        /// <summary>
        /// Same contract as InputComboBox, including Cancel for a null or empty list and value
        /// being replaced on any close. The items are shown all at once in a single-selection list
        /// inside a resizable window.
        /// </summary>
        public static DialogResult InputListBox(string title, string promptText, List<object> listbox_objects, ref object value, string DisplayMember = "")
        {
            Form form = new Form();
            Label label = new Label();

            if (listbox_objects == null || listbox_objects.Count == 0)
            {
                form.DialogResult = DialogResult.Cancel;
                form.Close();
                form.Dispose();
                return DialogResult.Cancel;
            }

          
            
            ListBox listbox = new ListBox() { BorderStyle = BorderStyle.FixedSingle, SelectionMode = SelectionMode.One };
            Button buttonOk = new Button() { FlatStyle = FlatStyle.Popup };
            Button buttonCancel = new Button() { FlatStyle = FlatStyle.Popup };


            listbox.DataSource = listbox_objects;

            if (DisplayMember != "")
            {
                listbox.DisplayMember = DisplayMember;
            }

            form.Text = title;
            label.Text = promptText;
            buttonOk.Text = TellaVio.TimerSwitchOff.App.t("OK");
            buttonCancel.Text = TellaVio.TimerSwitchOff.App.t("Cancel");

            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(12, 2, 200, 13);
            listbox.SetBounds(12, 18, 472, 154);
            buttonOk.SetBounds(328, 172, 75, 23);
            buttonCancel.SetBounds(409, 172, 75, 23);


            label.AutoSize = true;
            // Anchored on all four sides, the list grows and shrinks with the sizable form while
            // the buttons keep to the bottom-right corner.
            listbox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(496, 207);
            form.Controls.AddRange(new Control[] { listbox, buttonOk, buttonCancel ,label});
            // Selected as in InputComboBox, once the list has its items.
            listbox.SelectedItem = value;
            // The base width of 496 becomes 407 unless the label's right edge plus 10 is larger,
            // e.g. a label ending at 450 gives 460. The list's width shrinks or grows by the same
            // amount as the form.
            form.ClientSize = new Size(Math.Max(407, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = FormBorderStyle.Sizable;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = listbox.SelectedValue;
            form.Dispose();
            return dialogResult;
        }

        /// <summary>
        /// Uses the WPF OpenFileDialog, whose ShowDialog returns bool?, and maps true to OK and
        /// anything else to No rather than Cancel. filePath must not be null, since ToString is
        /// called on it. When it names an existing folder the dialog starts there. On OK it holds a
        /// string, or a string[] when Multiselect is set, so callers must cast according to that
        /// flag.
        /// </summary>
        public static DialogResult InputFile(ref object filePath,string title= "Открыть файл", string promptText = "Программа", string Filter = "All program file (.exe,.bat,.com)|*.exe;*.bat;*.com|Program file (.exe)|*.exe|Command file (.com)|*.com|Batch file (.bat)|*.bat|All files (*.*)|*.*",string DefaultExt = ".exe" , bool Multiselect = false)
        {
            // Configure open file dialog box
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Multiselect = Multiselect;
      
            // Only names of existing files can be confirmed; the dialog itself rejects a typed
            // name that does not exist.
            dlg.CheckFileExists = true;

            // The filter and the default extension (.exe unless given) apply only to single
            // selection. A multiselect dialog has no filter, so it lists every file.
            if (!Multiselect)
            {
                dlg.DefaultExt = DefaultExt; // Default file extension
                dlg.Filter = Filter; // Filter files by extension
            }

            dlg.Title = title;

       
            if(System.IO.Directory.Exists(filePath.ToString()))
            {
                dlg.InitialDirectory = filePath.ToString();
            }

            // Show open file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results
            if (result == true)
            {
                if (Multiselect)
                {
                    filePath = dlg.FileNames;
                }
                else
                {
                    filePath = dlg.FileName;
                }

                return DialogResult.OK;
            }

            return DialogResult.No;
        }

        /// <summary>
        /// timeSpan fills the four boxes and is replaced only when OK was clicked. The seconds box
        /// is read-only and never read back, so a returned span always has zero seconds. Example:
        /// 1.02:30:15 fills the boxes with 1, 2, 30 and 15, and OK with no edits returns
        /// 1.02:30:00.
        /// </summary>
        public static DialogResult InputTimeSpan(string title, string promptText, ref TimeSpan timeSpan)
        {
            DialogResult dialogResult = DialogResult.Cancel;
            TimeSpan val = timeSpan;
            Form form = new Form();

            Label label = new Label() { Width = 372, Height = 13, Location = new Point(9, 5), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, FlatStyle = FlatStyle.Flat, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };

            Label labelD = new Label() { Location = new System.Drawing.Point(40, 30), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Text = TellaVio.TimerSwitchOff.App.t("D") + ":", TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            TextBox days = new TextBox() { BorderStyle = BorderStyle.FixedSingle, Location = new System.Drawing.Point(100, 30), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Width = 30, TextAlign = HorizontalAlignment.Center, Text = val.Days.ToString() };

            Label labelH = new Label() { Location = new System.Drawing.Point(100, 30), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Text = TellaVio.TimerSwitchOff.App.t("H") + ":", TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            TextBox hours = new TextBox() { BorderStyle = BorderStyle.FixedSingle, Location = new System.Drawing.Point(160, 30), Width = 30, TextAlign = HorizontalAlignment.Center, Text = val.Hours.ToString(), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };

            Label labelM = new Label() { Location = new System.Drawing.Point(160, 30), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Text = TellaVio.TimerSwitchOff.App.t("M") + ":", TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            TextBox minutes = new TextBox() { BorderStyle = BorderStyle.FixedSingle, Location = new System.Drawing.Point(220, 30), Width = 30, TextAlign = HorizontalAlignment.Center, Text = val.Minutes.ToString(), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };

            Label labelS = new Label() { Location = new System.Drawing.Point(220, 30), Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Text = TellaVio.TimerSwitchOff.App.t("S") + ":", TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            TextBox seconds = new TextBox() { BorderStyle = BorderStyle.FixedSingle, Location = new System.Drawing.Point(280, 30), Width = 30, ReadOnly = true, TextAlign = HorizontalAlignment.Center, Text = val.Seconds.ToString(), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };

            Button buttonOk = new Button() { FlatStyle = FlatStyle.Popup, Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Location = new Point(97, 70), Height = 23, Width = 110, Text = TellaVio.TimerSwitchOff.App.t("OK") };
            Button buttonCancel = new Button() { FlatStyle = FlatStyle.Popup, Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Location = new Point(212, 70), Height = 23, Width = 110, Text = TellaVio.TimerSwitchOff.App.t("Cancel") };
            // Escape closes the form from the form and from every control that can hold focus. A
            // close this way leaves OK false, so timeSpan keeps its value and ShowDialog reports
            // Cancel.
            form.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Escape)
                {
                    form.Close();
                }
            };

            days.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Escape)
                {
                    form.Close();
                }
            };

            hours.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Escape)
                {
                    form.Close();
                }
            };

            minutes.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Escape)
                {
                    form.Close();
                }
            };

            buttonOk.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Escape)
                {
                    form.Close();
                }
            };

            buttonCancel.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Escape)
                {
                    form.Close();
                }
            };

          
            // Focus starts in the hours box with its text selected, so typing replaces it.
            form.Shown += delegate
            {
                hours.Focus();
                hours.SelectAll();
            };


            // Enter walks the boxes from days to hours to minutes and then to the OK button,
            // selecting each box's text so it can be overwritten. In the days and hours boxes
            // IsInputKey keeps the form's AcceptButton from taking the Enter; in the minutes box
            // it then presses OK.
            days.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Return)
                {
                    k.IsInputKey = true;
                    hours.Focus();
                    hours.SelectAll();
                }
            };
            hours.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Return)
                {
                    k.IsInputKey = true;
                    minutes.Focus();
                    minutes.SelectAll();
                }
            };
            minutes.PreviewKeyDown += delegate(object o, PreviewKeyDownEventArgs k)
            {
                if (k.KeyCode == Keys.Return)
                {
                    buttonOk.Focus();
                }
            };
            



            // Captured by the OK click handler and read after ShowDialog returns. It is the only
            // sign that the boxes should be parsed, because dialogResult is overwritten by the
            // ShowDialog result.
            bool OK = false;

            // buttonOk also carries DialogResult.OK, which alone would close the form. This
            // handler's real work is setting the OK flag.
            buttonOk.Click += delegate(object o, EventArgs k)
            {
                dialogResult = DialogResult.OK;
                OK = true;

                form.Close();
            };

            buttonCancel.Click += delegate(object o, EventArgs k)
            {
                dialogResult = DialogResult.Cancel;
                form.Close();
            };


            form.Size = new System.Drawing.Size(396, 107);

            form.Text = title;
            label.Text = promptText;

            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            // Re-anchoring to the bottom-right before the controls are added replaces the
            // bottom-left anchors from the initializers, so both buttons follow the later resizes.
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 107);
            form.Controls.AddRange(new Control[] { days, hours, minutes, seconds, buttonOk, buttonCancel, label, labelD, labelH, labelM, labelS });
            // With the label at x=9 and width 372, its right edge is 381 and 381+10 is 391, so the
            // width becomes 407. The label is anchored on all sides, so it widens by 11 to 383.
            form.ClientSize = new Size(Math.Max(407, label.Right + 10), form.ClientSize.Height);
            
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;


            // The dialog stays above all other windows and gets no taskbar button.
            form.ShowInTaskbar = false;
            form.TopLevel = true;
            form.TopMost = true;

            // Outer size set last: 383+10 is 393, so Math.Max gives 400. The height of 160
            // includes the title bar and borders, and bottom-anchored controls move with it.
            form.Width = Math.Max(400, label.Width + 10);
            form.Height = 160;

            dialogResult = form.ShowDialog();

            if (OK)
            {

                // TryParse leaves 0 for empty or non-numeric text, so that box counts as zero.
                // Example: days empty, hours 30, minutes "x" gives 1.06:00:00, because the
                // constructor carries 30 hours into one day and six hours.
                int iDays = 0;
                int iHours = 0;
                int iMinutes = 0;

                int.TryParse(days.Text, out iDays);

                int.TryParse(hours.Text, out iHours);

                int.TryParse(minutes.Text, out iMinutes);

                // Totals outside TimeSpan's range make this constructor throw
                // ArgumentOutOfRangeException; timeSpan then keeps its value and Cancel is returned.
                try { timeSpan = new TimeSpan(iDays, iHours, iMinutes, 0); }
                catch (ArgumentOutOfRangeException) { dialogResult = DialogResult.Cancel; }
            }

            form.Dispose();
            return dialogResult;

        }
    }
}
