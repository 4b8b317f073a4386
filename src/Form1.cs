/*
 * Runs a tray-resident window that keeps a list of host records and pushes the machine's current
 * public IP address to an update server for each active host, either on demand or on a timer.
 * Settings and hosts come from an XML-backed DataSet loaded in the constructor: one AppProperties
 * row plus a HostList table, mirrored into the grid by BindGridView. Update runs go through
 * backgroundWorker1. DoWork refreshes the local IP with SetCurrentIpAddress, then calls
 * RunOneRecord for the selected host or RunAllRecord for every active one. Progress messages and
 * grid edits are marshalled back with Invoke, and RunWorkerCompleted re-enables the menus. The
 * DataSet is written back to XML only on the exit-menu path or after a system shutdown notice.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using IWshRuntimeLibrary;

using BelvaTo.Common;
using BelvaTo.Properties;

namespace BelvaTo
{
    /// <summary>
    /// Form1 クラスの概要の説明です。
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        #region -------------------- Fields --------------------
        /// <summary>
        /// Last window state that was not minimized; the tray double-click restores this state
        /// after the form was hidden by minimizing.
        /// </summary>
        FormWindowState _windowState;

        /// <summary>
        /// Periodic auto-update timer, created in Form1_Shown and retimed by ChangeTimer. Its
        /// callback runs on a thread-pool thread, not the UI thread.
        /// </summary>
        System.Threading.Timer _runTimer;
        /// <summary>
        /// Parameterless delegate used to pass form methods to Invoke from worker and timer
        /// threads.
        /// </summary>
        private delegate void ControlAccessibleDelegate();
        #endregion

        #region -------------------- Properties --------------------
        /// <summary>
        /// Selected Host Name
        /// </summary>
        public string SelectedHostName { set; get; }

        /// <summary>
        /// 起動処理 (最初の表示) が終わったかどうか
        /// </summary>
        bool _isStarted { set; get; }

        /// <summary>
        /// 前回のサイズ変更時のフォームのサイズ
        /// </summary>
        Size _currentSize { set; get; }

        /// <summary>
        /// アプリケーション設定値格納テーブル
        /// </summary>
        public DataRow AppProperties { get; set; }

        /// <summary>
        /// XML設定ファイルから読み込んだホスト設定値格納テーブル
        /// </summary>
        public DataSet AppDbFromXml { get; set; }
        #endregion

        /// <summary>
        /// Builds LocalApplicationData\CompanyName\ProductName and creates the folder when absent,
        /// so callers always get an existing directory. The lock on the Application type keeps the
        /// check-then-create step from running twice at once on different threads.
        /// </summary>
        private string GetLocalUserAppDataPath()
        {
            string path = string.Format(
                "{0}\\{1}\\{2}",
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                Application.CompanyName,
                Application.ProductName);

            lock (typeof(System.Windows.Forms.Application))
            {
                if (!System.IO.Directory.Exists(path)) System.IO.Directory.CreateDirectory(path);
            }
            return path;
        }

        #region -------------------- Constructor --------------------
        /// <summary>
        /// Loads the XML settings before anything reads AppProperties. BindGridView and
        /// SetCurrentIpAddress both depend on AppDbFromXml being set, so their order after the load
        /// matters.
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            // Records the initial state so a restore from the tray has a value even if the window
            // was never resized.
            _windowState = WindowState;
            // The window stays out of the taskbar; the notify icon is the way back to it once
            // hidden.
            ShowInTaskbar = false;

            // Any failure while loading settings or the first IP check is shown and logged, but
            // construction still completes. AppProperties may then be null for later handlers.
            try
            {
                AppDbFromXml = Utils.GetAppDbFromXml();
                // All application settings live in the first row of the AppProperties table; an
                // empty table makes Rows[0] throw into the catch below.
                AppProperties = AppDbFromXml.Tables["AppProperties"].Rows[0];

                this.BindGridView();
                this.SetCurrentIpAddress();
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Logger.Write(Logger.LogLevel.Fatal, string.Format("{0} {1}{2}", ex.Source, ex.Message, ex.StackTrace));
            }
        }
        #endregion

        /// <summary>
        /// 自動更新用の時間間隔取得
        /// </summary>
        /// <returns></returns>
        private int GetIpCheckInterval()
        {
            // Converts the configured interval label into seconds. A label not matched by any case
            // leaves 0, which callers turn into a 0 ms timer period; System.Threading.Timer treats
            // that as firing once with no repeat.
            int retInterval = 0;
            // The switch keys are the literal labels stored in settings, so a stored value must
            // match one of them exactly.
            switch (AppProperties["IpCheckInterval"].ToString())
            {
                case "5分":
                    retInterval = 60 * 5;
                    break;
                case "10分":
                    retInterval = 60 * 10;
                    break;
                case "30分":
                    retInterval = 60 * 30;
                    break;
                case "60分":
                    retInterval = 60 * 60;
                    break;
                case "3時間":
                    // Example: "3時間" gives 60 * 60 * 3 = 10800 seconds, later 10,800,000 ms for
                    // the timer.
                    retInterval = 60 * 60 * 3;
                    break;
                case "6時間":
                    retInterval = 60 * 60 * 6;
                    break;
                case "12時間":
                    retInterval = 60 * 60 * 12;
                    break;
                case "24時間":
                    // The largest case, 86400 seconds, becomes 86,400,000 ms after the caller
                    // multiplies by 1000, still well inside int range.
                    retInterval = 60 * 60 * 24;
                    break;
            }
            return retInterval;
        }

        /// <summary>
        /// タイマー設定変更
        /// </summary>
        public void ChangeTimer()
        {
            // Shows the next expected run as now plus the interval, e.g. "10分" at 12:00:00 shows
            // 12:10:00.
            toolStripStatusLabel1.Text = string.Format("次回の実行予定時刻 : {0:G}", DateTime.Now.AddSeconds(GetIpCheckInterval()));
            // Due time and period are both the interval in milliseconds, so the next run comes one
            // full interval from now rather than immediately.
            _runTimer.Change(GetIpCheckInterval() * 1000, GetIpCheckInterval() * 1000);
        }

        #region -------------------- Events --------------------
        /// <summary>
        /// Form1 Shown event procedure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Shown(object sender, EventArgs e)
        {
            // Clear DatagridView selected status
            dataGridView1.ClearSelection();
            // Baseline for Form1_ClientSizeChanged, which resizes controls by the difference from
            // this size.
            _currentSize = this.Size;
            Logger.Write(Logger.LogLevel.Info, string.Format("[Form.Size(H,W):{0},{1}]", Size.Height, Size.Width));
            // Set only after the first display, so the resize and checkbox handlers ignore events
            // raised while the form is still being built.
            _isStarted = true;

            // 自動更新用タイマー起動
            TimerCallback timerCallback = new TimerCallback(RunAllByTimer);
            // The label shows the second run's time because the first run happens immediately
            // below.
            toolStripStatusLabel1.Text = string.Format("次回の実行予定時刻 : {0:G}", DateTime.Now.AddSeconds(GetIpCheckInterval()));
            // Due time 0 starts the first update at once, then repeats every interval. For example
            // "5分" gives a 300000 ms period.
            _runTimer = new System.Threading.Timer(timerCallback, null, 0, GetIpCheckInterval() * 1000);
        }

        /// <summary>
        /// 有効フラグ変更時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // 有効フラグを変更した場合
            if (_isStarted && e.ColumnIndex == 0)
            {
                // DataSetを更新 (無効(Check)=1)
                foreach (DataRow row in AppDbFromXml.Tables["HostList"].Select(string.Format("HostName = '{0}'", dataGridView1[1, e.RowIndex].Value)))
                {
                    // Column 0 is the checkbox column; its committed value becomes the host's
                    // IsActive flag. RunAllRecord only updates rows with IsActive true.
                    row["IsActive"] = Convert.ToBoolean(dataGridView1[e.ColumnIndex, e.RowIndex].Value);
                }
            }
        }

        /// <summary>
        /// チェックボックス変更時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox edit normally stays uncommitted until the cell loses focus. Committing
            // here makes CellValueChanged fire as soon as the box is clicked, so IsActive follows
            // each click.
            if (dataGridView1.CurrentCellAddress.X == 0 && dataGridView1.IsCurrentCellDirty)
            {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// DataGridViewにDBのデータをバインドします。
        /// </summary>
        public void BindGridView()
        {
            // Rebuilds the grid from the DataSet each time, so rows added or removed elsewhere in
            // the table appear only after this call.
            this.dataGridView1.Rows.Clear();
            // An empty filter makes DataTable.Select return every row, so all hosts are listed,
            // active or not.
            foreach (DataRow r in this.GetHostList(string.Empty))
            {
                // Cell order is active flag, host, last IP, last date, last message. The host cell
                // is "SubDomain.Domain", or just Domain when SubDomain is DBNull. Null IP and
                // message cells become empty strings.
                this.dataGridView1.Rows.Add(new Object[] {
                        Convert.ToBoolean(r["IsActive"]),
                        r["SubDomain"] != DBNull.Value? string.Format("{0}.{1}", r["SubDomain"], r["Domain"]):r["Domain"].ToString(),
                        r["LastUpdatedIp"] != DBNull.Value?r["LastUpdatedIp"].ToString():string.Empty,
                        string.Format("{0:G}", r["LastUpdatedDate"]),
                        r["LastMessage"] != DBNull.Value?r["LastMessage"].ToString():string.Empty});
            }
            // DataGridViewにContextMenuStripを割り当てる
            foreach (DataGridViewRow gridViewRow in dataGridView1.Rows)
            {
                // Every row gets the grid context menu, whose edit, delete and run items act on
                // SelectedHostName.
                gridViewRow.ContextMenuStrip = contextMenuForGridView;
            }
            // After startup with at least one row, all keys are enabled; otherwise only create,
            // settings and open stay enabled.
            if (this._isStarted && this.dataGridView1.Rows.Count > 0)
            {
                EnableAllFunctionKey();
            }
            else
            {// 避けられない分岐
                this.新規作成ToolStripMenuItem.Enabled = true;
                this.編集ToolStripMenuItem.Enabled = false;
                this.削除ToolStripMenuItem.Enabled = false;
                this.今すぐ実行ToolStripMenuItem.Enabled = false;
                this.環境設定ToolStripMenuItem.Enabled = true;

                this.btnAllRun.Enabled = false;
                this.編集ToolStripMenuItem1.Enabled = false;
                this.削除ToolStripMenuItem1.Enabled = false;
                this.今すぐ実行ToolStripMenuItem1.Enabled = false;

                this.開くToolStripMenuItem.Enabled = true;
                this.全て実行ToolStripMenuItem.Enabled = false;

                // During construction _isStarted is still false, so with rows present this branch
                // enables run-all while edit, delete and run-one stay disabled until a row is
                // clicked.
                if (this.dataGridView1.Rows.Count > 0)
                {// 避けられない分岐
                    this.btnAllRun.Enabled = true;
                    this.全て実行ToolStripMenuItem.Enabled = true;
                }
            }
        }

        /// <summary>
        /// DataGridViewでマウスボタン押下時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView1_MouseDown(object sender, MouseEventArgs e)
        {
            // HitTest gives RowIndex -1 for headers and empty space, so clicks there leave the
            // selection unchanged.
            System.Windows.Forms.DataGridView.HitTestInfo hit = dataGridView1.HitTest(e.X, e.Y);
            if (hit.RowIndex >= 0)
            {
                // HostNameを取得して選択状態にする
                this.SetSelectedStatus(dataGridView1[1, hit.RowIndex].Value.ToString());
            }
        }

        /// <summary>
        /// フォームが閉じるときに発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Three close paths exist. After a shutdown notice, the data is saved and the app
            // quits. While the tray icon is visible, the [x] button only hides the window. With
            // the icon already hidden, as the exit menu leaves it, the app quits.
            try
            {
                if (this._isSystemShutDown)
                {
                    // Saves the DataSet with its schema so the next start can reload typed
                    // columns; this and the exit menu are the only writes shown.
                    this.AppDbFromXml.WriteXml(Utils.GetAppDbPath(), System.Data.XmlWriteMode.WriteSchema);
                    this.backgroundWorker1.Dispose();
                    // Hiding the icon before exit keeps a stale tray icon from lingering after the
                    // process ends.
                    this.notifyIcon1.Visible = false;
                    if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();
                }
                else
                {
                    if (this.notifyIcon1.Visible)
                    {// [x]ボタンを押しても非表示になるだけ
                        // Cancelling the close keeps the process and timer alive with the window
                        // hidden.
                        e.Cancel = true;
                        this.Visible = false;
                    }
                    else
                    {
                        this.notifyIcon1.Visible = false;
                        // Application.Exit から呼ばれたときは再び呼ばない (Mono では再入して無限に呼び出される)
                        if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();
                    }
                }
            }
            catch (Exception)
            {
                // Any error during closing still ends the application instead of leaving it half
                // closed.
                Application.Exit();
            }
        }

        /// <summary>
        /// NotifyIconがダブルクリックされるとフォームを表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIcon1_DoubleClick(object sender, System.EventArgs e)
        {
            // Also wired to the tray menu's open item. It shows the window again and restores the
            // last non-minimized state saved by the resize handler.
            this.Visible = true;
            this.WindowState = this._windowState;
            this.Activate();
        }

        /// <summary>
        /// クライアントエリアのサイズ変更時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_ClientSizeChanged(object sender, System.EventArgs e)
        {
            // load中は以下の処理は行わない
            if (!this._isStarted) return;

            // Minimizing hides the window completely, leaving only the tray icon; any other state
            // is remembered and the controls are stretched to the new size.
            Logger.Write(Logger.LogLevel.Debug, string.Format("Called Form1_ClientSizeChanged:[{0}][Form.Size(H,W):{1},{2}]", this.WindowState, Size.Height, Size.Width));
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Visible = false;
            }
            else
            {
                this._windowState = this.WindowState;

                // Controls grow by the size change since the last event. For example, going from
                // 758x386 to 858x436 gives horz 100 and vert 50, so the box and grid widen by 100
                // and heighten by 50.
                int vert = this.Size.Height - this._currentSize.Height;
                int horz = this.Size.Width - this._currentSize.Width;

                this.groupBox1.Height += vert;
                this.groupBox1.Width += horz;

                this.dataGridView1.Height += vert;
                this.dataGridView1.Width += horz;

                // The button moves by the same amounts, keeping its distance from the bottom-right
                // corner of the group box.
                this.btnAllRun.Location = new Point(this.btnAllRun.Location.X + horz, this.btnAllRun.Location.Y + vert);
                // The new size becomes the baseline, so the next event applies only the next
                // difference.
                this._currentSize = this.Size;
            }
        }

        /// <summary>
        /// [全て実行]ボタンクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAllRun_Click(object sender, System.EventArgs e)
        {
            // Disables all keys and repaints before the worker starts, so the disabled state is
            // visible during the run; RunWorkerCompleted re-enables them.
            this.Invoke(new Action(() =>
            {
                this.DisableAllFunctionKey();
                this.Update();
            }));
            // "ALL" makes DoWork run every active host, and the completion handler does not update
            // the next-run label for it.
            this.backgroundWorker1.RunWorkerAsync("ALL");
        }

        /// <summary>
        /// 自動更新タイマーから "AUTO" 指定で起動
        /// </summary>
        /// <param name="state"></param>
        private void RunAllByTimer(object state)
        {
            // Runs on a timer thread, so UI work must go through Invoke. Keys are disabled before
            // the busy check; if a run is already going, that run's completion re-enables them.
            this.Invoke(new ControlAccessibleDelegate(DisableAllFunctionKey));
            this.Invoke(new ControlAccessibleDelegate(this.Update));
            // Backgroundで実行中は起動しない
            if (!this.backgroundWorker1.IsBusy)
            {
                // "AUTO" runs the same path as "ALL"; the completion handler also refreshes the
                // next-run label.
                this.backgroundWorker1.RunWorkerAsync("AUTO");
            }
        }

        /// <summary>
        /// 有効な設定すべての更新を行います。
        /// </summary>
        /// <param name="state"></param>
        private void RunAllRecord(Object state)
        {
            // Runs hosts one after another on the calling worker thread. RunOneRecord catches its
            // own errors, so one failing host does not stop the rest.
            try
            {
                // IsActive = 1(有効)のみ実行
                foreach (DataRow row in this.GetHostList("IsActive = true"))
                {
                    this.RunOneRecord(row);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Logger.Write(Logger.LogLevel.Fatal, string.Format("{0} {1}{2}", ex.Source, ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// メニュー「今すぐ実行」時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 今すぐ実行ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Called on the UI thread, so the keys can be changed directly. "ONE" makes DoWork
            // update only the host in SelectedHostName.
            this.DisableAllFunctionKey();
            this.Update();
            this.backgroundWorker1.RunWorkerAsync("ONE");
        }

        /// <summary>
        /// 有効な設定を1件だけ更新する
        /// </summary>
        /// <param name="row"></param>
        private void RunOneRecord(DataRow row)
        {
            // Sends one host's update with retries, then writes the result into the DataSet row
            // and the grid and reports progress. It runs on the worker thread, so grid changes go
            // through Invoke.
            DiceResponse dr;
            string updatingIp;
            DateTime updatedTime;
            try
            {
                // GUI情報取得
                //　Auto時はLatestLocalを設定、そうでなければ入力情報を設定
                updatingIp = Convert.ToBoolean(row["IsAutoMode"]) ? AppProperties["LatestLocalIpAddress"].ToString() : row["NonAutoIpAddress"].ToString();

                this.backgroundWorker1.ReportProgress(0, string.Format("[{0}]を更新しています...", row["HostName"]));
                Logger.Write(Logger.LogLevel.Info, string.Format("[{0}]を更新しています...", row["HostName"]));

                //更新実行
                SslTcpClient c = new SslTcpClient();
                HostInfo info = new HostInfo();
                info.UserId = row["RensadexId"].ToString();
                info.Password = row["RensadexPass"].ToString();					// お名前パスワードはデータベースから取得した値を設定する
                // SubDomain may be null (empty string), the wildcard "*" (passed through
                // unchanged), or a label converted to its ASCII IDNA form so non-ASCII names can
                // be sent.
                info.SubDomain = row["SubDomain"] == DBNull.Value ? string.Empty
                    : row["SubDomain"].ToString().Equals("*") ? "*"
                    : Gnu.Inet.Encoding.IDNA.ToASCII(row["SubDomain"].ToString());	// （イメージでは）_sld部をP-Codeで入力して、Puny-Codeに変換する。onamaeでは変換を自動でやってくれないのでここで変換する。
                info.Domain = Gnu.Inet.Encoding.IDNA.ToASCII(row["Domain"].ToString());   // （イメージでは）_tld部をP-Codeで入力して、Puny-Codeに変換する。onamaeでは変換を自動でやってくれないのでここで変換する。
                info.IpAddress = updatingIp;

                // 5回リトライ
                dr = null;
                // The counter goes from 0 to 5 inclusive, so there are up to six attempts: the
                // first plus five retries, each logged with its number.
                for (int retryCount = 0; retryCount <= 5; retryCount++)
                {
                    // リトライが0回目以外はログ出力
                    if (retryCount != 0)
                    {
                        this.backgroundWorker1.ReportProgress(0, string.Format("[{0}] {2}回目のリトライ中です（{1:G}）", row["HostName"], DateTime.Now, retryCount));
                        Logger.Write(Logger.LogLevel.Info, string.Format("[{0}] {2}回目のリトライ中です（{1:G}）", row["HostName"], DateTime.Now, retryCount));
                    }
                    // Server host and port come from settings on every attempt; dr keeps the last
                    // response whether or not it succeeded.
                    dr = c.RunCommand(AppProperties["HostForUpdating"].ToString(), Convert.ToInt32(AppProperties["PortForUpdating"]), info);
                    // Any code of 0 or more stops retrying, but only CommandSuccessful counts as
                    // an update below. A negative code on all six attempts leaves the last failure
                    // in dr.
                    if (dr.Code >= 0) break;	// 更新が成功した
                }

                // One timestamp, taken after the final attempt, goes into both the DataSet and the
                // grid.
                updatedTime = DateTime.Now;
                Logger.Write(Logger.LogLevel.Info, string.Format("---[HostName:{0}][UpdatedIp:{1}][UpdatedTime:{2:HH:mm:ss}][ResponseMsg:{3}]"
                        , row["HostName"], updatingIp, updatedTime, dr.Message));

                #region "DataSetの更新"
                // HostListテーブルのデータを更新
                foreach (DataRow r in AppDbFromXml.Tables["HostList"].Select(string.Format("HostName = '{0}'", row["HostName"])))
                {
                    // On success the new IP is stored. Otherwise the previous value is kept; row
                    // comes from the same table's Select, so this reads the row's own old value,
                    // and DBNull turns into an empty string.
                    r["LastUpdatedIp"] = dr.Code == (int)Defines.ResponseEnum.CommandSuccessful ? updatingIp : row["LastUpdatedIp"].ToString();
                    r["LastUpdatedDate"] = updatedTime;
                    r["LastMessage"] = dr.Message;
                }
                #endregion

                // invokeが必要
                this.Invoke(new Action(() =>
                {
                    // 更新結果をデータグリッドに表示
                    foreach (DataGridViewRow gridRow in dataGridView1.Rows)
                    {
                        // Matches grid rows by their host text in column 1 against HostName, so a
                        // row is updated only when the two strings are equal.
                        if (gridRow.Cells[1].Value.ToString() == row["HostName"].ToString())
                        {
                            gridRow.Cells[2].Value = dr.Code == (int)Defines.ResponseEnum.CommandSuccessful ? updatingIp : row["LastUpdatedIp"].ToString();
                            gridRow.Cells[3].Value = string.Format("{0:G}", updatedTime);
                            gridRow.Cells[4].Value = dr.Message;
                        }
                    }
                }));

                // Progress text goes to the status label through ProgressChanged, and the same
                // text goes to the log.
                if (dr.Code == (int)Defines.ResponseEnum.CommandSuccessful)
                {
                    this.backgroundWorker1.ReportProgress(0, string.Format("[{0}] を更新しました（{1:G}）", row["HostName"], DateTime.Now));
                    Logger.Write(Logger.LogLevel.Info, string.Format("[{0}] を更新しました（{1:G}）", row["HostName"], DateTime.Now));
                }
                else
                {
                    this.backgroundWorker1.ReportProgress(0, string.Format("[{0}] を更新できませんでした（{1:G}）", row["HostName"], DateTime.Now));
                    Logger.Write(Logger.LogLevel.Info, string.Format("[{0}] を更新できませんでした（{1:G}）", row["HostName"], DateTime.Now));
                }
            }
            catch (Exception ex)
            {
                // Errors for one host are shown and logged here and not rethrown, so the caller
                // goes on with the next host.
                MessageBox.Show(ex.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Logger.Write(Logger.LogLevel.Fatal, string.Format("{0} {1}{2}", ex.Source, ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// 自分側IPアドレスを取得してDataSetとStatusStripにセットしておく
        /// </summary>
        private void SetCurrentIpAddress()
        {
            // Asks the configured IP-check host and port for the current address; an empty result
            // means the lookup failed.
            try
            {
                string currentIpAddress = Utils.GetIPAddress(this.AppProperties["HostForIpChecking"].ToString(), Convert.ToInt32(AppProperties["PortForIpChecking"]));
                if (currentIpAddress != string.Empty)
                {
                    // invokeが必要
                    this.Invoke(new Action(() =>
                    {
                        // The status icon and text show the address with the time it was fetched.
                        this.toolStripStatusLabel2.Image = Resources.Web;
                        this.toolStripStatusLabel2.Text = string.Format("IP address : {0} ({1:G})", currentIpAddress, DateTime.Now);
                    }));
                    Logger.Write(Logger.LogLevel.Info, string.Format("IP address : {0} ({1:G})", currentIpAddress, DateTime.Now));
                }
                else
                {
                    // invokeが必要
                    this.Invoke(new Action(() =>
                    {
                        this.toolStripStatusLabel2.Image = Resources.disconnect2;
                        this.toolStripStatusLabel2.Text = "IPアドレス取得に失敗しました。";
                    }));
                    Logger.Write(Logger.LogLevel.Info, "IPアドレス取得に失敗しました。");
                }
                // Stores the value even when it is empty. DoWork skips every update while
                // LatestLocalIpAddress is empty, so a failed lookup blocks that run.
                this.AppProperties["LatestLocalIpAddress"] = currentIpAddress;
            }
            catch (Exception ex)
            {
                // Failures here are only logged; LatestLocalIpAddress keeps its earlier value.
                Console.WriteLine(ex.Message);
                Logger.Write(Logger.LogLevel.Fatal, string.Format("{0} {1}{2}", ex.Source, ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Opens the settings dialog modally, passing this form so the dialog can reach its public
        /// members such as ChangeTimer and AppProperties.
        /// </summary>
        private void 環境設定ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormEnv formEnv = new FormEnv(this);
            formEnv.ShowDialog(this);
        }

        /// <summary>
        /// メニュー「新規作成」選択時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 新規作成ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Clears the grid's current cell before the dialog, and the empty host name is passed
            // as the dialog's second argument.
            this.dataGridView1.CurrentCell = null;
            FormAdd fa = new FormAdd(this,string.Empty);
            // The dialog is given the latest fetched IP to display.
            fa.LblCurrentIpAddressText = AppProperties["LatestLocalIpAddress"].ToString();
            fa.ShowDialog(this);
            
            // After the dialog closes, the selection is cleared and per-host actions are disabled
            // until a row is clicked again.
            this.SetSelectedStatus(string.Empty);
        }

        /// <summary>
        /// バージョン情報
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void バージョン情報ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            FormInfo formInfo = new FormInfo();
            formInfo.ShowDialog(this);
        }

        /// <summary>
        /// メニュー「終了」クリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 終了ToolStripMenuItem1_Click(object sender, System.EventArgs e)
        {
            // A confirmed exit saves the DataSet, then hides the tray icon. Form1_Closing then
            // sees the icon hidden and lets the close go ahead instead of cancelling it.
            DialogResult res = MessageBox.Show(string.Format("{0}を終了してもよろしいですか？", Application.ProductName), "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (res == DialogResult.Yes)
            {
                this.AppDbFromXml.WriteXml(Utils.GetAppDbPath(), System.Data.XmlWriteMode.WriteSchema);
                this.backgroundWorker1.Dispose();
                this.notifyIcon1.Visible = false;
                Application.Exit();
            }
        }

        /// <summary>
        /// メニュー「編集」選択時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 編集ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Opens the same dialog as new-entry mode but passes the selected host name.
            FormAdd fa = new FormAdd(this, this.SelectedHostName);
            fa.LblCurrentIpAddressText = AppProperties["LatestLocalIpAddress"].ToString();
            fa.ShowDialog(this);
        }

        /// <summary>
        /// 削除メニュー選択時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 削除ToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // 指定されたHostNameを探してXMLを更新
            foreach (DataRow row in AppDbFromXml.Tables["HostList"].Select(string.Format("HostName = '{0}'", this.SelectedHostName)))
            {
                AppDbFromXml.Tables["HostList"].Rows.Remove(row);
            }
            // Rebuilds the grid so the removed hosts disappear, then clears the selection because
            // the selected host no longer exists.
            this.BindGridView();
            this.SetSelectedStatus(string.Empty);
        }
        #endregion

        /// <summary>
        /// 選択状態を強制的に指定した文字列と一致するものに設定
        /// </summary>
        /// <param name="hostName"></param>
        public void SetSelectedStatus(string hostName)
        {
            // The selected name drives the edit, delete and run-one actions. An empty name
            // disables them and clears the grid's current cell.
            this.SelectedHostName = hostName;
            if (hostName != string.Empty)
            {
                this.EnableAllFunctionKey();
            }
            else
            {
                dataGridView1.CurrentCell = null;
                編集ToolStripMenuItem.Enabled = false;
                削除ToolStripMenuItem.Enabled = false;
                今すぐ実行ToolStripMenuItem.Enabled = false;

                編集ToolStripMenuItem1.Enabled = false;
                削除ToolStripMenuItem1.Enabled = false;
                今すぐ実行ToolStripMenuItem1.Enabled = false;
            }
            // Marks the grid row whose host text matches; with MultiSelect off, at most one row
            // stays selected.
            foreach (DataGridViewRow dr in dataGridView1.Rows)
            {
                if (dr.Cells[1].Value.ToString() == hostName) dr.Selected = true;
            }
        }

        /// <summary>
        /// 機能ボタン/メニューを【有効】にする
        /// </summary>
        private void EnableAllFunctionKey()
        {
            // Turns on every menu item and button.
            this.新規作成ToolStripMenuItem.Enabled = true;
            this.編集ToolStripMenuItem.Enabled = true;
            this.削除ToolStripMenuItem.Enabled = true;
            this.今すぐ実行ToolStripMenuItem.Enabled = true;
            this.環境設定ToolStripMenuItem.Enabled = true;

            this.btnAllRun.Enabled = true;
            this.編集ToolStripMenuItem1.Enabled = true;
            this.削除ToolStripMenuItem1.Enabled = true;
            this.今すぐ実行ToolStripMenuItem1.Enabled = true;

            this.開くToolStripMenuItem.Enabled = true;
            this.全て実行ToolStripMenuItem.Enabled = true;
        }

        /// <summary>
        /// 機能ボタン/メニューを【無効】にする
        /// </summary>
        private void DisableAllFunctionKey()
        {
            // Turns off every menu item and button, including create, settings, open and exit-menu
            // neighbours, while an update runs.
            this.新規作成ToolStripMenuItem.Enabled = false;
            this.編集ToolStripMenuItem.Enabled = false;
            this.削除ToolStripMenuItem.Enabled = false;
            this.今すぐ実行ToolStripMenuItem.Enabled = false;
            this.環境設定ToolStripMenuItem.Enabled = false;

            this.btnAllRun.Enabled = false;
            this.編集ToolStripMenuItem1.Enabled = false;
            this.削除ToolStripMenuItem1.Enabled = false;
            this.今すぐ実行ToolStripMenuItem1.Enabled = false;

            this.開くToolStripMenuItem.Enabled = false;
            this.全て実行ToolStripMenuItem.Enabled = false;
        }

        /// <summary>
        /// This event handler is where the actual, potentially time-consuming work is done.
        /// バックグラウンドで実行する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so disabling the keys goes through Invoke.
            this.Invoke(new ControlAccessibleDelegate(DisableAllFunctionKey));

            #region 各更新実行前に自IPアドレスを取得する
            // IPアドレスの最新化
            this.SetCurrentIpAddress();
            #endregion

            // ローカルアドレスが取得できていれば連携（越境）先サーバーへの登録処理を実行する
            if (this.AppProperties["LatestLocalIpAddress"].ToString() != string.Empty)
            {
                // 単一のみ実行の場合
                if (e.Argument.ToString() == "ONE")
                {
                    // 指定されたIPアドレスを更新する
                    DataRow[] rows = GetHostList(string.Format("HostName = '{0}'", this.SelectedHostName));
                    // An empty or stale SelectedHostName gives no rows, and then nothing is sent.
                    if (rows != null && rows.Length > 0)
                    {
                        this.RunOneRecord(rows[0]);
                    }
                }
                else
                {
                    // Both "ALL" and "AUTO" end up here and run every host with IsActive true.
                    this.RunAllRecord(null);
                }
            }
            // The argument string is passed through as the result so the completion handler can
            // tell an "AUTO" run from the others.
            e.Result = e.Argument;
        }

        /// <summary>
        /// This event handler updates the progress.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Shows the message passed to ReportProgress by RunOneRecord in the left status label.
            this.Invoke(new Action(() =>
            {
                toolStripStatusLabel1.Text = e.UserState.ToString();
                toolStripStatusLabel1.Invalidate();
            }));
        }

        /// <summary>
        /// This event handler deals with the results of the background operation.
        /// 処理後に行う共通処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Re-enables every key after each run of any kind. Only timer runs refresh the
            // next-run time, which is now plus the interval.
            this.Invoke(new Action(() =>
            {
                this.EnableAllFunctionKey();
                if (e.Result.ToString() == "AUTO")
                {
                    toolStripStatusLabel1.Text = string.Format("次回の実行予定時刻 : {0:G}", DateTime.Now.AddSeconds(GetIpCheckInterval()));
                }
            }));
        }

        /// <summary>
        /// ホスト設定値が格納されているDataRowの配列を返します
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        private DataRow[] GetHostList(string filter)
        {
            // Returns the live HostList rows matching a DataTable filter expression. Callers build
            // the expression with the host name inside single quotes.
            return this.AppDbFromXml.Tables["HostList"].Select(filter);
        }

        #region -------------------- WndProc --------------------
        /// <summary>
        /// Watches window messages so a system shutdown can be told apart from a user closing the
        /// window.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The standard Windows message sent to windows before a logoff or shutdown.
            const int WM_QUERYENDSESSION = 0x11;

            // WM_QUERYENDSESSIONはシステムが終了する直前に送られてくる…らしい
            // Windowsのシャットダウン時発生するメッセージをフックするため、
            // overrideを付ける
            if (m.Msg == WM_QUERYENDSESSION)
            {
                // Once set, Form1_Closing saves and exits instead of hiding to the tray. Without
                // this the close would be cancelled.
                this._isSystemShutDown = true;	//システム側から終了の合図があれば設定
            }

            // 親クラスの処理（必須）
            base.WndProc(ref m);
        }
        #endregion

        #region -------------------- Dispose --------------------
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the notify icon and both context menus,
            // before the base form cleans up.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region -------------------- Additional declarations --------------------
        /// <summary>
        /// Tray icon, created visible. Its visibility doubles as the flag that tells Form1_Closing
        /// whether [x] should hide the window or quit.
        /// </summary>
        private System.Windows.Forms.NotifyIcon notifyIcon1;

        //ウィンドウが閉じられるときに発生するイベント(FormClosing)が続けて発生し、
        //このときにCancelプロパティをTrueにすると終了が中止される。
        //この「Cancelプロパティに-Trueでなく-False」を設定する
        private bool _isSystemShutDown;

        /// <summary>
        /// Designer container passed to the tray icon and context menus at creation, and disposed
        /// with them in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuForNotifyIcon;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem;
        private System.Windows.Forms.Button btnAllRun;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem タスクToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新規作成ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 編集ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 削除ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 今すぐ実行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 終了ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 設定ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ヘルプToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 環境設定ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem バージョン情報ToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column5;
        private System.Windows.Forms.ToolStripMenuItem 全て実行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 開くToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ContextMenuStrip contextMenuForGridView;
        private System.Windows.Forms.ToolStripMenuItem 編集ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 削除ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem 今すぐ実行ToolStripMenuItem1;
        /// <summary>
        /// Runs DoWork off the UI thread with progress reporting enabled. Only one run can be
        /// active at a time.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        #endregion

        #region -------------------- Windows Form Designer generated code --------------------
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuForNotifyIcon = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.開くToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.全て実行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.終了ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAllRun = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.タスクToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新規作成ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.編集ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.削除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.今すぐ実行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.終了ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.設定ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.環境設定ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ヘルプToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.バージョン情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuForGridView = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.編集ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.削除ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.今すぐ実行ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.contextMenuForNotifyIcon.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuForGridView.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuForNotifyIcon;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = global::System.Windows.Forms.Application.ProductName;
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // contextMenuForNotifyIcon
            // 
            this.contextMenuForNotifyIcon.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.開くToolStripMenuItem,
            this.toolStripSeparator5,
            this.全て実行ToolStripMenuItem,
            this.toolStripSeparator3,
            this.終了ToolStripMenuItem});
            this.contextMenuForNotifyIcon.Name = "contextMenuStrip1";
            this.contextMenuForNotifyIcon.Size = new System.Drawing.Size(132, 82);
            this.contextMenuForNotifyIcon.Text = "タスク";
            // 
            // 開くToolStripMenuItem
            // 
            this.開くToolStripMenuItem.Image = global::BelvaTo.Properties.Resources.ShowGridlinesHS;
            this.開くToolStripMenuItem.Name = "開くToolStripMenuItem";
            this.開くToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.開くToolStripMenuItem.Text = "開く(&O)";
            this.開くToolStripMenuItem.Click += new System.EventHandler(this.notifyIcon1_DoubleClick);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(128, 6);
            // 
            // 全て実行ToolStripMenuItem
            // 
            this.全て実行ToolStripMenuItem.Image = global::BelvaTo.Properties.Resources.FormRunHS;
            this.全て実行ToolStripMenuItem.Name = "全て実行ToolStripMenuItem";
            this.全て実行ToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.全て実行ToolStripMenuItem.Text = "全て実行(&R)";
            this.全て実行ToolStripMenuItem.Click += new System.EventHandler(this.btnAllRun_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(128, 6);
            // 
            // 終了ToolStripMenuItem
            // 
            this.終了ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("終了ToolStripMenuItem.Image")));
            this.終了ToolStripMenuItem.Name = "終了ToolStripMenuItem";
            this.終了ToolStripMenuItem.Size = new System.Drawing.Size(131, 22);
            this.終了ToolStripMenuItem.Text = "終了(&X)";
            this.終了ToolStripMenuItem.Click += new System.EventHandler(this.終了ToolStripMenuItem1_Click);
            // 
            // btnAllRun
            // 
            this.btnAllRun.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnAllRun.Image = global::BelvaTo.Properties.Resources.FormRunHS;
            this.btnAllRun.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAllRun.Location = new System.Drawing.Point(600, 244);
            this.btnAllRun.Name = "btnAllRun";
            this.btnAllRun.Size = new System.Drawing.Size(106, 24);
            this.btnAllRun.TabIndex = 1;
            this.btnAllRun.Text = "全て実行";
            this.btnAllRun.UseVisualStyleBackColor = true;
            this.btnAllRun.Click += new System.EventHandler(this.btnAllRun_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2});
            this.statusStrip1.Location = new System.Drawing.Point(0, 325);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(742, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(711, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Image = global::BelvaTo.Properties.Resources.Web;
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(16, 17);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.タスクToolStripMenuItem,
            this.設定ToolStripMenuItem,
            this.ヘルプToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(742, 24);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // タスクToolStripMenuItem
            // 
            this.タスクToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新規作成ToolStripMenuItem,
            this.編集ToolStripMenuItem,
            this.削除ToolStripMenuItem,
            this.toolStripSeparator1,
            this.今すぐ実行ToolStripMenuItem,
            this.toolStripSeparator2,
            this.終了ToolStripMenuItem1});
            this.タスクToolStripMenuItem.Name = "タスクToolStripMenuItem";
            this.タスクToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.タスクToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Alt)));
            this.タスクToolStripMenuItem.Size = new System.Drawing.Size(57, 20);
            this.タスクToolStripMenuItem.Text = "タスク(&T)";
            // 
            // 新規作成ToolStripMenuItem
            // 
            this.新規作成ToolStripMenuItem.Image = global::BelvaTo.Properties.Resources.NewCardHS;
            this.新規作成ToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.新規作成ToolStripMenuItem.Name = "新規作成ToolStripMenuItem";
            this.新規作成ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.N | System.Windows.Forms.Keys.Control)));
            this.新規作成ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.新規作成ToolStripMenuItem.Text = "新規作成(&A)";
            this.新規作成ToolStripMenuItem.Click += new System.EventHandler(this.新規作成ToolStripMenuItem_Click);
            // 
            // 編集ToolStripMenuItem
            // 
            this.編集ToolStripMenuItem.Enabled = false;
            this.編集ToolStripMenuItem.Image = global::BelvaTo.Properties.Resources.EditTableHS;
            this.編集ToolStripMenuItem.Name = "編集ToolStripMenuItem";
            this.編集ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Enter | System.Windows.Forms.Keys.Control)));
            this.編集ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.編集ToolStripMenuItem.Text = "編集(&E)";
            this.編集ToolStripMenuItem.Click += new System.EventHandler(this.編集ToolStripMenuItem_Click);
            // 
            // 削除ToolStripMenuItem
            // 
            this.削除ToolStripMenuItem.Enabled = false;
            this.削除ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("削除ToolStripMenuItem.Image")));
            this.削除ToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.削除ToolStripMenuItem.Name = "削除ToolStripMenuItem";
            this.削除ToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.削除ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.削除ToolStripMenuItem.Text = "削除(&D)";
            this.削除ToolStripMenuItem.Click += new System.EventHandler(this.削除ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(169, 6);
            // 
            // 今すぐ実行ToolStripMenuItem
            // 
            this.今すぐ実行ToolStripMenuItem.Enabled = false;
            this.今すぐ実行ToolStripMenuItem.Image = global::BelvaTo.Properties.Resources.FormRunHS;
            this.今すぐ実行ToolStripMenuItem.Name = "今すぐ実行ToolStripMenuItem";
            this.今すぐ実行ToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.今すぐ実行ToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.今すぐ実行ToolStripMenuItem.Text = "今すぐ実行(&R)";
            this.今すぐ実行ToolStripMenuItem.Click += new System.EventHandler(this.今すぐ実行ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(169, 6);
            // 
            // 終了ToolStripMenuItem1
            // 
            this.終了ToolStripMenuItem1.Image = global::BelvaTo.Properties.Resources.DeleteHS;
            this.終了ToolStripMenuItem1.Name = "終了ToolStripMenuItem1";
            this.終了ToolStripMenuItem1.Size = new System.Drawing.Size(172, 22);
            this.終了ToolStripMenuItem1.Text = "終了(&X)";
            this.終了ToolStripMenuItem1.Click += new System.EventHandler(this.終了ToolStripMenuItem1_Click);
            // 
            // 設定ToolStripMenuItem
            // 
            this.設定ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.環境設定ToolStripMenuItem});
            this.設定ToolStripMenuItem.Name = "設定ToolStripMenuItem";
            this.設定ToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.設定ToolStripMenuItem.Size = new System.Drawing.Size(56, 20);
            this.設定ToolStripMenuItem.Text = "設定(&S)";
            // 
            // 環境設定ToolStripMenuItem
            // 
            this.環境設定ToolStripMenuItem.Image = global::BelvaTo.Properties.Resources.repair;
            this.環境設定ToolStripMenuItem.Name = "環境設定ToolStripMenuItem";
            this.環境設定ToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.環境設定ToolStripMenuItem.Text = "環境設定(&C)";
            this.環境設定ToolStripMenuItem.Click += new System.EventHandler(this.環境設定ToolStripMenuItem_Click);
            // 
            // ヘルプToolStripMenuItem
            // 
            this.ヘルプToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.バージョン情報ToolStripMenuItem});
            this.ヘルプToolStripMenuItem.Name = "ヘルプToolStripMenuItem";
            this.ヘルプToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
            this.ヘルプToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // バージョン情報ToolStripMenuItem
            // 
            this.バージョン情報ToolStripMenuItem.Name = "バージョン情報ToolStripMenuItem";
            this.バージョン情報ToolStripMenuItem.ShowShortcutKeys = false;
            this.バージョン情報ToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.バージョン情報ToolStripMenuItem.Text = "バージョン情報(&V)";
            this.バージョン情報ToolStripMenuItem.Click += new System.EventHandler(this.バージョン情報ToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.dataGridView1);
            this.groupBox1.Controls.Add(this.btnAllRun);
            this.groupBox1.Location = new System.Drawing.Point(12, 37);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(718, 278);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "タスク一覧";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5});
            this.dataGridView1.Location = new System.Drawing.Point(10, 22);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(696, 216);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridView1_MouseDown);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            // 
            // Column1
            // 
            this.Column1.FillWeight = 40.39227F;
            this.Column1.HeaderText = "有効";
            this.Column1.MinimumWidth = 15;
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Column2
            // 
            this.Column2.FillWeight = 111.4439F;
            this.Column2.HeaderText = "ホスト";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.FillWeight = 76.14214F;
            this.Column3.HeaderText = "最終更新IP";
            this.Column3.MinimumWidth = 30;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.FillWeight = 93.75845F;
            this.Column4.HeaderText = "最終実行日";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.FillWeight = 178.2632F;
            this.Column5.HeaderText = "ステータス";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // contextMenuForGridView
            // 
            this.contextMenuForGridView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.編集ToolStripMenuItem1,
            this.削除ToolStripMenuItem1,
            this.toolStripSeparator4,
            this.今すぐ実行ToolStripMenuItem1});
            this.contextMenuForGridView.Name = "contextMenuStrip2";
            this.contextMenuForGridView.Size = new System.Drawing.Size(141, 76);
            // 
            // 編集ToolStripMenuItem1
            // 
            this.編集ToolStripMenuItem1.Image = global::BelvaTo.Properties.Resources.EditTableHS;
            this.編集ToolStripMenuItem1.Name = "編集ToolStripMenuItem1";
            this.編集ToolStripMenuItem1.Size = new System.Drawing.Size(140, 22);
            this.編集ToolStripMenuItem1.Text = "編集(&E)";
            this.編集ToolStripMenuItem1.Click += new System.EventHandler(this.編集ToolStripMenuItem_Click);
            // 
            // 削除ToolStripMenuItem1
            // 
            this.削除ToolStripMenuItem1.BackColor = System.Drawing.SystemColors.Control;
            this.削除ToolStripMenuItem1.Image = global::BelvaTo.Properties.Resources.delete;
            this.削除ToolStripMenuItem1.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.削除ToolStripMenuItem1.Name = "削除ToolStripMenuItem1";
            this.削除ToolStripMenuItem1.Size = new System.Drawing.Size(140, 22);
            this.削除ToolStripMenuItem1.Text = "削除(&D)";
            this.削除ToolStripMenuItem1.Click += new System.EventHandler(this.削除ToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(137, 6);
            // 
            // 今すぐ実行ToolStripMenuItem1
            // 
            this.今すぐ実行ToolStripMenuItem1.Image = global::BelvaTo.Properties.Resources.FormRunHS;
            this.今すぐ実行ToolStripMenuItem1.Name = "今すぐ実行ToolStripMenuItem1";
            this.今すぐ実行ToolStripMenuItem1.Size = new System.Drawing.Size(140, 22);
            this.今すぐ実行ToolStripMenuItem1.Text = "今すぐ実行(&R)";
            this.今すぐ実行ToolStripMenuItem1.Click += new System.EventHandler(this.今すぐ実行ToolStripMenuItem_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerReportsProgress = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 347);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "お名前.com ダイナミックDNSクライアント";
            this.ClientSizeChanged += new System.EventHandler(this.Form1_ClientSizeChanged);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_Closing);
            this.contextMenuForNotifyIcon.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuForGridView.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
