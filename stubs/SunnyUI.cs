// Stand-in for SunnyUI (namespace Sunny.UI), which NuGet does not serve: each control is the plain
// Windows Forms one underneath, with only the members the program calls.
using System.Windows.Forms;

namespace Sunny.UI
{
    /// <summary>The base form of a tool window.</summary>
    public class UIForm : Form
    {
        public void ShowSuccessDialog(string message, bool showMask)
        {
            MessageBox.Show(this, message, Text);
        }
    }

    /// <summary>An edit dialog: OK and Cancel at its foot; OK closes it with DialogResult.OK after its click handlers.</summary>
    public class UIEditForm : Form
    {
        protected Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
        protected Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public UIEditForm()
        {
            var foot = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            foot.Controls.AddRange(new Control[] { btnCancel, btnOK });
            Controls.Add(foot);
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
        }
    }

    public class UITabControl : TabControl { }

    public class UITextBox : TextBox { }

    public class UILabel : Label { }

    public class UISymbolButton : Button { }

    public class UICheckBox : CheckBox { }

    public class UIComboBox : ComboBox { }
}
