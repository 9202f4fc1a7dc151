using System.Drawing;
using System.Windows.Forms;

namespace BELTENIA
{
    /// <summary>A one-line text dialog: OK hands the typed text to Accept, Cancel leaves it.</summary>
    public abstract class TextDialog : Form
    {
        protected readonly TextBox textBox = new TextBox { Dock = DockStyle.Top, TabIndex = 0 };

        protected TextDialog(string text)
        {
            var ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Left, TabIndex = 1 };
            var cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right, TabIndex = 2 };
            ok.Click += (sender, e) => Accept(textBox.Text);
            textBox.Text = text;
            Controls.AddRange(new Control[] { ok, cancel, textBox });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(360, 56);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
        }

        protected abstract void Accept(string text);
    }

    /// <summary>The text-entry dialog: it opens with Comm.wzkWenZi_InPutText, and OK stores the typed text there and sets Comm.wzkWenZi_State.</summary>
    public class WenZi : TextDialog
    {
        public WenZi() : base(Comm.wzkWenZi_InPutText)
        {
            Text = "文字";
        }

        protected override void Accept(string text)
        {
            Comm.wzkWenZi_InPutText = text;
            Comm.wzkWenZi_State = true;
        }
    }

    /// <summary>The dimension-text dialog: it opens with Comm.wzkBiaoZhu_InPutText, and OK stores the typed text there.</summary>
    public class BiaoZhu : TextDialog
    {
        public BiaoZhu() : base(Comm.wzkBiaoZhu_InPutText)
        {
            Text = "标注文字";
        }

        /// <summary>Shows the text in red, marking an override of the measurement.</summary>
        public void SetTextRedColor()
        {
            textBox.ForeColor = Color.Red;
        }

        protected override void Accept(string text)
        {
            Comm.wzkBiaoZhu_InPutText = text;
        }
    }
}
