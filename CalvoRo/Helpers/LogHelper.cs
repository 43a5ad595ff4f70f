/*
 * Appends timestamped lines to a per-day text file in a Log Files folder under the application's
 * base directory, creating the folder on first use. Both overloads build the same path, open the
 * file in append mode so earlier entries are kept, and write one line prefixed with the current
 * local time. Any failure on the way, such as a locked file or missing permissions, is swallowed,
 * so logging never throws to its caller and a lost entry goes unnoticed.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CalvoRo.Helpers;
public class LogHelper
{

    #region WriteLog
    /// <summary>
    /// Date wise Logger
    /// 
    /// How To Use:
    /// LogHelper.LogWrite("Any Error");
    /// LogHelper.LogWrite(Ex);
    /// </summary>
    public static void LogWrite(string strLog)
    {
        try
        {
            // The name comes from today's date in day-month-year order, so every call on one
            // calendar day writes to the same file.
            string logName = "Log Files\\Log-" + DateTime.Today.ToString("dd-MM-yyyy") + ".txt";
            string sLogFormat = AppContext.BaseDirectory + logName;

            FileInfo oFileInfo = new FileInfo(sLogFormat);
            DirectoryInfo oDirectoryInfo = new DirectoryInfo(oFileInfo.DirectoryName);
            if (!oDirectoryInfo.Exists)
            {
                oDirectoryInfo.Create();
            }

            // Append creates the file when it is missing and otherwise writes after its existing
            // content.
            using (FileStream oFileStream = new FileStream(sLogFormat, FileMode.Append))
            {
                using (StreamWriter oStreamWriter = new StreamWriter(oFileStream))
                {
                    oStreamWriter.WriteLine(DateTime.Now.ToString() + ": " + strLog);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public static void LogWrite(Exception ex)
    {
        try
        {
            string logName = "Log Files\\Log-" + DateTime.Today.ToString("dd-MM-yyyy") + ".txt";
            string sLogFormat = AppContext.BaseDirectory + logName;

            FileInfo oFileInfo = new FileInfo(sLogFormat);
            DirectoryInfo oDirectoryInfo = new DirectoryInfo(oFileInfo.DirectoryName);
            if (!oDirectoryInfo.Exists)
                oDirectoryInfo.Create();


            using (FileStream oFileStream = new FileStream(sLogFormat, FileMode.Append))
            using (StreamWriter oStreamWriter = new StreamWriter(oFileStream))
            {
                // The exception's type, message and stack trace, with those of its inner exceptions.
                oStreamWriter.WriteLine(DateTime.Now.ToString() + ": " + ex);
            }

        }
        catch (Exception)
        {
        }
    }
    #endregion
}
