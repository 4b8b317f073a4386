/*
 * Shared test setup. StandIn runs a Python server script on two free ports as an xUnit collection
 * fixture and exposes the updates it records. Ui runs every test body on one STA thread, drives
 * forms through private fields by reflection, writes host stores and waits for Form1's background
 * work. Tests register dialog handlers with WhenOpen before the click that opens a dialog, and Run
 * rethrows the first exception from the body or such a handler. Parallel tests are disabled
 * because the UI thread, the error slot and XDG_CONFIG_HOME are process-wide.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using BelvaTo;
using BelvaTo.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvaTo.Tests
{
    /// <summary>
    /// stubs/onamae_server.py (お名前.com の2つのサーバーの代用品) を空いているポートで起動する
    /// </summary>
    public class StandIn : IDisposable
    {
        /// <summary>
        /// Chosen by FreePort at construction and passed to the script on its command line.
        /// </summary>
        public int IpPort { get; } = FreePort();
        public int UpdatePort { get; } = FreePort();
        /// <summary>
        /// A unique temp file the script writes with one "host address" line per update.
        /// </summary>
        public string Records { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        private readonly Process process;

        public StandIn()
        {
            // Resolved relative to the test binary's directory.
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/onamae_server.py"));
            this.process = Process.Start(new ProcessStartInfo("python3",
                string.Format("\"{0}\" --ip-port {1} --update-port {2} --records \"{3}\"", script, this.IpPort, this.UpdatePort, this.Records))
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocking here keeps every test from connecting before the script is ready.
            this.process.StandardOutput.ReadLine();     // 待ち受けを始めると1行出力する
        }

        public static int FreePort()
        {
            // Port 0 lets the system assign a free loopback port; the listener is stopped again at
            // once and only the number is returned.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>記録ファイルの内容 (ホスト名 -> アドレス)。読んだ後は消して次の実行に備える</summary>
        public Dictionary<string, string> TakeRecords()
        {
            // No file means no update since the last take.
            if (!File.Exists(this.Records)) return new Dictionary<string, string>();
            // Each line splits on spaces into host and address; a host recorded twice would make
            // ToDictionary throw on the duplicate key.
            Dictionary<string, string> records = File.ReadAllLines(this.Records).Select(l => l.Split(' ')).ToDictionary(a => a[0], a => a[1]);
            // Deleting the file makes the next call start empty.
            File.Delete(this.Records);
            return records;
        }

        public void Dispose()
        {
            this.process.Kill();
        }
    }

    /// <summary>
    /// The collection name matches both test classes, so xUnit creates a single StandIn for them.
    /// </summary>
    [CollectionDefinition("DDNS")]
    public class DdnsCollection : ICollectionFixture<StandIn>
    {
    }

    public static class Ui
    {
        /// <summary>
        /// First exception from a test body or a WhenOpen handler; Run resets it before each test.
        /// </summary>
        private static ExceptionDispatchInfo error;
        /// <summary>
        /// Created on first use of Ui, which also starts the UI thread.
        /// </summary>
        private static readonly BlockingCollection<Action> work = StartUiThread();

        /// <summary>
        /// 画面を扱うスレッドを1本だけ起動する。Mono の WindowsFormsSynchronizationContext は
        /// 最初にコントロールを作ったスレッドへ送るため、すべての画面をこのスレッドで扱う
        /// </summary>
        private static BlockingCollection<Action> StartUiThread()
        {
            BlockingCollection<Action> queue = new BlockingCollection<Action>();
            // Runs queued actions one at a time; as a background thread it does not keep the
            // process alive.
            Thread thread = new Thread(() => { foreach (Action action in queue.GetConsumingEnumerable()) action(); }) { IsBackground = true };
            // Must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        /// <summary>テスト本体を画面のスレッドで実行し、終わるまで待つ</summary>
        public static void Run(Action body)
        {
            error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // Queued to the UI thread; finally releases the waiting test thread even when the
                // body throws.
                work.Add(() =>
                {
                    try { body(); }
                    catch (Exception ex) { error = error ?? ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            // Rethrows with the original stack trace, whichever came first of the body's exception
            // and a handler's.
            if (error != null) error.Throw();
        }

        public static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Pumps messages between checks so the form can process events on this thread, and
            // gives up after 60 seconds.
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(60)) throw new TimeoutException("条件が満たされませんでした。");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>型名が typeName のフォームが開いたら action を実行する (モーダルループの中で動く)</summary>
        public static void WhenOpen(string typeName, Action<Form> action)
        {
            // A Windows Forms timer ticks through the UI thread's message loop, which keeps
            // running inside a modal dialog. That lets it find the dialog opened by the click that
            // follows.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Matched by type name and visibility; the first match wins.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible);
                if (form == null) return;
                // Stopped before the action so each registration handles one form, even if the
                // action opens further modal forms.
                timer.Stop();
                try { action(form); }
                catch (Exception ex)
                {
                    // ダイアログを閉じてテストを先に進め、Run で失敗として報告する
                    error = error ?? ExceptionDispatchInfo.Capture(ex);
                    form.Close();
                }
            };
            timer.Start();
        }

        public static T Field<T>(object target, string name)
        {
            // Reads a non-public instance field; a wrong name makes GetField return null and the
            // call then throws.
            return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static void Click(object target, string name)
        {
            object item = Field<object>(target, name);
            // PerformClick by reflection works for both buttons and menu items.
            item.GetType().GetMethod("PerformClick").Invoke(item, null);
        }

        /// <summary>ホスト設定の1行 (HostName, IsActive, SubDomain, Domain, RensadexId, RensadexPass, IsAutoMode, NonAutoIpAddress)</summary>
        public static object[] Host(string subDomain, string domain, bool isActive = true, string password = "pass01", string fixedIp = null)
        {
            return new object[] { subDomain != null ? subDomain + "." + domain : domain, isActive, subDomain, domain,
                "user01", password, fixedIp == null, fixedIp };
        }

        /// <summary>配布する既定のデータストアにホストを加え、サーバーを代用品に向けて一時フォルダに書き込む</summary>
        public static void WriteStore(int ipPort, StandIn server, params object[][] hosts)
        {
            DataSet ds = new DataSet();
            // Starts from the AppDB.xml beside the test binary, keeping its schema.
            ds.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppDB.xml"), XmlReadMode.ReadSchema);
            DataRow properties = ds.Tables["AppProperties"].Rows[0];
            // Both hosts are localhost; the IP port is a parameter so a test can make the check
            // fail.
            properties["HostForIpChecking"] = properties["HostForUpdating"] = "localhost";
            properties["PortForIpChecking"] = ipPort;
            properties["PortForUpdating"] = server.UpdatePort;
            foreach (object[] host in hosts) ds.Tables["HostList"].Rows.Add(host);

            // A new folder on every call, set before Utils.GetAppDbPath is asked for the path, so
            // each test writes its store to a fresh location.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            // The directory does not exist yet under the new folder.
            Directory.CreateDirectory(Path.GetDirectoryName(Utils.GetAppDbPath()));
            ds.WriteXml(Utils.GetAppDbPath(), XmlWriteMode.WriteSchema);
        }

        /// <summary>Form1 を表示し、起動時の自動更新が終わるまで待つ</summary>
        public static Form1 Start(StandIn server, params object[][] hosts)
        {
            return Start(server.IpPort, server, hosts);
        }

        /// <summary>IPチェックのポートを ipPort にして Form1 を表示し、起動時の自動更新が終わるまで待つ</summary>
        public static Form1 Start(int ipPort, StandIn server, params object[][] hosts)
        {
            WriteStore(ipPort, server, hosts);
            // The constructor reads the store just written.
            Form1 form = new Form1();
            form.Show();
            WaitForRun(form);
            return form;
        }

        /// <summary>バックグラウンドの更新処理が終わるまで待つ</summary>
        public static void WaitForRun(Form1 form)
        {
            // Waits for all three: the IP check has put text in the label, the run-all button is
            // enabled again and the worker is idle.
            WaitFor(() => Field<ToolStripStatusLabel>(form, "toolStripStatusLabel2").Text != string.Empty
                && Field<Button>(form, "btnAllRun").Enabled
                && !Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker1").IsBusy);
        }

        /// <summary>グリッドの列 column の値</summary>
        public static string[] Grid(Form1 form, int column)
        {
            // Convert.ToString gives "" for a null or DBNull cell, which is why untouched cells
            // compare as empty strings.
            return Field<DataGridView>(form, "dataGridView1").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }
    }
}
