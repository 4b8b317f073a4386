/*
 * Opens a TLS connection over TCP to the given server, reads its greeting, then sends a login, an
 * IP-change and a logout command in that order, reading one response after each. Sending stops as
 * soon as a response code differs from the success code, so the caller gets either the first
 * failed response or the reply to the logout. ReadResponse collects UTF-8 text until it ends with
 * the terminator and parses the first three characters as the code. Any exception along the way
 * becomes a response with code -1.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

namespace BelvaTo.Common
{
    /// <summary>
    /// SSL通信クラス (お名前.com ダイナミックDNS 更新サーバー用)
    /// </summary>
    public class SslTcpClient
    {
        /// <summary>
        /// 更新サーバーに接続してログイン、IPアドレスの更新、ログアウトを行います。
        /// </summary>
        /// <param name="host">更新サーバーのホスト名</param>
        /// <param name="port">更新サーバーのポート番号</param>
        /// <param name="info">更新するホストの情報</param>
        /// <returns>最初に失敗した応答、すべて成功した場合は最後の応答。通信に失敗した場合はコードが負の値</returns>
        public DiceResponse RunCommand(string host, int port, HostInfo info)
        {
            // Handshake failures, timeouts, a closed connection and unparsable codes from
            // ReadResponse all land in the catch below.
            try
            {
                using (TcpClient client = new TcpClient(host, port))
                using (SslStream stream = new SslStream(client.GetStream(), false))
                {
                    // Timeouts are in milliseconds, so 30 seconds each; an expired read throws and
                    // the result becomes code -1.
                    stream.ReadTimeout = 30000;
                    stream.WriteTimeout = 30000;
                    // The server certificate is validated against this host name, and a failed
                    // check throws.
                    stream.AuthenticateAsClient(host);

                    string[] commands = new string[] {
                        string.Format("LOGIN\nUSERID:{0}\nPASSWORD:{1}", info.UserId, info.Password),
                        string.Format("MODIP\n{0}DOMNAME:{1}\nIPV4:{2}",
                            info.SubDomain != string.Empty ? string.Format("HOSTNAME:{0}\n", info.SubDomain) : string.Empty,
                            info.Domain, info.IpAddress),
                        "LOGOUT" };

                    // 接続時の応答
                    DiceResponse dr = this.ReadResponse(stream);
                    foreach (string command in commands)
                    {
                        // The greeting is checked too, so a server that rejects the connection
                        // receives no commands at all.
                        if (dr.Code != (int)Defines.ResponseEnum.CommandSuccessful) break;
                        // Each command is followed by the terminator and a newline, which matches
                        // what ReadResponse waits for on the reply side.
                        byte[] buf = Encoding.UTF8.GetBytes(command + Defines.COMMAND_EOF_STRING + "\n");
                        stream.Write(buf, 0, buf.Length);
                        stream.Flush();
                        dr = this.ReadResponse(stream);
                    }
                    return dr;
                }
            }
            catch (Exception ex)
            {
                // A negative code marks a communication failure rather than a server reply.
                return new DiceResponse(-1, ex.Message);
            }
        }

        /// <summary>
        /// 終端文字列 (COMMAND_EOF_STRING) までの応答を読み込み、先頭3桁をコードとして返します。
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        private DiceResponse ReadResponse(Stream stream)
        {
            StringBuilder response = new StringBuilder();
            byte[] buf = new byte[1024];
            string message = string.Empty;
            // The whole accumulated text is tested on each pass, so a terminator split across two
            // reads is still found.
            while (!message.EndsWith(Defines.COMMAND_EOF_STRING))
            {
                int readLength = stream.Read(buf, 0, buf.Length);
                // Read returns 0 only when the peer has closed the connection, which would
                // otherwise loop forever.
                if (readLength == 0)
                {
                    throw new IOException("サーバーとの接続が切断されました。");
                }
                response.Append(Encoding.UTF8.GetString(buf, 0, readLength));
                // Carriage returns are removed and trailing whitespace trimmed before the test, so
                // line-ending style does not affect detection.
                message = response.ToString().Replace("\r", string.Empty).TrimEnd();
            }
            message = message.Substring(0, message.Length - Defines.COMMAND_EOF_STRING.Length).Trim();
            // A reply shorter than three characters or without a leading number throws here, and
            // RunCommand turns that into code -1.
            return new DiceResponse(Convert.ToInt32(message.Substring(0, 3)), message);
        }
    }
}
