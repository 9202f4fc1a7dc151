using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BELTENIA
{
    /// <summary>
    /// The input-language settings dialog. It opens with the values in Comm; saving writes them to
    /// Comm and to the settings file, which ReadSettings reads at the start.
    /// </summary>
    public class ShuRuFaSheZhi : Form
    {
        private const string Section = "ShuRuFa";
        private readonly ComboBox chinese = Languages(), english = Languages();
        private readonly CheckBox notUsed = new CheckBox { Text = "不切换输入法", AutoSize = true };
        private readonly CheckBox tianZheng = new CheckBox { Text = "双击天正文字切换中文", AutoSize = true };
        private readonly CheckBox systemInputBox = new CheckBox { Text = "用系统输入框编辑文字", AutoSize = true };
        private readonly CheckBox commandShow = new CheckBox { Text = "命令行显示命令", AutoSize = true };
        private readonly TextBox command2CN = new TextBox { Width = 300 }, command2EN = new TextBox { Width = 300 }, additional2CN = new TextBox { Width = 300 };

        public ShuRuFaSheZhi()
        {
            Text = "输入法设置";
            var save = new Button { Text = "保存", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
            save.Click += (sender, e) => Save();
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };
            panel.Controls.AddRange(new Control[]
            {
                additional2CN, new Label { Text = "附加中文命令", AutoSize = true },
                command2CN, new Label { Text = "切换中文的命令", AutoSize = true },
                command2EN, new Label { Text = "切换英文的命令", AutoSize = true },
                chinese, new Label { Text = "中文输入法", AutoSize = true },
                english, new Label { Text = "英文输入法", AutoSize = true },
                notUsed, tianZheng, systemInputBox, commandShow, save, cancel,
            }.Reverse().ToArray());
            Controls.Add(panel);
            AcceptButton = save;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(340, 480);
            Select(chinese, Comm.ShuRuFa_ChineseIndex);
            Select(english, Comm.ShuRuFa_EnglishIndex);
            notUsed.Checked = Comm.ShuRuFa_NotUsed != 0;
            tianZheng.Checked = Comm.ShuRuFa_TianZheng == 1;
            systemInputBox.Checked = Comm.ShuRuFa_SystemInputBox != 0;
            commandShow.Checked = Comm.ShuRuFa_CommandShow != 0;
            command2CN.Text = string.Join(",", Comm.ShuRuFa_DefaultCommand2CN);
            command2EN.Text = string.Join(",", Comm.ShuRuFa_DefaultCommand2EN);
            additional2CN.Text = string.Join(",", Comm.ShuRuFa_AdditionalCommand2CN);
            ActiveControl = additional2CN;
        }

        private static ComboBox Languages()
        {
            var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
            foreach (InputLanguage language in InputLanguage.InstalledInputLanguages) box.Items.Add(language.LayoutName);
            return box;
        }

        /// <summary>An index that is not installed here selects nothing and is kept as it is.</summary>
        private static void Select(ComboBox box, int index)
        {
            box.SelectedIndex = index < box.Items.Count ? index : -1;
        }

        private static int Selected(ComboBox box, int current) => box.SelectedIndex < 0 ? current : box.SelectedIndex;

        /// <summary>Comma-separated command names, upper case as the command handler compares them.</summary>
        private static List<string> Commands(string text) =>
            text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim().ToUpper()).Where(c => c != "").ToList();

        private void Save()
        {
            Comm.ShuRuFa_ChineseIndex = Selected(chinese, Comm.ShuRuFa_ChineseIndex);
            Comm.ShuRuFa_EnglishIndex = Selected(english, Comm.ShuRuFa_EnglishIndex);
            Comm.ShuRuFa_NotUsed = notUsed.Checked ? 1 : 0;
            Comm.ShuRuFa_TianZheng = tianZheng.Checked ? 1 : 0;
            Comm.ShuRuFa_SystemInputBox = systemInputBox.Checked ? 1 : 0;
            Comm.ShuRuFa_CommandShow = commandShow.Checked ? 1 : 0;
            Comm.ShuRuFa_DefaultCommand2CN = Commands(command2CN.Text);
            Comm.ShuRuFa_DefaultCommand2EN = Commands(command2EN.Text);
            Comm.ShuRuFa_AdditionalCommand2CN = Commands(additional2CN.Text);
            var config = new ConfigFile(Comm.ProgramPath + Comm.ConfigFile);
            config.WriteIntValue(Section, "ChineseIndex", Comm.ShuRuFa_ChineseIndex);
            config.WriteIntValue(Section, "EnglishIndex", Comm.ShuRuFa_EnglishIndex);
            config.WriteIntValue(Section, "NotUsed", Comm.ShuRuFa_NotUsed);
            config.WriteIntValue(Section, "TianZheng", Comm.ShuRuFa_TianZheng);
            config.WriteIntValue(Section, "SystemInputBox", Comm.ShuRuFa_SystemInputBox);
            config.WriteIntValue(Section, "CommandShow", Comm.ShuRuFa_CommandShow);
            config.WriteStrValue(Section, "DefaultCommand2CN", string.Join(",", Comm.ShuRuFa_DefaultCommand2CN));
            config.WriteStrValue(Section, "DefaultCommand2EN", string.Join(",", Comm.ShuRuFa_DefaultCommand2EN));
            config.WriteStrValue(Section, "AdditionalCommand2CN", string.Join(",", Comm.ShuRuFa_AdditionalCommand2CN));
        }

        /// <summary>Reads the settings file into Comm; a missing key keeps the default.</summary>
        public static void ReadSettings()
        {
            var config = new ConfigFile(Comm.ProgramPath + Comm.ConfigFile);
            Comm.ShuRuFa_ChineseIndex = config.ReadIntValue(Section, "ChineseIndex", Comm.ShuRuFa_ChineseIndex);
            Comm.ShuRuFa_EnglishIndex = config.ReadIntValue(Section, "EnglishIndex", Comm.ShuRuFa_EnglishIndex);
            Comm.ShuRuFa_NotUsed = config.ReadIntValue(Section, "NotUsed", Comm.ShuRuFa_NotUsed);
            Comm.ShuRuFa_TianZheng = config.ReadIntValue(Section, "TianZheng", Comm.ShuRuFa_TianZheng);
            Comm.ShuRuFa_SystemInputBox = config.ReadIntValue(Section, "SystemInputBox", Comm.ShuRuFa_SystemInputBox);
            Comm.ShuRuFa_CommandShow = config.ReadIntValue(Section, "CommandShow", Comm.ShuRuFa_CommandShow);
            Comm.ShuRuFa_DefaultCommand2CN = Commands(config.ReadStrValue(Section, "DefaultCommand2CN", ""));
            Comm.ShuRuFa_DefaultCommand2EN = Commands(config.ReadStrValue(Section, "DefaultCommand2EN", ""));
            Comm.ShuRuFa_AdditionalCommand2CN = Commands(config.ReadStrValue(Section, "AdditionalCommand2CN", ""));
        }
    }
}
