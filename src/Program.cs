/*
 * On the first run, creates the data file's folder and copies the AppDB.xml shipped beside the
 * executable into it, then runs the main form.
 */
using System;
using System.IO;
using System.Windows.Forms;

using BelvaTo.Common;

namespace BelvaTo
{
    /// <summary>
    /// アプリケーションのエントリポイント
    /// </summary>
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // 初回起動時はプログラムと一緒に配布した既定のデータストアをコピーする
            if (!File.Exists(Utils.GetAppDbPath()))
            {
                // Does nothing if the folder already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(Utils.GetAppDbPath()));
                // Runs only when the target is missing, so the user's existing data is never
                // overwritten.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppDB.xml"), Utils.GetAppDbPath());
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
