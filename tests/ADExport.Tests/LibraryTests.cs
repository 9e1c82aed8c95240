/*
 * Checks the shared libraries directly: CHtmlLog's HTML and text logs, the app-setting readers and
 * mailbox file, and the Utilities helpers for text, processes, the event log and email. Each class
 * takes its folder from TestSupport.NewFolder, so log and config files stay apart from other
 * tests. The email test runs ServeSmtp on a second thread to capture what Utilities sends, first
 * over plain SMTP and then after STARTTLS with a self-signed certificate that RunOpenSsl makes.
 * The test thread reads the captured messages only after joining that thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using ConfigData;
using HtmlLogging;
using Xunit;

namespace ADExport.Tests
{
    public class HtmlLogTests
    {
        /// <summary>
        /// Set per instance, and xUnit makes one instance per test, so each test writes into its
        /// own folder.
        /// </summary>
        private readonly string m_Folder = TestSupport.NewFolder();

        private string Read(string name)
        {
            return File.ReadAllText(Path.Combine(m_Folder, name));
        }

        [Fact]
        public void DescendingLogPutsNewestFirstAndMirrorsToTheTextLog()
        {
            // Given "app.txt", the log still writes app.html and app.log, so the extension passed
            // in is replaced. The first bool turns the text log on, as the ascending test shows
            // with false; the last argument names the event log source.
            CHtmlLog log = new CHtmlLog(m_Folder, "app.txt", "Title", 100, LogOrder.Descending, LogLevel.Error, true, true, "ADExport");
            log.LogMessage(LogLevel.Info, "first message");
            log.LogMessage(LogLevel.Event, "second message");

            string html = Read("app.html");
            Assert.StartsWith("<!DOCTYPE", html);
            // Exactly one "<!DOCTYPE": putting the newest entry at the top must not repeat the
            // header.
            Assert.Single(html.Split(new[] { "<!DOCTYPE" }, StringSplitOptions.None).Skip(1));
            Assert.True(html.IndexOf("second message") < html.IndexOf("first message"));
            string text = Read("app.log");
            // The text log stays oldest first, whatever order the HTML uses.
            Assert.True(text.IndexOf("first message") < text.IndexOf("second message"));
        }

        [Fact]
        public void AscendingLogWritesItsHeaderOnceAndOldestFirst()
        {
            CHtmlLog log = new CHtmlLog(m_Folder, "app.html", "Title", 100, LogOrder.Ascending, LogLevel.Error, false, true, "ADExport");
            log.LogMessage(LogLevel.Info, "first message");
            log.LogMessage(LogLevel.Error, "second message");

            string html = Read("app.html");
            Assert.Single(html.Split(new[] { "<!DOCTYPE" }, StringSplitOptions.None).Skip(1));
            Assert.True(html.IndexOf("first message") < html.IndexOf("second message"));
            Assert.False(File.Exists(Path.Combine(m_Folder, "app.log")));
        }

        [Fact]
        public void LevelFilterAndDebugKeepMessagesOutOfTheHtmlButNotTheTextLog()
        {
            // With the filter at Warning, the Warning entry reaches the HTML escaped while Error
            // and Debug don't; the text log keeps all three, unescaped.
            CHtmlLog log = new CHtmlLog(m_Folder, "app.html", "Title", 100, LogOrder.Descending, LogLevel.Warning, true, true, "ADExport");
            log.LogMessage(LogLevel.Warning, "kept <warning>");
            log.LogMessage(LogLevel.Error, "filtered error");
            log.LogMessage(LogLevel.Debug, "debug detail");

            string html = Read("app.html");
            Assert.Contains("kept &lt;warning&gt;", html);
            Assert.DoesNotContain("filtered error", html);
            Assert.DoesNotContain("debug detail", html);
            string text = Read("app.log");
            Assert.Contains("kept <warning>", text);
            Assert.Contains("filtered error", text);
            Assert.Contains("debug detail", text);
        }

        [Fact]
        public void LogsRollOverAtMaxSizeAndAreOverwrittenAtStart()
        {
            // A maximum size of 1 and twenty messages of 91 characters each, "message 00 " plus 80
            // x's, about 1820 characters in all, force a rollover: the current files keep only
            // recent messages, and older ones move to the -BAK files.
            CHtmlLog log = new CHtmlLog(m_Folder, "app.html", "Title", 1, LogOrder.Ascending, LogLevel.Error, true, true, "ADExport");
            for (int i = 0; i < 20; i++)
                log.LogMessage(LogLevel.Info, string.Format("message {0:00} {1}", i, new string('x', 80)));

            Assert.Contains("message 19", Read("app.html"));
            Assert.DoesNotContain("message 00", Read("app.html"));
            Assert.StartsWith("<!DOCTYPE", Read("app.html"));
            Assert.Contains("message", Read("app-BAK.html"));
            Assert.Contains("message", Read("app-BAK.log"));
            // After rollover, the text log must stay under 1224 bytes, the bound this test sets
            // for a size of 1.
            Assert.True(new FileInfo(Path.Combine(m_Folder, "app.log")).Length < 1024 + 200);

            // Constructing a log deletes any existing files with the same names, so neither file
            // exists until the first message is written.
            new CHtmlLog(m_Folder, "app.html", "Title", 1, LogOrder.Ascending, LogLevel.Error, true, true, "ADExport");
            Assert.False(File.Exists(Path.Combine(m_Folder, "app.html")));
            Assert.False(File.Exists(Path.Combine(m_Folder, "app.log")));
        }

        [Fact]
        public void AFailedWriteOrANullMessageLeavesTheLogToOtherThreads()
        {
            // A folder where the text log should be, and no event log source to report it to.
            Directory.CreateDirectory(Path.Combine(m_Folder, "app.log"));
            CHtmlLog log = new CHtmlLog(m_Folder, "app.html", "Title", 100, LogOrder.Descending, LogLevel.Error, true, true, "");
            log.LogMessage(LogLevel.Info, "first message");
            log.LogMessage(LogLevel.Info, null);

            Thread other = new Thread(() => log.LogMessage(LogLevel.Info, "other thread"));
            other.Start();
            other.Join();
            Assert.Contains("other thread", Read("app.html"));
        }
    }

    public class ConfigDataTests
    {
        private readonly string m_Folder = TestSupport.NewFolder();

        [Fact]
        public void AppSettingsAreReadAsStringBooleanAndIntegerWithDefaults()
        {
            TestSupport.SetAppSetting("TestString", "some text");
            TestSupport.SetAppSetting("TestYes", "YES");
            TestSupport.SetAppSetting("TestNo", "no");
            TestSupport.SetAppSetting("TestTrue", "True");
            TestSupport.SetAppSetting("TestWord", "maybe");
            TestSupport.SetAppSetting("TestNumber", "42");
            TestSupport.SetAppSetting("TestNegative", "-5");
            TestSupport.SetAppSetting("TestBlank", "");

            Assert.Equal("some text", ConfigData.Globals.GetAppConfigValue_AsString("TestString", "default"));
            Assert.Equal("default", ConfigData.Globals.GetAppConfigValue_AsString("TestMissing", "default"));
            // A blank value counts as missing and gives the default.
            Assert.Equal("default", ConfigData.Globals.GetAppConfigValue_AsString("TestBlank", "default"));
            // Booleans ignore case ("YES", "True"). "maybe" with a default of true reads as true,
            // and a missing key gives the default.
            Assert.True(ConfigData.Globals.GetAppConfigValue_AsBoolean("TestYes", false));
            Assert.False(ConfigData.Globals.GetAppConfigValue_AsBoolean("TestNo", true));
            Assert.True(ConfigData.Globals.GetAppConfigValue_AsBoolean("TestTrue", false));
            Assert.True(ConfigData.Globals.GetAppConfigValue_AsBoolean("TestWord", true));
            Assert.False(ConfigData.Globals.GetAppConfigValue_AsBoolean("TestMissing", false));
            Assert.Equal(42, ConfigData.Globals.GetAppConfigValue_AsInteger("TestNumber", 7));
            // A negative number is refused: "-5" gives the default 7, just as a missing key does.
            Assert.Equal(7, ConfigData.Globals.GetAppConfigValue_AsInteger("TestNegative", 7));
            Assert.Equal(7, ConfigData.Globals.GetAppConfigValue_AsInteger("TestMissing", 7));
            Assert.True(ConfigData.Globals.IsInteger("123"));
            Assert.False(ConfigData.Globals.IsInteger("12a"));
        }

        [Fact]
        public void JournalingMailboxFileRoundTripsAndRefusesEmptyValues()
        {
            string file = Path.Combine(m_Folder, "mailbox.xml");
            string error;
            // Writes seven values, then reads each one back through the ref parameters in the same
            // order.
            Assert.True(Utilities.WriteJournalingMailboxXmlFile(file, "journal", "The journal", "journal@example.test", "iv==", "key==", "data", "secret", out error));

            string account = "", description = "", smtp = "", initVector = "", key = "", userData = "", password = "";
            Assert.True(Utilities.ReadJournalingMailboxXmlFile(file, ref account, ref description, ref smtp, ref initVector, ref key, ref userData, ref password, out error));
            Assert.Equal(new[] { "journal", "The journal", "journal@example.test", "iv==", "key==", "data", "secret" },
                         new[] { account, description, smtp, initVector, key, userData, password });

            string refused = Path.Combine(m_Folder, "refused.xml");
            // An empty description and address make the write fail with an error that mentions
            // "empty", and no file is created; reading that absent file then fails with a
            // non-empty error.
            Assert.False(Utilities.WriteJournalingMailboxXmlFile(refused, "journal", "", "", "iv==", "key==", "data", "secret", out error));
            Assert.Contains("empty", error);
            Assert.False(File.Exists(refused));
            Assert.False(Utilities.ReadJournalingMailboxXmlFile(refused, ref account, ref description, ref smtp, ref initVector, ref key, ref userData, ref password, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void TextHelpersParseTargetsPathsServerNamesAndTheUser()
        {
            string target = "";
            // A UNC path with no credentials returns null and copies the path into target
            // unchanged.
            Assert.Null(Utilities.ParseJournalingTargetForCredentials(@"\\server\share", ref target));
            Assert.Equal(@"\\server\share", target);
            Assert.True(Utilities.IsFileSystemPath(@"C:\logs\journal"));
            Assert.True(Utilities.IsFileSystemPath(@"\\server\share"));
            Assert.False(Utilities.IsFileSystemPath("http://example.test/journal"));
            // Empty, "." and "localhost" in any case all become "localhost"; a leading double
            // backslash is stripped from a server name.
            Assert.Equal("localhost", Utilities.MassageServerName(""));
            Assert.Equal("localhost", Utilities.MassageServerName("."));
            Assert.Equal("localhost", Utilities.MassageServerName("LocalHost"));
            Assert.Equal("mail01", Utilities.MassageServerName(@"\\mail01"));
            Assert.Equal(Environment.UserDomainName + @"\" + Environment.UserName, Utilities.GetLoggedOnUser());
        }

        [Fact]
        public void StartExternalJobWaitsForTheExitCodeOrReportsAFailure()
        {
            int exitCode = -1;
            string error;
            // With the sixth argument true, the call waits and the shell's exit code 3 comes back
            // through the ref.
            Assert.True(Utilities.StartExternalJob("/bin/sh", m_Folder, "-c \"exit 3\"", false, ref exitCode, true, out error));
            Assert.Equal(3, exitCode);

            string marker = Path.Combine(m_Folder, "done");
            // With false, the call returns before the one-second sleep ends, so the marker doesn't
            // exist yet.
            Assert.True(Utilities.StartExternalJob("/bin/sh", m_Folder, "-c \"sleep 1; touch " + marker + "\"", false, ref exitCode, false, out error));
            Assert.False(File.Exists(marker));

            string spaced = Path.Combine(m_Folder, "with space");
            Directory.CreateDirectory(spaced);
            // A working folder with a space in its name must still run; error is passed as the
            // failure message.
            Assert.True(Utilities.StartExternalJob("/bin/sh", spaced, "-c \"exit 4\"", false, ref exitCode, true, out error), error);
            Assert.Equal(4, exitCode);

            // A program that doesn't exist returns false, with an error starting "Failed trying to
            // start process".
            Assert.False(Utilities.StartExternalJob(Path.Combine(m_Folder, "missing-program"), "", "", false, ref exitCode, true, out error));
            Assert.StartsWith("Failed trying to start process", error);
        }

        [Fact]
        public void WriteEventLogStoresTheEntryUnderTheProductsSource()
        {
            // A unique message lets the search find this entry among older ones.
            string message = "event " + Guid.NewGuid();
            Utilities.WriteEventLog(message, EventLogEntryType.Warning);

            using (EventLog log = new EventLog("Application"))
                Assert.Contains(log.Entries.Cast<EventLogEntry>(), e => e.Message == message && e.Source == "ADExport" && e.EntryType == EventLogEntryType.Warning);
        }

        [Fact]
        public void EmailsGoToTheSmtpServerAndAFailureIsReported()
        {
            List<string> received = new List<string>();
            // A local listener on the SMTP port; the server thread serves exactly two connections,
            // one for each email sent below.
            TcpListener listener = new TcpListener(IPAddress.Any, 25);
            listener.Start();
            Thread server = new Thread(() => ServeSmtp(listener, 2, received));
            server.Start();

            // Mono's SmtpClient has no default credentials, so the messages go with credentials.
            NetworkCredential credentials = new NetworkCredential("tool", "secret");
            CHtmlLog log = TestSupport.NewLog();
            string error;
            // The sixth argument is off, so this send goes without TLS; the tenth, which the TLS
            // part shows overrides certificate errors, is off too.
            Assert.True(Utilities.SendEmail("Body text", "localhost", "tool@example.test", new[] { "admin@example.test" }, "Export done",
                                            false, true, credentials, ref log, false, null, out error), error);
            Assert.True(Utilities.SendErrorEmail("Error text", "localhost", "tool@example.test", new[] { "admin@example.test" },
                                                 false, true, credentials, ref log, false, null, out error), error);
            // Join waits at most ten seconds. Stopping the listener afterwards leaves nothing on
            // the port, so the next send fails.
            server.Join(10000);
            listener.Stop();

            Assert.Equal(2, received.Count);
            // The first message carries the subject, the body and an originating server line; the
            // error email instead names this machine in a "Debug from:" line.
            Assert.Contains("Subject: Export done", received[0]);
            Assert.Contains("Body text", received[0]);
            Assert.Contains("Originating Server: " + Environment.MachineName, received[0]);
            Assert.Contains("Debug from: " + Environment.MachineName, received[1]);

            Assert.False(Utilities.SendEmail("Body text", "localhost", "tool@example.test", new[] { "admin@example.test" }, "Export done",
                                             false, true, credentials, ref log, false, null, out error));
            // The failure is returned in error and also written, with the same text, to the text
            // log and the event log.
            Assert.StartsWith("Unable to send email message", error);
            Assert.Contains("Unable to send email message", File.ReadAllText(log.FQLogFilenameText));
            using (EventLog eventLog = new EventLog("Application"))
                Assert.Contains(eventLog.Entries.Cast<EventLogEntry>(), e => e.Message == error);

            // Over TLS, a self-signed certificate that nothing trusts is refused unless the caller
            // overrides certificate errors.
            string pfx = Path.Combine(m_Folder, "smtp.pfx");
            // A self-signed certificate named for this machine, with an unencrypted key, valid for
            // one day, written into the test folder as RunOpenSsl's working directory.
            RunOpenSsl("req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=" + Environment.MachineName + " -keyout key.pem -out cert.pem");
            // Bundles key and certificate into a PFX with an empty password, matching the "" given
            // to X509Certificate2; the SHA1 and 3DES protections are named explicitly instead of
            // left to openssl's defaults.
            RunOpenSsl("pkcs12 -export -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -inkey key.pem -in cert.pem -out " + pfx);
            X509Certificate2 certificate = new X509Certificate2(pfx, "");
            listener = new TcpListener(IPAddress.Any, 25);
            listener.Start();
            received.Clear();
            // Two connections again: the first send doesn't override certificate errors, so its
            // handshake fails and the server ends that connection. The second overrides them and
            // delivers, hence the single message.
            server = new Thread(() => ServeSmtp(listener, 2, received, certificate));
            server.Start();
            Assert.False(Utilities.SendEmail("Body text", "localhost", "tool@example.test", new[] { "admin@example.test" }, "Export done",
                                             true, true, credentials, ref log, false, null, out error));
            Assert.True(Utilities.SendEmail("Body text", "localhost", "tool@example.test", new[] { "admin@example.test" }, "Export done",
                                            true, true, credentials, ref log, true, null, out error), error);
            server.Join(10000);
            listener.Stop();
            Assert.Single(received);
        }

        private void RunOpenSsl(string arguments)
        {
            using (Process openssl = Process.Start(new ProcessStartInfo("openssl", arguments) { WorkingDirectory = m_Folder, UseShellExecute = false, RedirectStandardError = true }))
            {
                // Standard error is read to its end before waiting, so openssl can't block on a
                // full pipe; a non-zero exit fails the test.
                openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
                Assert.Equal(0, openssl.ExitCode);
            }
        }

        /// <summary>
        /// A small SMTP server: answers each command and keeps each message's DATA; with a
        /// certificate it offers STARTTLS and goes on over TLS (a client that refuses the
        /// certificate ends that connection).
        /// </summary>
        private static void ServeSmtp(TcpListener listener, int messages, List<string> received, X509Certificate2 certificate = null)
        {
            // Each pass serves one connection until QUIT, the client closing, or a failed TLS
            // handshake.
            for (int n = 0; n < messages; n++)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    Stream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                    writer.WriteLine("220 test SMTP");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // Upper-cased so commands match whatever case the client uses.
                        string command = line.ToUpperInvariant();
                        // STARTTLS is offered only with a certificate and only before TLS is up;
                        // after the switch, EHLO falls through to the plain "250 ok".
                        if (command.StartsWith("EHLO") && certificate != null && !(stream is SslStream))
                        {
                            writer.WriteLine("250-test");
                            writer.WriteLine("250 STARTTLS");
                        }
                        else if (command.StartsWith("STARTTLS"))
                        {
                            writer.WriteLine("220 go ahead");
                            SslStream tls = new SslStream(stream);
                            try
                            {
                                // A client that refuses the certificate makes the handshake throw.
                                // Breaking out ends the connection, which still counts as one of
                                // messages.
                                tls.AuthenticateAsServer(certificate);
                            }
                            catch (Exception)
                            {
                                break;
                            }
                            stream = tls;
                            // A new reader and writer over the TLS stream, since the old ones
                            // would go on reading and writing plaintext on the raw socket.
                            reader = new StreamReader(stream, Encoding.ASCII);
                            writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                        }
                        else if (command.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 go ahead");
                            StringBuilder data = new StringBuilder();
                            // Collects lines until a lone "." or the end of the stream; the
                            // closing dot isn't kept.
                            while ((line = reader.ReadLine()) != null && line != ".")
                                data.AppendLine(line);
                            // The list is shared with the test thread, which reads it only after
                            // Join.
                            received.Add(data.ToString());
                            writer.WriteLine("250 queued");
                        }
                        else if (command.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                        {
                            // Any other command, such as MAIL, RCPT or a plain EHLO, is answered
                            // "250 ok".
                            writer.WriteLine("250 ok");
                        }
                    }
                }
            }
        }
    }
}
