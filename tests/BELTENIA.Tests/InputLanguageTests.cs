using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BELTENIA;
using Xunit;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using static BELTENIA.Tests.Session;
using Application = ZwSoft.ZwCAD.ApplicationServices.Application;

namespace BELTENIA.Tests
{
    /// <summary>The input-language jobs, each run from the host example behind the licence check.</summary>
    public class InputLanguageTests
    {
        public InputLanguageTests()
        {
            Comm.Register_ExpirationDate = "20991231";
        }

        /// <summary>Records the input language while each command runs, before its end switches back.</summary>
        private static string During(Func<string> run, List<string> seen)
        {
            CommandEventHandler record = (sender, e) => seen.Add(e.GlobalCommandName + "=" + InputLanguage.CurrentInputLanguage.Culture.Name);
            DocumentCollectionEventHandler watch = (sender, e) => e.Document.CommandEnded += record;
            Application.DocumentManager.DocumentActivated += watch;
            try
            {
                return run();
            }
            finally
            {
                Application.DocumentManager.DocumentActivated -= watch;
            }
        }

        [Fact]
        public void A_listed_command_switches_to_its_language_and_an_unlisted_one_changes_nothing()
        {
            var seen = new List<string>();
            var output = During(() => Run(Set(Chinese), "LINE", "TEXT", "FOO"), seen);
            Assert.Equal(new[] { "LINE=en-US", "TEXT=zh-CN", "FOO=en-US" }, seen);
            Assert.DoesNotContain("TEXT", output);
        }

        [Fact]
        public void With_CommandShow_on_the_command_is_echoed()
        {
            var output = Run(() => Comm.ShuRuFa_CommandShow = 1, "TEXT", () => Comm.ShuRuFa_CommandShow = 0);
            Assert.Contains("TEXT", output);
        }

        [Fact]
        public void Without_a_registered_expiry_date_nothing_switches()
        {
            var seen = new List<string>();
            During(() => Run(() => Comm.Register_ExpirationDate = "", "TEXT"), seen);
            Assert.Equal(new[] { "TEXT=en-US" }, seen);
        }

        [Fact]
        public void An_index_that_is_not_installed_falls_back_to_the_first_language()
        {
            var seen = new List<string>();
            During(() => Run(() => Comm.ShuRuFa_ChineseIndex = 7, "TEXT"), seen);
            Assert.Equal(new[] { "TEXT=en-US" }, seen);
        }

        [Fact]
        public void Escape_a_failed_command_and_a_new_drawing_switch_back_to_English()
        {
            Run(Set(Chinese), "ESC", Expect(English),
                Set(Chinese), "GetHardID_TC", Expect(English),
                Set(Chinese), "NEW", Expect(English));
        }

        [Fact]
        public void WenZi_Tc_adds_the_typed_text_at_the_point()
        {
            ObjectId[] before = null;
            Database db = null;
            var output = Run(() => db = Application.DocumentManager.MdiActiveDocument.Database,
                "WenZi_Tc", "ESC", "WenZi_Tc", "标高", "ESC", "WenZi_Tc", "ESC", "10,10", () => before = Texts(db),
                "WenZi_Tc", "说明", "100,200");
            Assert.Empty(before);
            Assert.Equal(2, Regex.Matches(output, "请输入文字左下角坐标点").Count);
            var text = (DBText)Open(db, Texts(db).Single());
            Assert.Equal("说明", text.TextString);
            Assert.Equal("文字", text.Layer);
            Assert.Equal(300, text.Height);
            Assert.Equal(0.7, text.WidthFactor);
            Assert.Equal(100, text.Position.X);
            Assert.Equal(200, text.Position.Y);
            var style = (TextStyleTableRecord)Open(db, text.TextStyleId);
            Assert.Equal("Standard", style.Name);
            Assert.EndsWith("OK", output);
        }

        private static DBObject Open(Database db, ObjectId id)
        {
            using (var transaction = db.TransactionManager.StartTransaction()) return transaction.GetObject(id, OpenMode.ForRead);
        }

        private static ObjectId[] Texts(Database db)
        {
            using (var transaction = db.TransactionManager.StartTransaction())
            {
                var blocks = (BlockTable)transaction.GetObject(db.BlockTableId, OpenMode.ForRead);
                return ((BlockTableRecord)transaction.GetObject(blocks[BlockTableRecord.ModelSpace], OpenMode.ForRead)).ToArray();
            }
        }

        [Fact]
        public void SheZhi_Tc_saves_the_settings_and_the_next_start_reads_them_back()
        {
            var file = Path.Combine(Folder, "BELTENIA.ini");
            var saved = File.ReadAllText(file);
            try
            {
                string shown = null;
                Run("SheZhi_Tc", () => shown = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last().ActiveControl.Text, "arc, donut");
                Assert.Equal("", shown);
                Assert.Equal(new[] { "ARC", "DONUT" }, Comm.ShuRuFa_AdditionalCommand2CN);
                Assert.Contains("AdditionalCommand2CN=ARC,DONUT", File.ReadAllText(file));
                Comm.ShuRuFa_AdditionalCommand2CN = new List<string>();
                Run("SheZhi_Tc", () => shown = System.Windows.Forms.Application.OpenForms.Cast<Form>().Last().ActiveControl.Text, "ESC");
                Assert.Equal("ARC,DONUT", shown);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void A_double_click_reaches_the_handler_only_with_TianZheng_on()
        {
            var clicks = 0;
            MouseEventHandler count = (sender, e) => clicks++;
            var output = Run(() => Comm.Mousehook.OnMouseDbClick_TZWZ += count, "MH_Tc",
                "DBLCLK", () => Assert.Equal(0, clicks),
                () => Comm.ShuRuFa_TianZheng = 1, "DBLCLK", () => Assert.Equal(1, clicks),
                () => Comm.ShuRuFa_TianZheng = 0);
            Assert.Contains("按【Esc】键", output);
        }

        [Fact]
        public void AddMouseHook_sets_the_hook_in_the_foreground_program_and_reports_clicks_after_a_collection()
        {
            try
            {
                var output = Run("AddMouseHook", () => { GC.Collect(); GC.WaitForPendingFinalizers(); }, "DBLCLK");
                Assert.Contains(EncryptedStrings.Get(176), output);
                Assert.Contains(EncryptedStrings.Get(184), output);
            }
            finally
            {
                new MouseActivityHook().Stop();
            }
        }

        [Fact]
        public void On_quit_the_hooks_are_removed()
        {
            Run();
            Assert.False(MouseWin32Api.UnhookWindowsHookEx(Comm.Keyboardhook.hKeyboardHook));
            Assert.False(MouseWin32Api.UnhookWindowsHookEx(Comm.Mousehook.hMouseHook));
        }
    }
}
