using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using BELTENIA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BELTENIA.Tests
{
    /// <summary>Typed lines for the host example; a lambda among them runs when the host reads up to it.</summary>
    internal class Script : TextReader
    {
        private readonly Queue<object> steps;

        public Script(params object[] steps) { this.steps = new Queue<object>(steps); }

        public override string ReadLine()
        {
            while (steps.Count > 0)
            {
                var step = steps.Dequeue();
                if (step is Delegate action) action.DynamicInvoke();
                else return (string)step;
            }
            return null;
        }
    }

    /// <summary>
    /// Runs the host example in this process behind the licence check: the test's own call puts the
    /// runtime's state to licensed, and the machine is given English and Chinese input languages
    /// (Mono knows only one).
    /// </summary>
    internal static class Session
    {
        internal static readonly InputLanguage English, Chinese;

        static Session()
        {
            var language = typeof(InputLanguage).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(IntPtr), typeof(CultureInfo), typeof(string) }, null);
            English = (InputLanguage)language.Invoke(new object[] { (IntPtr)1, new CultureInfo("en-US"), "US" });
            Chinese = (InputLanguage)language.Invoke(new object[] { (IntPtr)2, new CultureInfo("zh-CN"), "Chinese (Simplified)" });
            var collection = typeof(InputLanguageCollection).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(InputLanguage[]) }, null).Invoke(new object[] { new[] { English, Chinese } });
            typeof(InputLanguage).GetField("all", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, collection);
            Grant();
        }

        internal static string Folder => Path.GetDirectoryName(typeof(Comm).Assembly.Location);

        /// <summary>Holds a licence signed by a key made here, with the settings that configure gives.</summary>
        internal static void Grant(Action<f.u> configure = null, string body = "Name=Test\n")
        {
            var rsa = new RSACryptoServiceProvider(1024);
            var settings = new f.u { Key = rsa.ExportParameters(false) };
            configure?.Invoke(settings);
            var signed = Encoding.UTF8.GetBytes(body);
            var signature = rsa.SignData(signed, "SHA1");
            var licence = new MemoryStream();
            var writer = new BinaryWriter(licence);
            writer.Write(signature.Length);
            writer.Write(signature);
            writer.Write(signed);
            var state = SF.RV.m9K();
            state.Settings = settings;
            state.Licence = licence.ToArray();
            state.Dxa(IW.S6.SENTINEL_STATUS_OK);
            state.D95 = IW.S6.SENTINEL_STATUS_OK;
        }

        /// <summary>Starts the host example with the script; returns what it printed.</summary>
        internal static string Run(params object[] steps)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Host.Run(typeof(Comm).Assembly.Location, new Script(steps));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        internal static Action Set(InputLanguage language) => () => InputLanguage.CurrentInputLanguage = language;

        internal static Action Expect(InputLanguage language) => () => Assert.Equal(language, InputLanguage.CurrentInputLanguage);
    }
}
