/*
 * Supplies shared pieces for talking to a line-based TCP service: response codes, a Telnet wrapper
 * that sends lines and collects replies, and two plain data holders. GetIPAddress opens a Telnet,
 * switches its line terminator to "\n" and sets a read timeout before reading. It then takes the
 * address from the first reply line. GetAppDbFromXml loads a DataSet from the XML file whose path
 * GetAppDbPath builds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Data;

namespace BelvaTo.Common
{
    /// <summary>
    /// レスポンスコード
    /// </summary>
    public class Defines
    {
        /// <summary>
        /// Values are set explicitly, so casting to int gives fixed codes 0 to 6.
        /// </summary>
        public enum ResponseEnum
        {
            /// <summary>
            /// コマンド処理成功
            /// </summary>
            CommandSuccessful = 0,
            /// <summary>
            /// コマンド処理失敗
            /// </summary>
            CommandError = 1,
            /// <summary>
            /// サーバーのユーザー認証失敗
            /// </summary>
            LoginError = 2,
            /// <summary>
            /// サーバーのデータベースエラー
            /// </summary>
            DbError = 3,
            /// <summary>
            /// IPアドレスのフォーマットが誤っている
            /// </summary>
            IpAddressError = 4,
            /// <summary>
            /// サーバーとコネクションが張れない
            /// </summary>
            NoConnection = 5,
            /// <summary>
            /// サーバーで該当のドメインが見つからない
            /// </summary>
            NotFound = 6
        }

        public const string COMMAND_EOF_STRING = "\n.";

    }

    /// <summary>
    /// Telnet通信クラス
    /// </summary>
    public class Telnet : IDisposable
    {
        // コンストラクタ
        public Telnet(string hostName, int port)
        {
            try
            {
                // Connects at once, so a constructed Telnet always holds an open stream, and the
                // timeout properties below depend on that stream.
                Client = new TcpClient(hostName, port);
                NetStream = Client.GetStream();
                Writer = new StreamWriter(NetStream);
                Reader = new StreamReader(NetStream);
                // Default terminator, used by GetResponse both to detect the end of a reply and to
                // split it into lines.
                LineFeedString = "\r\n";        //改行文字
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// メッセージ送信
        /// </summary>
        public void SendMessage(string message)
        {
            try
            {
                // An empty message sends nothing at all, not even a bare line break.
                if (message == string.Empty)
                {
                    return;
                }
                //送信
                this.Writer.WriteLine(message);
                // Without Flush the text could stay in the writer's buffer, and the following
                // GetResponse would wait for a reply to a command never sent.
                Writer.Flush();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 応答データ取得
        /// </summary>
        /// <returns></returns>
        public List<string> GetResponse()
        {
            List<string> messageList = new List<string>();
            try
            {
                Byte[] buf = new Byte[1024];
                StringBuilder responseMessage = new StringBuilder();
                int readLength = 0;
                // Keeps reading 1024-byte chunks until Read returns 0 (peer closed), or until
                // nothing more is waiting and the text so far ends with LineFeedString.
                do
                {
                    // レスポンスデータ分ループ
                    readLength = NetStream.Read(buf, 0, buf.Length);
                    responseMessage.Append(Encoding.UTF8.GetString(buf, 0, readLength));
                }
                while (readLength > 0 && (NetStream.DataAvailable || !responseMessage.ToString().EndsWith(this.LineFeedString)));

                // The terminator is used as a regex pattern; "\r\n" and "\n" contain no
                // metacharacters. For example, "a\r\nb\r\n" splits into "a", "b" and "", and the
                // empty piece is dropped below.
                string[] arrayGetLines = System.Text.RegularExpressions.Regex.Split(responseMessage.ToString(), this.LineFeedString);
                foreach (var item in arrayGetLines)
                {
                    if (item != string.Empty)
                    {
                        messageList.Add(item);
                    }
                }
                // A reply made only of terminators raises an error rather than returning an empty
                // list.
                if (messageList.Count == 0)
                {
                    throw new Exception("結果取得に失敗しました。");
                }

                return messageList;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// リソースを破棄する
        /// </summary>
        public void Dispose()
        {
            if (this.Writer != null)
            {
                this.Writer.Dispose();
            }
            if (this.Reader != null)
            {
                this.Reader.Dispose();
            }
            if (this.NetStream != null)
            {
                this.NetStream.Dispose();
            }

            if (this.Client != null)
            {
                // The client is closed only if it still reports a connection.
                if (this.Client.Connected)
                {
                    this.Client.Close();
                }
            }

        }


        //プロパティ
        private TcpClient Client { get; set; }
        private NetworkStream NetStream { get; set; }
        private StreamWriter Writer { get; set; }
        private StreamReader Reader { get; set; }
        public string LineFeedString { get; set; }
        /// <summary>
        /// Both timeouts forward to NetStream in milliseconds; once the read timeout passes, Read
        /// throws, and that propagates out of GetResponse.
        /// </summary>
        public int ReadTimeOut { get { return this.NetStream.ReadTimeout; } set { this.NetStream.ReadTimeout = value; } }
        public int WriteTimeOut { get { return this.NetStream.WriteTimeout; } set { this.NetStream.WriteTimeout = value; } }
    }

    public class DiceResponse
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public DiceResponse(int code, string message)
        {
            Code = code;
            Message = message;
        }
    }

    public class HostInfo
    {
        public string SubDomain { get; set; }
        public string Domain { get; set; }
        public string IpAddress { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
    }

    public static class Utils
    {
        /// <summary>
        /// IPアドレスを取得
        /// </summary>
        /// <returns></returns>
        public static string GetIPAddress(string host, int port)
        {
            try
            {
                string ipAddress = string.Empty;
                // The using block disposes the connection even when reading or parsing fails.
                using (Telnet telnet = new Telnet(host, port))
                {
                    telnet.LineFeedString = "\n";
                    telnet.ReadTimeOut = 5000;
                    // Skips the first six characters of the first reply line. A line shorter than
                    // that makes Substring throw, which the catch turns into an empty result.
                    ipAddress = telnet.GetResponse()[0].Substring(6);
                }
                return ipAddress;
            }
            catch (Exception)
            {
                // Any failure, including connect errors, timeouts and short replies, yields
                // string.Empty, so callers must test for it.
                return string.Empty;
            }
        }

        /// <summary>
        /// データストアのパスを取得
        /// </summary>
        /// <returns></returns>
        public static string GetAppDbPath()
        {
            // Builds the path to AppDB.xml in a fixed subfolder of the current user's roaming
            // application-data folder.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"RensadexDDNS", "AppDB.xml");
        }
        /// <summary>
        /// データストアからDATASETを取得
        /// </summary>
        /// <returns></returns>
        public static DataSet GetAppDbFromXml()
        {
            try
            {
                DataSet ds = new DataSet();
                // ReadSchema applies the inline schema stored in the file, so tables and column
                // types come from the file itself.
                ds.ReadXml(Utils.GetAppDbPath(), XmlReadMode.ReadSchema);
                return ds;
            }
            catch (Exception)
            {
                // Every failure, such as a missing file or bad XML, is replaced with one generic
                // exception whose message is the only detail kept.
                throw new Exception("データストアの情報取得に失敗しました。");
            }
        }
    }
}
