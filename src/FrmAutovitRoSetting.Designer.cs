using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
    partial class FrmAutovitRoSetting
    {
        private void InitializeComponent()
        {
            Tab1 = new UITabControl { Dock = DockStyle.Fill };
            TabOptions = new TabPage();
            TabFilters = new TabPage();
            Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });

            LblLogin = Put(TabOptions, new UILabel(), 10, 10, 500);
            LblUsername = Put(TabOptions, new UILabel(), 20, 38, 140);
            Username = Put(TabOptions, new UITextBox(), 170, 38, 240);
            LblPassword = Put(TabOptions, new UILabel(), 20, 66, 140);
            Password = Put(TabOptions, new UITextBox { PasswordChar = '*' }, 170, 66, 240);
            LblOptions = Put(TabOptions, new UILabel(), 10, 100, 500);
            LblPhoneFormat = Put(TabOptions, new UILabel { Text = "Phone format" }, 20, 128, 140);
            PhoneFormat = Put(TabOptions, new UIComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, 170, 128, 240);
            PhoneFormat.Items.AddRange(new object[] { "<color#orange>+40</color>xxxxxxxxx", "<color#orange>0040</color>xxxxxxxxx", "<color#orange>0</color>xxxxxxxxx" });
            LblFilterPhoneInitial = Put(TabOptions, new UILabel { Text = "Phone initials" }, 20, 158, 140);
            FilterPhoneInitial = Put(TabOptions, new UITextBox { Multiline = true, AcceptsReturn = true }, 170, 158, 80, 70);
            FilterPhoneInitialInfo = Put(TabOptions, new UILabel(), 260, 158, 300, 70);
            IsSaveOnlyHasPhone = Put(TabOptions, new UICheckBox(), 20, 236, 500);
            LblInterval = Put(TabOptions, new UILabel(), 10, 270, 500);
            LblIntervalList = Put(TabOptions, new UILabel(), 20, 298, 140);
            IntervalListMin = Put(TabOptions, new UITextBox(), 170, 298, 50);
            uiLabel11 = Put(TabOptions, new UILabel { Text = "-" }, 225, 298, 15);
            IntervalListMax = Put(TabOptions, new UITextBox(), 245, 298, 50);
            LblSecond1 = Put(TabOptions, new UILabel(), 305, 298, 100);
            LblIntervalNextPage = Put(TabOptions, new UILabel(), 20, 326, 140);
            IntervalNextPageMin = Put(TabOptions, new UITextBox(), 170, 326, 50);
            uiLabel7 = Put(TabOptions, new UILabel { Text = "-" }, 225, 326, 15);
            IntervalNextPageMax = Put(TabOptions, new UITextBox(), 245, 326, 50);
            LblSecond2 = Put(TabOptions, new UILabel(), 305, 326, 100);
            LblIntervalDetail = Put(TabOptions, new UILabel(), 20, 354, 140);
            IntervalDetailMin = Put(TabOptions, new UITextBox(), 170, 354, 50);
            uiLabel1 = Put(TabOptions, new UILabel { Text = "-" }, 225, 354, 15);
            IntervalDetailMax = Put(TabOptions, new UITextBox(), 245, 354, 50);
            LblSecond3 = Put(TabOptions, new UILabel(), 305, 354, 100);
            BtnReset = Put(TabOptions, new UISymbolButton(), 20, 392, 160, 28);
            LblFilterUrls = Put(TabFilters, new UILabel(), 10, 10, 500);
            FilterUrls = Put(TabFilters, new UITextBox { Multiline = true }, 10, 38, 520, 320);

            Load += FrmAutovitRoSetting_Load;
            PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
            FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
            IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
            BtnReset.Click += BtnReset_Click;
            btnOK.Click += btnOK_Click;
            Controls.Add(Tab1);
            Tab1.BringToFront();
            ClientSize = new Size(580, 500);
        }

        private static T Put<T>(Control parent, T control, int x, int y, int width, int height = 23) where T : Control
        {
            control.SetBounds(x, y, width, height);
            parent.Controls.Add(control);
            return control;
        }
    }
}
