using System;
using System.Drawing;
using System.Windows.Forms;

namespace Flexivert
{
    /// <summary>
    /// Names each step of the start while the plug-ins load.
    /// </summary>
    class SplashScreen : Form
    {
        readonly Label lblAction = new Label();

        public SplashScreen(FlexivertMain owner)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 200);
            BackColor = Color.White;
            BackgroundImage = Properties.Resources.fv;
            Controls.Add(new Label { Text = "Flexivert", Font = new Font(FontFamily.GenericSansSerif, 20), Location = new Point(20, 40), AutoSize = true });
            lblAction.Dock = DockStyle.Bottom;
            lblAction.Height = 24;
            Controls.Add(lblAction);
            Show(owner);
            Refresh();
        }

        /// <summary>
        /// May be set from another thread (the updater calls in through the remoting object).
        /// </summary>
        public string CurrentAction
        {
            get { return lblAction.Text; }
            set
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new Action(delegate { CurrentAction = value; }));
                    return;
                }
                lblAction.Text = value;
                lblAction.Refresh();
            }
        }
    }

    /// <summary>
    /// A fixed dialog centred on the main window.
    /// </summary>
    class DialogForm : Form
    {
        protected DialogForm(string title, int width, int height)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(width, height);
        }
    }

    /// <summary>
    /// Asks the user for one line of text.
    /// </summary>
    class InputForm : DialogForm
    {
        readonly TextBox txtValue = new TextBox();

        InputForm(string message, string title, string value) : base(title, 360, 110)
        {
            Controls.Add(new Label { Text = message, Location = new Point(12, 9), Size = new Size(336, 30) });
            txtValue.Text = value;
            txtValue.Location = new Point(12, 42);
            txtValue.Width = 336;
            Controls.Add(txtValue);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 75) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 75) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The text entered, or null when the user cancels.
        /// </summary>
        public static string Show(string message, string title, string value)
        {
            using (InputForm f = new InputForm(message, title, value))
            {
                return f.ShowDialog(ApplicationCore.FlexivertMain) == DialogResult.OK ? f.txtValue.Text : null;
            }
        }
    }

    class About : DialogForm
    {
        public About() : base("About Flexivert", 320, 150)
        {
            Controls.Add(new PictureBox { Image = Properties.Resources.fv, Location = new Point(12, 12), Size = new Size(48, 48) });
            Controls.Add(new Label
            {
                Text = "Flexivert " + Application.ProductVersion + "\nA graph editor with plug-ins.",
                Location = new Point(72, 12),
                Size = new Size(236, 60)
            });
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(233, 115) };
            Controls.Add(ok);
            AcceptButton = CancelButton = ok;
        }
    }
}
