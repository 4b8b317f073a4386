/*
 * Covers the rules behind the operations: the reply codes RunCommand returns, and how
 * Utils.GetIPAddress reads and gives up. It also checks what Form1 shows when the IP check fails,
 * which inputs FormAdd refuses, and when Logger starts log.dat afresh. Network checks go either to
 * the StandIn server's two ports or to short-lived loopback listeners.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BelvaTo;
using BelvaTo.Common;
using Xunit;
using static BelvaTo.Tests.Ui;

namespace BelvaTo.Tests
{
    /// <summary>
    /// 各操作が頼る規則と分岐、エラー時の動き
    /// </summary>
    [Collection("DDNS")]
    public class RuleTests
    {
        private readonly StandIn server;

        public RuleTests(StandIn server)
        {
            this.server = server;
            // Clears leftover records so the empty-record assertions only see this test's
            // commands.
            this.server.TakeRecords();
        }

        [Fact]
        public void RunCommand_ReturnsFirstFailedCodeOrNegativeOnConnectionError()
        {
            SslTcpClient client = new SslTcpClient();
            HostInfo info = new HostInfo { SubDomain = "www", Domain = "example.com", IpAddress = "127.0.0.1", UserId = "user01", Password = "wrong" };
            // A wrong password must fail at login, with LoginError.
            DiceResponse wrongPassword = client.RunCommand("localhost", this.server.UpdatePort, info);
            info.Password = "pass01";
            // The right password with a domain user01 does not have gives NotFound, whose message
            // starts with 006.
            info.Domain = "example.org";
            DiceResponse notHeld = client.RunCommand("localhost", this.server.UpdatePort, info);

            Assert.Equal((int)Defines.ResponseEnum.LoginError, wrongPassword.Code);
            Assert.Equal((int)Defines.ResponseEnum.NotFound, notHeld.Code);
            Assert.StartsWith("006 ", notHeld.Message);
            // Neither failed command may leave an update record.
            Assert.Empty(this.server.TakeRecords());
            // Nothing listens on a fresh FreePort port, so the connection fails and RunCommand
            // reports a negative code instead of throwing.
            Assert.True(client.RunCommand("localhost", StandIn.FreePort(), info).Code < 0);
        }

        [Fact]
        public async Task GetIPAddress_ReturnsCallerAddressOrEmptyWhenNothingAnswers()
        {
            Assert.Equal("127.0.0.1", Utils.GetIPAddress("localhost", this.server.IpPort));
            // A refused connection gives an empty string rather than an exception.
            Assert.Equal(string.Empty, Utils.GetIPAddress("localhost", StandIn.FreePort()));

            // 応答が2回に分かれて届いても、行の終わりまで読む
            TcpListener split = new TcpListener(IPAddress.Loopback, 0);
            split.Start();
            Task sending = Task.Run(() =>
            {
                using (TcpClient client = split.AcceptTcpClient())
                {
                    // Sends 8 bytes, then pauses 300 ms before the other 8, so a reader stopping
                    // at its first read would get a partial address.
                    client.GetStream().Write(Encoding.ASCII.GetBytes("IPV4: 12"), 0, 8);
                    Thread.Sleep(300);
                    client.GetStream().Write(Encoding.ASCII.GetBytes("7.0.0.1\n"), 0, 8);
                }
            });
            // Correct only if GetIPAddress keeps reading until the newline.
            Assert.Equal("127.0.0.1", Utils.GetIPAddress("localhost", ((IPEndPoint)split.LocalEndpoint).Port));
            // Awaited so that an exception in the sending task fails the test.
            await sending;
            split.Stop();

            // 接続を受けても何も返さないサーバーでは、待ち続けずに空文字列を返す
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            // Runs on a pool thread so the test can cap the wait with a 15-second delay.
            Task<string> answer = Task.Run(() => Utils.GetIPAddress("localhost", ((IPEndPoint)silent.LocalEndpoint).Port));
            // True only if GetIPAddress returned within 15 seconds against a server that never
            // writes.
            bool answered = await Task.WhenAny(answer, Task.Delay(TimeSpan.FromSeconds(15))) == answer;
            silent.Stop();
            Assert.True(answered);
            Assert.Equal(string.Empty, await answer);
        }

        [Fact]
        public void NoHostIsUpdatedWhenIpCheckFails()
        {
            Run(() =>
            {
                // The IP check points at an unused port while the update server stays reachable.
                using (Form1 form = Start(StandIn.FreePort(), this.server, Host("www", "example.com")))
                {
                    // The failure text fills the status label, which also meets WaitForRun's
                    // non-empty condition.
                    Assert.Equal("IPアドレス取得に失敗しました。", Field<ToolStripStatusLabel>(form, "toolStripStatusLabel2").Text);
                    Assert.Empty(this.server.TakeRecords());
                    // The host's result cell stays empty.
                    Assert.Equal(new[] { "" }, Grid(form, 4));
                }
            });
        }

        [Fact]
        public void FormAdd_RefusesWrongInputAndStaysOpen()
        {
            Run(() =>
            {
                using (Form1 form = Start(this.server, Host("www", "example.com")))
                {
                    int messages = 0;
                    bool stayedOpen = false;
                    WhenOpen("FormAdd", fa =>
                    {
                        // Each refusal shows a message box; the handler counts it and closes it
                        // with OK, and only then does the click return.
                        Action refused = () =>
                        {
                            WhenOpen("MessageBoxForm", box => { messages++; box.DialogResult = DialogResult.OK; });
                            Click(fa, "btnOk");
                        };
                        Field<TextBox>(fa, "txtRensadexId").Text = "user01";
                        Field<TextBox>(fa, "txtRensadexPass").Text = "pass01";
                        Field<TextBox>(fa, "txtSubDomain").Text = "www";
                        refused();                                                  // ドメインが空
                        Field<TextBox>(fa, "txtDomain").Text = "example.com";
                        refused();                                                  // 登録済みのホスト名
                        Field<TextBox>(fa, "txtSubDomain").Text = "ftp";
                        Field<RadioButton>(fa, "rdoNonAutoMode").Checked = true;
                        Field<TextBox>(fa, "txtNonAutoIpAddress").Text = "1.2.3";
                        refused();                                                  // IPv4 アドレスでない
                        // Still visible after three refusals, so none of them closed the dialog.
                        stayedOpen = fa.Visible;
                        Click(fa, "btnCancel");
                    });
                    Click(form, "新規作成ToolStripMenuItem");

                    // Exactly one message per refused click.
                    Assert.Equal(3, messages);
                    Assert.True(stayedOpen);
                    Assert.Equal(new[] { "www.example.com" }, Grid(form, 1));
                    Assert.Equal(1, form.AppDbFromXml.Tables["HostList"].Rows.Count);
                }
            });
        }

        [Fact]
        public void Logger_StartsLogDatAfreshOnANewDay()
        {
            string path = Path.Combine(Environment.CurrentDirectory, "log.dat");
            File.WriteAllText(path, "前日の行" + Environment.NewLine);
            // A last-write time of yesterday makes Logger start the file over, so only today's
            // line remains.
            File.SetLastWriteTime(path, DateTime.Now.AddDays(-1));
            Logger.Write(Logger.LogLevel.Info, "今日の行");

            Assert.EndsWith(" Info 今日の行", File.ReadAllLines(path).Single());
        }
    }
}
