/*
 * Static helpers for the tool: splitting a target string into a path and an optional
 * "(user:password)" credential, testing whether a string is shaped like a file system path,
 * reading and writing an XML file of account values, starting an external process, writing to the
 * Windows event log, and sending SMTP mail with custom certificate checks. The mail methods and
 * the certificate callback share two static fields, m_Log and m_bOverrideCertificateErrors, which
 * each send call overwrites; the logger and the callback therefore act on whatever the latest send
 * call set. The XML reader expects the exact element order the writer produces, so the two must
 * change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Net;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Data.Sql;
using System.Runtime;
using System.Threading;
using System.Net.NetworkInformation;
using System.Security.Principal;
using System.Management;
using System.Security.Authentication;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

using HtmlLogging;

/// <summary>
/// Values passed as the beep kind to the MessageBeep import below; the enum is marshalled as its
/// integer value.
/// </summary>
public enum BeepType
{
   SimpleBeep = -1,
   IconAsterisk = 0x00000040,
   IconExclamation = 0x00000030,
   IconHand = 0x00000010,
   IconQuestion = 0x00000020,
   Ok = 0x00000000
}


namespace ConfigData
{
   public static class Utilities
   {
      /// <summary>
      /// Platform invoke into user32, so this call works only on Windows.
      /// </summary>
      [DllImport("user32.dll")]
      public static extern bool MessageBeep(BeepType beepType);

      /// <summary>
      /// Written by SendEmailAux on every send and read by CertificateValidationCallback; while
      /// true, every server certificate is accepted.
      /// </summary>
      private static bool m_bOverrideCertificateErrors = false;
      /// <summary>
      /// Stays null until a send method stores the caller's log; until then LocalLog writes to the
      /// console instead.
      /// </summary>
      private static CHtmlLog m_Log = null;


      public static NetworkCredential ParseJournalingTargetForCredentials(string sTarget, ref string sTargetOnly)
      {
         // Defaults the out path to the whole input, so it is returned unchanged when the pattern
         // finds no "(" to split on.
         sTargetOnly = sTarget;
         NetworkCredential Credentials = null;
         // The greedy target group backtracks to the last "(", which must open the credential
         // group; a "user:password" inside it is optional. For "\\srv\share (bob:pw)" the target
         // is "\\srv\share " and the credential is "(bob:pw)". The leading ^ allows at most one
         // match.
         Regex r = new Regex("((?<target>^(.+))\\s*(?<credential>\\((.+\\:.+\\))?))", RegexOptions.IgnoreCase);
         MatchCollection match = r.Matches(sTarget);
         if (match.Count == 1)
         {
            Match m = match[0];
            if (m != null)
            {
               sTargetOnly = m.Groups["target"].Value.Trim();
               string credentialPortion = m.Groups["credential"].Value;
               if (!string.IsNullOrEmpty(credentialPortion))
               {
                  // Strips the surrounding parentheses and splits on ':'; a password or user name
                  // containing another ':' gives three or more parts, and then no credential is
                  // built.
                  string sCredential = credentialPortion.Trim(new char[2] { '(', ')' });
                  string[] sParsedCredential = sCredential.Split(new char[] { ':' });
                  if (sParsedCredential.Length == 2)
                     Credentials = new NetworkCredential(sParsedCredential[0], sParsedCredential[1]);
               }
            }
         }

         return Credentials;

      }

      /// <summary>
      /// Determines if a character string is a file system path...
      /// Will not match a URL / UNC Network Path
      /// </summary>
      /// <param name="targetPath"></param>
      /// <returns></returns>
      public static bool IsFileSystemPath(string targetPath)
      {
         string szCleanedTarget = "";
         // A credential suffix is removed first, so "C:\out (bob:pw)" is validated as "C:\out".
         NetworkCredential networkCredential = ParseJournalingTargetForCredentials(targetPath, ref szCleanedTarget);
         if (networkCredential != null)
         {
            // indeed UNC with credentials
            const string regexPathValidation = @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>|]*))+)$";
            return Regex.IsMatch(szCleanedTarget, regexPathValidation);
         }

         const string regexPathValidation2 = @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>|]*))+)$";
         // With no credential found, the raw input is tested with the same pattern.
         return Regex.IsMatch(targetPath, regexPathValidation2);
      }


      /// <summary>
      /// generic logger in case we don't get a reference to the calling class' log
      /// </summary>
      /// <param name="msg"></param>
      private static void LocalLog(LogLevel logLevel, string logMessage)
      {
         // Falls back to the console when no send method has stored a log yet.
         if (m_Log != null)
            m_Log.LogMessage(logLevel, logMessage);
         else
            Console.WriteLine(logMessage);
      }

      /// <summary>
      /// Static function to read information from a journaling exchange mailbox XML file
      /// that contains EWS account information...
      /// </summary>
      public static bool ReadJournalingMailboxXmlFile(string fileName,
                                                      ref string accountUsername,
                                                      ref string accountDescription,
                                                      ref string smtpAddress,
                                                      ref string initVector,
                                                      ref string securityKey,
                                                      ref string userData,
                                                      ref string decryptedPassword,
                                                      out string strErrorMessage)
      {
         // Cleared up front so callers see an empty message on success.
         strErrorMessage = "";

         try
         {
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);

            using (XmlTextReader reader = new XmlTextReader(fileStream))
            {
               // With no resolver set, external resources referenced by the file are not fetched.
               reader.XmlResolver = null;

               // Each ReadStartElement throws if the next element has another name, so the file
               // must follow the writer's order exactly; the exception becomes a false return. Ref
               // values already read before a failure stay overwritten.
               reader.ReadStartElement("TTCEMJ-EWSSecurityInfo");
               reader.ReadStartElement("Account");
               // Only the account name, description and SMTP address are trimmed; the vector, key,
               // user data and password are kept exactly as stored.
               accountUsername = reader.ReadString().Trim();
               reader.ReadEndElement();

               reader.ReadStartElement("AccountDescription");
               accountDescription = reader.ReadString().Trim();
               reader.ReadEndElement();

               reader.ReadStartElement("AccountSMTPAddress");
               smtpAddress = reader.ReadString().Trim();
               reader.ReadEndElement();

               reader.ReadStartElement("InitVector");
               initVector = reader.ReadString();
               reader.ReadEndElement();

               reader.ReadStartElement("Key");
               securityKey = reader.ReadString();
               reader.ReadEndElement();

               reader.ReadStartElement("UserData");
               userData = reader.ReadString();
               reader.ReadEndElement();

               reader.ReadStartElement("DecryptedPassword");
               decryptedPassword = reader.ReadString();
               reader.ReadEndElement();
            }

            // Reached only when every element was read in order.
            fileStream.Close();

            return true;
         }
         catch (Exception err)
         {
            strErrorMessage = err.Message;
            return false;
         }
      }

      /// <summary>
      /// Static function to write out an XML file containing EWS account information
      /// </summary>
      public static bool WriteJournalingMailboxXmlFile(string fileName,
                                                      string accountUsername,
                                                      string accountDescription,
                                                      string smtpAddress,
                                                      string initVector,
                                                      string securityKey,
                                                      string userData,
                                                      string decryptedPassword,
                                                      out string strErrorMessage)
      {
         strErrorMessage = "";

         // The description is the only value allowed to be null or empty; any other missing value
         // stops the write before the file is touched.
         if (string.IsNullOrEmpty(accountUsername) || string.IsNullOrEmpty(smtpAddress) || string.IsNullOrEmpty(initVector) ||
            string.IsNullOrEmpty(securityKey) || string.IsNullOrEmpty(userData) || string.IsNullOrEmpty(decryptedPassword))
         {
            strErrorMessage = "One or more required data values are empty - file cannot be written.";
            return false;
         }

         try
         {
            using FileStream fileStream = File.Open(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            using XmlTextWriter xmlWriter = new XmlTextWriter(fileStream, null);

            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            xmlWriter.WriteStartDocument();

            xmlWriter.WriteStartElement("TTCEMJ-EWSSecurityInfo");

            xmlWriter.WriteStartElement("Account");
            xmlWriter.WriteString(accountUsername);
            // Full end elements always write a separate closing tag, even for an empty
            // description, which matches the reader's ReadStartElement / ReadEndElement pairing.
            xmlWriter.WriteFullEndElement();

            xmlWriter.WriteStartElement("AccountDescription");
            xmlWriter.WriteString(accountDescription);
            xmlWriter.WriteFullEndElement();

            xmlWriter.WriteStartElement("AccountSMTPAddress");
            xmlWriter.WriteString(smtpAddress);
            xmlWriter.WriteFullEndElement();

            // The element order here must match the read order in ReadJournalingMailboxXmlFile.
            xmlWriter.WriteStartElement("InitVector");
            xmlWriter.WriteString(initVector);
            xmlWriter.WriteFullEndElement();

            xmlWriter.WriteStartElement("Key");
            xmlWriter.WriteString(securityKey);
            xmlWriter.WriteFullEndElement();

            xmlWriter.WriteStartElement("UserData");
            xmlWriter.WriteString(userData);
            xmlWriter.WriteFullEndElement();

            xmlWriter.WriteStartElement("DecryptedPassword");
            xmlWriter.WriteString(decryptedPassword);
            xmlWriter.WriteFullEndElement();

            // Closes the root element opened before the account values.
            xmlWriter.WriteFullEndElement();        // "TTCEMJ-EWSSecurityInfo"

            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();

            xmlWriter.Close();
            fileStream.Close();

            return true;
         }
         catch (Exception err)
         {
            strErrorMessage = err.Message;
            return false;
         }
      }


      /// <summary>
      /// Generic static function to spawn an application...
      /// </summary>
      public static bool StartExternalJob(string strFilename,
                                          string strWorkingDirectory,
                                          string strParameters,
                                          bool bShowWindow,
                                          ref int processExitCode,
                                          bool bWait,
                                          out string ErrorMessage)
      {
         ErrorMessage = "";
         // Stays 0 when the method returns without waiting or fails to start the process.
         processExitCode = 0;

         using Process p = new Process();

         // Shell execute means output cannot be redirected, so both redirect flags must stay
         // false.
         p.StartInfo.UseShellExecute = true;
         p.StartInfo.RedirectStandardOutput = false;     // cannot support both redirect and UseShellExecute...
         p.StartInfo.RedirectStandardError = false;      // cannot support both redirect and UseShellExecute...
         if (strWorkingDirectory != null && strWorkingDirectory.Length > 0)
         {
            // Quotes are trimmed only when the directory has a space and is not quoted at both
            // ends: "\"C:\My Dir" becomes C:\My Dir, while a path quoted at both ends is used as
            // given.
            if ((strWorkingDirectory.Contains(" ")) && ((!strWorkingDirectory.StartsWith("\"")) || (!strWorkingDirectory.EndsWith("\""))))
               p.StartInfo.WorkingDirectory = strWorkingDirectory.Trim('"');
            else
               p.StartInfo.WorkingDirectory = strWorkingDirectory;
         }

         p.StartInfo.WindowStyle = bShowWindow ? ProcessWindowStyle.Normal : ProcessWindowStyle.Hidden;
         p.StartInfo.FileName = strFilename;
         p.StartInfo.Arguments = strParameters;

         System.Diagnostics.Trace.WriteLine(string.Format("Filename to load: {0}", strFilename));
         System.Diagnostics.Trace.WriteLine(string.Format("Arguments: {0}", strParameters));
         System.Diagnostics.Trace.WriteLine(string.Format("Working Directory: {0}", p.StartInfo.WorkingDirectory));

         try
         {
            // A start failure becomes a false return with the file name and the exception message.
            p.Start();
         }
         catch (Exception err)
         {
            ErrorMessage = string.Format("Failed trying to start process '{0}'.  {1}.", strFilename, err.Message);
            return false;
         }

         // Fire-and-forget: returns as soon as the process has started.
         if (!bWait)
            return true;

         // Polls every 250 ms with no timeout, so the caller blocks until the child process exits.
         do
         {
            Thread.Sleep(250);      // give it a small rest between checks...
         } while (!p.HasExited);

         // The exit code is read before Close releases the process handle.
         processExitCode = p.ExitCode;
         p.Close();

         return true;
      }

      /// <summary>
      /// Writes an event to the Windows event log
      /// </summary>
      public static void WriteEventLog(string strMessage, EventLogEntryType entryType)
      {

         // Traced first, so the message is recorded even if the event log calls below throw; this
         // method catches nothing.
         System.Diagnostics.Trace.WriteLine(strMessage);

         // Registers the source under the Application log on first use; creating a source normally
         // needs administrative rights.
         if (!System.Diagnostics.EventLog.SourceExists(Globals.EVENT_LOG_SOURCE))
            System.Diagnostics.EventLog.CreateEventSource(Globals.EVENT_LOG_SOURCE, "Application");

         EventLog evLog = new EventLog();

         evLog.Source = Globals.EVENT_LOG_SOURCE;
         evLog.WriteEntry(strMessage, entryType);
      }

      /// <summary>
      /// Sends and email 
      /// </summary>
      public static bool SendEmail(string emailMessage,
                                   string mailServerName,
                                   string sender,
                                   string[] recipients,
                                   string subject,
                                   bool useSSL,
                                   bool serverRequiresAuthentication,
                                   NetworkCredential credentials,
                                   ref CHtmlLog theLog,
                                   bool bOverrideCertificateErrors,
                                   List<string> attachmentsList,
                                   out string errorMessage)
      {
         errorMessage = "";

         // Stores the caller's log in shared state for LocalLog and the certificate callback.
         m_Log = theLog;

         // A case-insensitive "localhost" is replaced by the machine name before connecting.
         if (string.Compare("localhost", mailServerName, true) == 0)
            mailServerName = Environment.MachineName;

         // Appends a blank line and the sender machine: "Disk full" on SRV01 becomes "Disk full",
         // a blank line, then "Originating Server: SRV01".
         string sBodyText = string.Format("{0}{1}{2}Originating Server: {3}",
                                          emailMessage, Environment.NewLine, Environment.NewLine, Environment.MachineName);

         // A null subject is sent as an empty string.
         bool result = SendEmailAux(mailServerName, sender, recipients,
                                 subject == null ? "" : subject, sBodyText, useSSL,
                                 serverRequiresAuthentication, credentials,
                                 ref theLog, bOverrideCertificateErrors, attachmentsList, out errorMessage);

         return result;
      }

      /// <summary>
      /// Sends and email containing debug logging information
      /// </summary>
      public static bool SendErrorEmail(string emailMessage,
                                       string mailServerName,
                                       string sender,
                                       string[] recipients,
                                       bool useSSL,
                                       bool serverRequiresAuthentication,
                                       NetworkCredential credentials,
                                       ref CHtmlLog theLog,
                                       bool bOverrideCertificateErrors,
                                       List<string> attachmentsList,
                                       out string errorMessage)
      {
         errorMessage = "";

         m_Log = theLog;

         if (string.Compare("localhost", mailServerName, true) == 0)
            mailServerName = Environment.MachineName;

         string sBodyText = string.Format("{0}{1}{2}Originating Server: {3}",
                                     emailMessage, Environment.NewLine, Environment.NewLine, Environment.MachineName);

         // Same flow as SendEmail except that the subject is fixed and carries the machine name.
         bool result = SendEmailAux(mailServerName, sender, recipients,
                                    string.Format("WELTERIX Exchange Message Journaling Debug from: {0}", Environment.MachineName),
                                    sBodyText, useSSL,
                                    serverRequiresAuthentication, credentials,
                                    ref theLog, bOverrideCertificateErrors, attachmentsList,
                                    out errorMessage);

         return result;
      }


      private static bool SendEmailAux(string strMailserver,
                                       string strFrom,
                                       string[] strTo,
                                       string strSubject,
                                       string strBody,
                                       bool useSSL,
                                       bool serverRequiresAuthentication,
                                       NetworkCredential credentials,
                                       ref CHtmlLog theLog,
                                       bool bOverrideCertificateErrors,
                                       List<string> attachmentsList,
                                       out string errorMessage)
      {
         errorMessage = "";
         m_Log = theLog;
         // Stored so CertificateValidationCallback, which receives no caller arguments, can see
         // the override.
         m_bOverrideCertificateErrors = bOverrideCertificateErrors;

         String strLastError = "";

         try
         {
            using (MailMessage objMessage = new MailMessage())
            {
               objMessage.From = new MailAddress(strFrom);
               objMessage.Subject = strSubject;
               objMessage.Body = strBody;

               MailAddressCollection objRecipients = objMessage.To;
               // Each string is parsed as an address; a null array or a malformed address throws
               // and is handled by the catch below.
               foreach (string sTo in strTo)
                  objRecipients.Add(sTo);


               if ((attachmentsList != null) && (attachmentsList.Count > 0))
               {
                  foreach (string filename in attachmentsList)
                  {
                     // Each attachment file is opened here, so a missing file fails the whole
                     // send.
                     Attachment emailAttachment = new Attachment(filename);
                     objMessage.Attachments.Add(emailAttachment);
                  }
               }


               // https://docs.microsoft.com/en-us/dotnet/api/system.net.servicepointmanager.servercertificatevalidationcallback?view=netframework-4.7.2
               System.Net.ServicePointManager.ServerCertificateValidationCallback =
                new System.Net.Security.RemoteCertificateValidationCallback(CertificateValidationCallback);

               SmtpClient smtpClient = new SmtpClient(strMailserver);
               // Explicit credentials are used only when given and the server needs
               // authentication; otherwise the process's default credentials are sent.
               if ((credentials != null) && (serverRequiresAuthentication))
               {
                  smtpClient.UseDefaultCredentials = false;
                  smtpClient.Credentials = credentials;
               }
               else
                  smtpClient.UseDefaultCredentials = true;

               // SSL is on only when authentication is required and useSSL is true; with
               // authentication off, useSSL is ignored.
               smtpClient.EnableSsl = serverRequiresAuthentication ? useSSL : false;
               smtpClient.Send(objMessage);

               // return the status of the operation...
               return true;
            }
         }
         catch (Exception err)
         {
            // err.ToString() includes the exception type and stack trace, so the message is long;
            // it is written to the log and the event log.
            strLastError = string.Format("Unable to send email message - {0}.", err.ToString());
            LocalLog(LogLevel.Error, strLastError);
            WriteEventLog(strLastError, EventLogEntryType.Error);
         }

         // On success this line is never reached, so errorMessage stays empty.
         errorMessage = strLastError;

         return false;
      }

      private static bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) 
      { 
         // If the certificate is a valid, signed certificate, return true. 
         if (sslPolicyErrors == SslPolicyErrors.None || m_bOverrideCertificateErrors)
            return true;

         // If the only errors are in the certificate chain, look at each error to determine the cause; a host name mismatch is refused below. 
         if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors)
         {
            // Every chain status must be NoError; the first error entry rejects the certificate.
            if (chain != null && chain.ChainStatus != null) 
            { 
               foreach (X509ChainStatus status in chain.ChainStatus) 
               {
                  // Subject equal to Issuer marks a self-signed certificate.
                  if ((certificate.Subject == certificate.Issuer) && (status.Status == X509ChainStatusFlags.UntrustedRoot))
                  {
                     // A self-signed certificate with an untrusted root is refused unless the caller overrides certificate errors.
                     return false;
                  }
                  else
                  {
                     if (status.Status != X509ChainStatusFlags.NoError)
                     {
                        // If there are any other errors in the certification chain, the certificate is invalid, so the method returns false.
                        LocalLog(LogLevel.Warning, String.Format("!! Chain Debug status='{0}', statusInformation='{1}'", status.Status.ToString(), status.StatusInformation));
                        return false; 
                     }
                  }
               } 
            }

            // Reached when no status entry reported an error, including an empty status list.
            return true;
         } 
         else 
         {
            // In all other cases, return false.
            return false; 
         }
      }

      public static string GetVersionString(Version myVersion)
      {
         string szVersion = "< Unknown Version >";

         // A major version of 0 reads as a beta: 0.9.3 gives "Beta 9.03", while 2.1.5 gives
         // "v2.01.05". The revision number is never shown, and a null version throws.
         if (myVersion.Major == 0)
            szVersion = string.Format("Beta {0}.{1}", myVersion.Minor, myVersion.Build.ToString("00"));
         else
            szVersion = string.Format("v{0}.{1}.{2}", myVersion.Major, myVersion.Minor.ToString("00"), myVersion.Build.ToString("00"));

         return szVersion;
      }

      public static string GetLoggedOnUser()
      {
         return string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
      }

      public static string MassageServerName(string serverName)
      {
         // Null, empty, "." and any casing of "localhost" all normalize to "localhost".
         if (string.IsNullOrEmpty(serverName))
            return "localhost";

         if ((serverName == ".") || (string.Compare(serverName, "localhost", true) == 0))
            return "localhost";

         // Only backslashes are trimmed: "\\SRV01" becomes "SRV01", and surrounding spaces are
         // kept.
         return serverName.Trim(new char[1] { '\\' });
      }

   }
}
