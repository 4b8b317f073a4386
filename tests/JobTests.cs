/*
 * Drives Form1 end to end as a user would. Each test writes a host store and shows the form
 * through Ui.Start, all inside Run on the shared UI thread. It then clicks menu items or buttons
 * by their private field names. Finally it checks the grid, the in-memory DataSet and the updates
 * recorded by the StandIn server. A dialog opened by a click is handled by a WhenOpen callback
 * registered before that click, because the click blocks in the modal loop until the dialog
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BelvaTo;
using BelvaTo.Common;
using Xunit;
using static BelvaTo.Tests.Ui;

namespace BelvaTo.Tests
{
    /// <summary>
    /// 利用者が行う操作を Form1 から通して確かめる
    /// </summary>
    [Collection("DDNS")]
    public class JobTests
    {
        /// <summary>
        /// xUnit shares this instance across the DDNS collection, so this class and RuleTests use
        /// one server process and one record file.
        /// </summary>
        private readonly StandIn server;

        public JobTests(StandIn server)
        {
            this.server = server;
            // Discards records left by an earlier test; parallel runs are disabled for the
            // assembly, so no other test writes records meanwhile.
            this.server.TakeRecords();
        }

        [Fact]
        public void StartListsHostsOfStore()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com"), Host(null, "example.com")))
                {
                    // Column 1 shows the host name, in store order; a host with a null subdomain
                    // is listed by its bare domain.
                    Assert.Equal(new[] { "www.example.com", "example.com" }, Grid(form, 1));
                }
            });
        }

        [Fact]
        public void IpCheckShowsAddressInStatusBar()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server))
                {
                    // Start has already waited for the IP check to fill this label, and over
                    // localhost the IP port reports 127.0.0.1. Only the prefix is compared, so any
                    // text after the address is ignored.
                    Assert.StartsWith("IP address : 127.0.0.1 ", Field<ToolStripStatusLabel>(form, "toolStripStatusLabel2").Text);
                }
            });
        }

        [Fact]
        public void StartUpdatesEveryActiveHost()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com"), Host("off", "example.com", isActive: false)))
                {
                    // Records come from the automatic run at startup; the inactive off.example.com
                    // must not appear among them.
                    Assert.Equal(new Dictionary<string, string> { { "www.example.com", "127.0.0.1" } }, this.server.TakeRecords());
                    // Column 4 has one entry per stored host: the active host gets the server
                    // reply and the inactive one keeps an empty cell.
                    Assert.Equal(new[] { "000 COMMAND SUCCESSFUL", "" }, Grid(form, 4));
                }
            });
        }

        [Fact]
        public void RunAllUpdatesEveryActiveHost()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com"), Host(null, "example.com", fixedIp: "127.0.0.2"),
                    Host(null, "日本語.jp"), Host("off", "example.com", isActive: false)))
                {
                    // Clears the startup run's records so the checks below see only what the
                    // button caused.
                    this.server.TakeRecords();
                    Click(form, "btnAllRun");
                    // The button starts the background worker; WaitForRun polls until the worker
                    // is idle and the button is enabled again.
                    WaitForRun(form);

                    Assert.Equal(new Dictionary<string, string> {
                        { "www.example.com", "127.0.0.1" }, { "example.com", "127.0.0.2" }, { "xn--wgv71a119e.jp", "127.0.0.1" } },
                        this.server.TakeRecords());
                    // Column 2 shows the address sent for each row, fixed ones included; the
                    // inactive row stays empty.
                    Assert.Equal(new[] { "127.0.0.1", "127.0.0.2", "127.0.0.1", "" }, Grid(form, 2));
                    Assert.Equal(new[] { "000 COMMAND SUCCESSFUL", "000 COMMAND SUCCESSFUL", "000 COMMAND SUCCESSFUL", "" }, Grid(form, 4));
                }
            });
        }

        [Fact]
        public void RunOneUpdatesOnlySelectedHost()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com"), Host(null, "example.com")))
                {
                    this.server.TakeRecords();
                    // Makes example.com the row the menu item acts on, which the single-key
                    // assertion below confirms.
                    form.SetSelectedStatus("example.com");
                    Click(form, "今すぐ実行ToolStripMenuItem");
                    WaitForRun(form);

                    // The unselected www host must not have been updated.
                    Assert.Equal(new[] { "example.com" }, this.server.TakeRecords().Keys);
                }
            });
        }

        [Fact]
        public void AddPutsHostInGridAndStore()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com")))
                {
                    // Registered before the click because the click opens FormAdd modally and
                    // returns only after it closes; the handler runs inside that modal loop.
                    WhenOpen("FormAdd", fa =>
                    {
                        Field<TextBox>(fa, "txtSubDomain").Text = "ftp";
                        Field<TextBox>(fa, "txtDomain").Text = "example.com";
                        Field<TextBox>(fa, "txtRensadexId").Text = "user01";
                        Field<TextBox>(fa, "txtRensadexPass").Text = "pass01";
                        Click(fa, "btnOk");
                    });
                    Click(form, "新規作成ToolStripMenuItem");

                    // The new host is appended after the existing one, named subdomain plus
                    // domain.
                    Assert.Equal(new[] { "www.example.com", "ftp.example.com" }, Grid(form, 1));
                    // Checks the stored row as well as the grid. IsActive and IsAutoMode come out
                    // true although the dialog never set them.
                    DataRow row = form.AppDbFromXml.Tables["HostList"].Select("HostName = 'ftp.example.com'").Single();
                    Assert.Equal(new object[] { "ftp", "example.com", "user01", "pass01", true, true },
                        new[] { row["SubDomain"], row["Domain"], row["RensadexId"], row["RensadexPass"], row["IsActive"], row["IsAutoMode"] });
                }
            });
        }

        [Fact]
        public void EditChangesHostInPlace()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com")))
                {
                    // Captured inside the callback so the check can run after the dialog has
                    // closed.
                    string shownDomain = null;
                    WhenOpen("FormAdd", fa =>
                    {
                        shownDomain = Field<TextBox>(fa, "txtDomain").Text;
                        Field<TextBox>(fa, "txtSubDomain").Text = string.Empty;
                        Field<RadioButton>(fa, "rdoNonAutoMode").Checked = true;
                        Field<TextBox>(fa, "txtNonAutoIpAddress").Text = "127.0.0.3";
                        Click(fa, "btnOk");
                    });
                    form.SetSelectedStatus("www.example.com");
                    Click(form, "編集ToolStripMenuItem");

                    // Shows the dialog opened prefilled with the selected host's domain.
                    Assert.Equal("example.com", shownDomain);
                    Assert.Equal(new[] { "example.com" }, Grid(form, 1));
                    // Single() shows the edit replaced the row instead of adding one. The emptied
                    // subdomain is stored as DBNull, and manual mode stores IsAutoMode false
                    // together with the typed address.
                    DataRow row = form.AppDbFromXml.Tables["HostList"].Rows.Cast<DataRow>().Single();
                    Assert.Equal(new object[] { "example.com", DBNull.Value, false, "127.0.0.3" },
                        new[] { row["HostName"], row["SubDomain"], row["IsAutoMode"], row["NonAutoIpAddress"] });
                }
            });
        }

        [Fact]
        public void DeleteRemovesSelectedHost()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com"), Host(null, "example.com")))
                {
                    form.SetSelectedStatus("www.example.com");
                    Click(form, "削除ToolStripMenuItem");

                    // The grid loses the row, and the DataSet keeps only the unselected host.
                    Assert.Equal(new[] { "example.com" }, Grid(form, 1));
                    Assert.Equal("example.com", form.AppDbFromXml.Tables["HostList"].Rows.Cast<DataRow>().Single()["HostName"]);
                }
            });
        }

        [Fact]
        public void UntickingActiveDisablesHost()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com")))
                {
                    // Column 0 is bound to IsActive; editing the cell must reach the store with no
                    // separate save.
                    Field<DataGridView>(form, "dataGridView1")[0, 0].Value = false;

                    Assert.Equal(false, form.AppDbFromXml.Tables["HostList"].Rows[0]["IsActive"]);
                }
            });
        }

        [Fact]
        public void EnvStoresIntervalAndRearmsTimer()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server))
                {
                    WhenOpen("FormEnv", fe =>
                    {
                        // The combo box items are strings, so the entry is picked by its text.
                        Field<ComboBox>(fe, "cmbIpCheckInterval").SelectedItem = "5分";
                        Click(fe, "btnOk");
                    });
                    Click(form, "環境設定ToolStripMenuItem");

                    // The stored interval is the chosen text, not a number.
                    Assert.Equal("5分", form.AppProperties["IpCheckInterval"]);
                    // The label reads caption, " : ", then the next check time; the part after the
                    // separator is parsed as a DateTime.
                    string next = Field<ToolStripStatusLabel>(form, "toolStripStatusLabel1").Text.Split(new[] { " : " }, StringSplitOptions.None)[1];
                    // A 5-minute interval rearmed at the click leaves between 4 and 5 minutes to
                    // the next check, allowing for the time the test itself takes.
                    Assert.InRange(DateTime.Parse(next) - DateTime.Now, TimeSpan.FromMinutes(4), TimeSpan.FromMinutes(5));
                }
            });
        }

        [Fact]
        public void InfoShowsProductNameAndVersion()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server))
                {
                    string[] texts = null;
                    WhenOpen("FormInfo", fi =>
                    {
                        // Collects all label texts while the dialog is still open.
                        texts = fi.Controls.OfType<Label>().Select(l => l.Text).ToArray();
                        Click(fi, "btnOk");
                    });
                    Click(form, "バージョン情報ToolStripMenuItem");

                    Assembly assembly = typeof(Form1).Assembly;
                    // The product name must be one label's whole text, while the informational
                    // version only has to appear within some label.
                    Assert.Contains(assembly.GetCustomAttribute<AssemblyProductAttribute>().Product, texts);
                    Assert.Contains(texts, t => t.Contains(assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion));
                }
            });
        }

        [Fact]
        public void ExitAsksThenSavesStoreAndExits()
        {
            Run(() =>
            {
                // Writes the store directly because Program.Main creates its own Form1 below, so
                // Start cannot be used.
                WriteStore(this.server.IpPort, this.server, Host("www", "example.com"));
                Form1 shown = null;
                bool visibleAfterNo = false;
                // Fires once Main's form is visible; the whole callback runs inside Main's message
                // loop.
                WhenOpen("Form1", form =>
                {
                    shown = (Form1)form;
                    // Lets the startup update finish so exiting does not overlap the background
                    // worker.
                    WaitForRun(shown);
                    // 「いいえ」では終了しない
                    WhenOpen("MessageBoxForm", box => box.DialogResult = DialogResult.No);
                    // Answered No, so the form must stay visible.
                    Click(form, "終了ToolStripMenuItem1");
                    visibleAfterNo = form.Visible;

                    // Changed only in memory, so finding this value in the file afterwards shows
                    // that exiting saved the store.
                    shown.AppProperties["IpCheckInterval"] = "24時間";
                    WhenOpen("MessageBoxForm", box => box.DialogResult = DialogResult.Yes);
                    // A second exit item, answered Yes, ends the message loop and lets Main
                    // return.
                    Click(form, "終了ToolStripMenuItem");
                });
                // Main is static and non-public, so it is invoked by reflection; the call blocks
                // this UI thread until the application exits.
                typeof(Form1).Assembly.GetType("BelvaTo.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.True(visibleAfterNo);
                // Exiting also hides the tray icon.
                Assert.False(Field<NotifyIcon>(shown, "notifyIcon1").Visible);
                // Rereads the store from the folder chosen by WriteStore.
                Assert.Equal("24時間", Utils.GetAppDbFromXml().Tables["AppProperties"].Rows[0]["IpCheckInterval"]);
            });
        }

        [Fact]
        public void WindowsShutdownSavesStore()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com")))
                {
                    // Changed only in memory; the reread value below shows the shutdown path saved
                    // it.
                    form.AppProperties["IpCheckInterval"] = "24時間";
                    // Windows の終了時に届く WM_QUERYENDSESSION の後でフォームが閉じられる
                    object[] message = { Message.Create(form.Handle, 0x11, IntPtr.Zero, IntPtr.Zero) };
                    // WndProc is protected, so the message is delivered by reflection before
                    // Close.
                    typeof(Form1).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, message);
                    // The next test shows that Close on its own only hides the form to the tray.
                    form.Close();

                    Assert.Equal("24時間", Utils.GetAppDbFromXml().Tables["AppProperties"].Rows[0]["IpCheckInterval"]);
                }
            });
        }

        [Fact]
        public void CloseHidesToTrayAndOpenShowsAgain()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server))
                {
                    // Close hides the window and shows the tray icon rather than disposing the
                    // form.
                    form.Close();
                    Assert.False(form.Visible);
                    Assert.True(Field<NotifyIcon>(form, "notifyIcon1").Visible);

                    // The tray menu's open item shows the same form again.
                    Click(form, "開くToolStripMenuItem");
                    Assert.True(form.Visible);
                }
            });
        }

        [Fact]
        public void LoggerAppendsToLogDat()
        {
            // Deleting first leaves only the two lines written below.
            string path = Path.Combine(Environment.CurrentDirectory, "log.dat");
            File.Delete(path);
            Logger.Write(Logger.LogLevel.Info, "一行目");
            Logger.Write(Logger.LogLevel.Fatal, "二行目");

            string[] lines = File.ReadAllLines(path);
            // Only the end of each line is compared: the level name and the message.
            Assert.EndsWith(" Info 一行目", lines[0]);
            Assert.EndsWith(" Fatal 二行目", lines[1]);
        }
    }
}
