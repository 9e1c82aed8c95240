using System;
using System.IO;
using System.Configuration;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Linq;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Management;
using System.ServiceProcess;
using System.Xml.Schema;
using System.Security.Principal;


namespace ConfigData
{
	public static class Globals
	{
      public const string PRODUCT_NAME = "AD Export Tool";
      public const string COMPANY_NAME = "Ralrevio Systems";

      public enum ErrorPriorityValues { Low, Medium, High };

      public const string EVENT_LOG_SOURCE = "ADExport";
      public const int SERVER_TIMEOUT_IN_SECS_DEFAULT = 20;       // The LDAP server timeout value (in seconds)
      public const int SERVER_PAGE_TIMEOUT_IN_SECS_DEFAULT = 10;  // The time-out value (in seconds) for a paged search request.
      public const int SERVER_PAGE_SIZE_DEFAULT = 1000;            // The OU Exchange Mailbox search size for each page of entries to return.


      /// <summary>
      /// Accepts only unsigned digit strings, so "-5" or " 5" are not integers here.
      /// </summary>
      private static Regex _isNumber = new Regex(@"^\d+$");

      /// <summary>
      /// This static function tries to get a configuration value from the app.config file.
      /// If a null/blank value is found, then the default value is returned to the caller.
      /// </summary>
      public static string GetAppConfigValue_AsString(string valueName, string defaultValue)
      {
         try
         {
            // A missing key and a failed configuration read both give the default; no exception
            // reaches the caller.
            object value = ConfigurationManager.AppSettings[valueName];

            if (value == null)
               return defaultValue;

            string parametric = value.ToString();
            if (!string.IsNullOrEmpty(parametric))
               return parametric;

            return defaultValue;
         }
         catch
         {
            return defaultValue;
         }
      }

      /// <summary>
      /// This static function tries to get a configuration value from the app.config file.
      /// Null/blank values return the default value.  "YES" (case insensitive) is treated as
      /// Boolean true and "NO" as Boolean false; other values are converted as Booleans.
      /// </summary>
      public static bool GetAppConfigValue_AsBoolean(string valueName, bool defaultValue)
      {
         try
         {
            // The default is passed in as "True" or "False" text, so a missing key ends in
            // Convert.ToBoolean and gives the default back.
            string stringValue = GetAppConfigValue_AsString(valueName, defaultValue.ToString());

            // try to convert these into "YES" or "NO"...
            if ("yesno".Contains(stringValue.ToLower()))
            {
               if (stringValue.StartsWith("yes", StringComparison.CurrentCultureIgnoreCase))
                  return true;

               return false;
            }

            // Text other than true or false makes this throw, and the default is returned instead.
            return Convert.ToBoolean(stringValue);
         }
         catch
         {
            return defaultValue;
         }
      }

      public static int GetAppConfigValue_AsInteger(string valueName, int defaultValue)
      {
         try
         {
            string stringValue = GetAppConfigValue_AsString(valueName, defaultValue.ToString());

            // Digit-only text past Int32.MaxValue, such as "3000000000", overflows in
            // Convert.ToInt32, and the default is returned.
            if (Globals.IsInteger(stringValue))
               return Convert.ToInt32(stringValue);
         }
         catch
         {
            // will return the default value if we get here
         }

         return defaultValue;
      }


      /*
       * The c:\Program Files (x86)/ on a 64 bit machine, or c:\Program Files on a 32 bit machine,
       * folder should always exist as well as "Common Files"
      */
      public static string ConstructHomeFolder(DriveInfo driveLetter, bool bAppendPathChar)
      {
         string szPartialPathChar = new string(Path.DirectorySeparatorChar, 1);

         // get the drive letter... if unknown then get the drive where Windows is installed...
         DriveInfo theDrive = driveLetter;
         // A null drive selects the drive that holds the system directory, such as "C:\".
         if (theDrive == null)
            theDrive = new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory));

         string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

         // this regex checks for an alphabetic drive letter followed by a colon and a backslash character...
         Regex testRegex = new Regex("^[A-za-z]:\\\\");
         // A leading drive root is replaced by the chosen drive, so "C:\Program Files" on drive D
         // becomes "D:\Program Files".
         if (testRegex.IsMatch(programFilesPath.Substring(0, 3)))
            programFilesPath = theDrive.ToString() + programFilesPath.Substring(3);

         // programFilesPath is rooted, so Path.Combine drops the drive prefix and keeps
         // programFilesPath\company\product.
         string installLocation = Path.Combine(theDrive.ToString(),
                                               Path.Combine(programFilesPath,
                                               Path.Combine(COMPANY_NAME,
                                               PRODUCT_NAME
                                          )));

         if (bAppendPathChar)
         {
            // be sure the path ends in a path character
            if (!installLocation.EndsWith(szPartialPathChar))
               installLocation += new string(Path.DirectorySeparatorChar, 1);
         }
         else
         {
            // be sure the path does not end in a path character
            installLocation.TrimEnd(new char[1] { Path.DirectorySeparatorChar });
         }

         return installLocation;
      }

      /// <summary>
      /// A null value throws ArgumentNullException from Regex.Match.
      /// </summary>
      public static bool IsInteger(string theValue)
      {
         Match m = _isNumber.Match(theValue);

         return m.Success;
      }

	}
}
