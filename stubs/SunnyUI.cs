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
        protected Button btnOK = new OkButton { Text = "OK" };
        protected Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        // OK's result while its click handlers run. Mono closes a modal form as soon as its DialogResult
        // is set, before those handlers; Windows after them, unless a handler set it back to None.
        private DialogResult? okResult;

        public new DialogResult DialogResult
        {
            get { return okResult ?? base.DialogResult; }
            set { if (okResult.HasValue) okResult = value; else base.DialogResult = value; }
        }

        private class OkButton : Button
        {
            protected override void OnClick(System.EventArgs e)
            {
                var form = (UIEditForm)FindForm();
                form.okResult = DialogResult.OK;
                base.OnClick(e);
                var result = form.okResult.Value;
                form.okResult = null;
                form.DialogResult = result;
            }
        }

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
