using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using HtmlLogging;
using Xunit;

namespace ADExport.Tests
{
    /// <summary>
    /// Folders, logs, app settings and the private members of the forms, for the tests.
    /// </summary>
    static class TestSupport
    {
        public const string BaseDn = "DC=example,DC=test";
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static TestSupport()
        {
            // Mono's local event log store stands for Windows' event log.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + NewFolder());
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "adexport-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static CHtmlLog NewLog()
        {
            return new CHtmlLog(NewFolder(), "test.html", "Test", 1000, LogOrder.Descending, LogLevel.Error, true, true, "ADExport");
        }

        /// <summary>
        /// Sets (or with null removes) an app setting of this process, as the app's config file
        /// would: in the configuration that Mono's ConfigurationManager has loaded, which builds
        /// AppSettings anew from it on every read.
        /// </summary>
        public static void SetAppSetting(string name, string value)
        {
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Configuration config = (Configuration)system.GetType().GetProperty("Configuration", AnyInstance).GetValue(system);
            config.AppSettings.Settings.Remove(name);
            if (value != null)
                config.AppSettings.Settings.Add(name, value);
        }

        public static T Member<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, AnyInstance).GetValue(target);
        }

        /// <summary>
        /// Calls a method the class declares, public or not (an On... raiser or an event handler).
        /// </summary>
        public static void Call(object target, string method, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, AnyInstance | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.Invoke(target, args);
                    return;
                }
            }
            throw new MissingMethodException(target.GetType().Name, method);
        }

        /// <summary>
        /// Pumps until a message box opens, answers it No (or OK) and returns its caption.
        /// </summary>
        public static string AnswerMessageBox()
        {
            string caption = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms)
                        if (box.Modal && caption == null)
                        {
                            caption = box.Text;
                            box.DialogResult = DialogResult.No;
                        }
                };
                timer.Start();
                PumpUntil(() => caption != null);
            }
            return caption;
        }

        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }
    }
}
