/*
 * Adds or edits one row of the main screen's HostList table. The constructor fills the fields from
 * the row whose HostName equals the name passed in; if none matches, the defaults stay. On OK, the
 * full host name is built from subdomain and domain, and the inputs are checked in a fixed order,
 * showing only the first error. The row is then updated, or added as active, in the shared table.
 * The owner's grid is rebound and the host selected before the dialog closes.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;

namespace BelvaTo
{
    /// <summary>
    /// ホスト設定の新規作成・編集画面
    /// </summary>
    public class FormAdd : System.Windows.Forms.Form
    {
        #region -------------------- Fields --------------------
        /// <summary>
        /// 呼び出し元のメイン画面
        /// </summary>
        private Form1 _owner;

        /// <summary>
        /// 編集対象のホスト名 (新規作成時は空文字)
        /// </summary>
        private string _hostName;
        #endregion

        #region -------------------- Properties --------------------
        /// <summary>
        /// 現在のIPアドレスの表示文字列
        /// </summary>
        public string LblCurrentIpAddressText
        {
            // Lets the caller show the current address next to the automatic option; nothing in
            // this form sets it.
            get { return this.lblCurrentIpAddress.Text; }
            set { this.lblCurrentIpAddress.Text = value; }
        }

        /// <summary>
        /// ホスト設定値格納テーブル
        /// </summary>
        private DataTable HostList
        {
            // Read through the owner on each access, so this form always works on the main
            // screen's live table.
            get { return this._owner.AppDbFromXml.Tables["HostList"]; }
        }
        #endregion

        /// <summary>
        /// ホスト名が一致するホスト設定の行を返します
        /// </summary>
        /// <param name="hostName"></param>
        /// <returns></returns>
        private DataRow[] SelectHost(string hostName)
        {
            // Exact match on HostName; returns an empty array when no row matches.
            return this.HostList.Select(string.Format("HostName = '{0}'", hostName));
        }

        #region -------------------- Constructor --------------------
        public FormAdd(Form1 owner, string hostName)
        {
            InitializeComponent();

            this._owner = owner;
            this._hostName = hostName;

            // 編集時は対象のホスト設定を表示する
            foreach (DataRow row in this.SelectHost(this._hostName))
            {
                // If several rows match, the values of the last one remain in the fields.
                this.txtSubDomain.Text = row["SubDomain"].ToString();
                this.txtDomain.Text = row["Domain"].ToString();
                this.txtRensadexId.Text = row["RensadexId"].ToString();
                this.txtRensadexPass.Text = row["RensadexPass"].ToString();
                // Only the manual option is set; it shares the group with the automatic one, which
                // is checked by default and unchecks itself.
                this.rdoNonAutoMode.Checked = !Convert.ToBoolean(row["IsAutoMode"]);
                this.txtNonAutoIpAddress.Text = row["NonAutoIpAddress"].ToString();
            }
        }
        #endregion

        #region -------------------- Events --------------------
        /// <summary>
        /// [OK]ボタンクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            string subDomain = this.txtSubDomain.Text.Trim();
            string domain = this.txtDomain.Text.Trim();
            string ipAddress = this.txtNonAutoIpAddress.Text.Trim();
            string hostName = subDomain != string.Empty ? string.Format("{0}.{1}", subDomain, domain) : domain;

            // 入力チェック
            string errorMessage = string.Empty;
            IPAddress ip;
            if (domain == string.Empty)
            {
                errorMessage = "ドメインを入力してください。";
            }
            else if (this.txtRensadexId.Text.Trim() == string.Empty)
            {
                errorMessage = "お名前IDを入力してください。";
            }
            else if (this.txtRensadexPass.Text == string.Empty)
            {
                // The password is not trimmed, here or when stored, so surrounding spaces are kept
                // as typed.
                errorMessage = "パスワードを入力してください。";
            }
            else if (this.rdoNonAutoMode.Checked && !(IPAddress.TryParse(ipAddress, out ip)
                && ip.AddressFamily == AddressFamily.InterNetwork && ipAddress.Split('.').Length == 4))
            {
                // Reached in manual mode only. The four-part test rejects short forms such as
                // "10.1", which IPAddress.TryParse accepts as IPv4.
                errorMessage = "IPアドレスを正しく入力してください。";
            }
            else if (hostName != this._hostName && this.SelectHost(hostName).Length > 0)
            {
                // The duplicate check is skipped when the name is unchanged, so saving an edited
                // host does not collide with its own row.
                errorMessage = string.Format("[{0}] は既に登録されています。", hostName);
            }
            if (errorMessage != string.Empty)
            {
                MessageBox.Show(errorMessage, "入力エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 新規作成時は行を追加、編集時は対象の行を更新
            DataRow[] rows = this.SelectHost(this._hostName);
            // The lookup uses the original name, so a renamed host updates its existing row
            // instead of adding one.
            DataRow row = rows.Length > 0 ? rows[0] : this.HostList.NewRow();
            row["HostName"] = hostName;
            // An empty subdomain is stored as DBNull rather than an empty string.
            row["SubDomain"] = subDomain != string.Empty ? (object)subDomain : DBNull.Value;
            row["Domain"] = domain;
            row["RensadexId"] = this.txtRensadexId.Text.Trim();
            row["RensadexPass"] = this.txtRensadexPass.Text;
            row["IsAutoMode"] = this.rdoAutoMode.Checked;
            // The manual address is stored even in automatic mode, where it was not validated.
            row["NonAutoIpAddress"] = ipAddress;
            if (rows.Length == 0)
            {
                // Only new rows get IsActive; edited rows keep their current value.
                row["IsActive"] = true;
                this.HostList.Rows.Add(row);
            }

            // The grid is rebound before the selection is set by the new host name.
            this._owner.BindGridView();
            this._owner.SetSelectedStatus(hostName);
            this.Close();
        }
        #endregion

        #region -------------------- Additional declarations --------------------
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtSubDomain;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.TextBox txtRensadexId;
        private System.Windows.Forms.TextBox txtRensadexPass;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdoAutoMode;
        private System.Windows.Forms.Label lblCurrentIpAddress;
        private System.Windows.Forms.RadioButton rdoNonAutoMode;
        private System.Windows.Forms.TextBox txtNonAutoIpAddress;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        #endregion

        #region -------------------- Windows Form Designer generated code --------------------
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtSubDomain = new System.Windows.Forms.TextBox();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.txtRensadexId = new System.Windows.Forms.TextBox();
            this.txtRensadexPass = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoAutoMode = new System.Windows.Forms.RadioButton();
            this.lblCurrentIpAddress = new System.Windows.Forms.Label();
            this.rdoNonAutoMode = new System.Windows.Forms.RadioButton();
            this.txtNonAutoIpAddress = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "サブドメイン";
            // 
            // txtSubDomain
            // 
            this.txtSubDomain.Location = new System.Drawing.Point(100, 12);
            this.txtSubDomain.Name = "txtSubDomain";
            this.txtSubDomain.Size = new System.Drawing.Size(220, 19);
            this.txtSubDomain.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 42);
            this.label2.Name = "label2";
            this.label2.TabIndex = 2;
            this.label2.Text = "ドメイン";
            // 
            // txtDomain
            // 
            this.txtDomain.Location = new System.Drawing.Point(100, 39);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new System.Drawing.Size(220, 19);
            this.txtDomain.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Name = "label3";
            this.label3.TabIndex = 4;
            this.label3.Text = "お名前ID";
            // 
            // txtRensadexId
            // 
            this.txtRensadexId.Location = new System.Drawing.Point(100, 66);
            this.txtRensadexId.Name = "txtRensadexId";
            this.txtRensadexId.Size = new System.Drawing.Size(220, 19);
            this.txtRensadexId.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 96);
            this.label4.Name = "label4";
            this.label4.TabIndex = 6;
            this.label4.Text = "パスワード";
            // 
            // txtRensadexPass
            // 
            this.txtRensadexPass.Location = new System.Drawing.Point(100, 93);
            this.txtRensadexPass.Name = "txtRensadexPass";
            this.txtRensadexPass.PasswordChar = '*';
            this.txtRensadexPass.Size = new System.Drawing.Size(220, 19);
            this.txtRensadexPass.TabIndex = 7;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoAutoMode);
            this.groupBox1.Controls.Add(this.lblCurrentIpAddress);
            this.groupBox1.Controls.Add(this.rdoNonAutoMode);
            this.groupBox1.Controls.Add(this.txtNonAutoIpAddress);
            this.groupBox1.Location = new System.Drawing.Point(12, 122);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(308, 75);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "更新するIPアドレス";
            // 
            // rdoAutoMode
            // 
            this.rdoAutoMode.AutoSize = true;
            this.rdoAutoMode.Checked = true;
            this.rdoAutoMode.Location = new System.Drawing.Point(10, 20);
            this.rdoAutoMode.Name = "rdoAutoMode";
            this.rdoAutoMode.TabIndex = 0;
            this.rdoAutoMode.TabStop = true;
            this.rdoAutoMode.Text = "現在のIPアドレス";
            this.rdoAutoMode.UseVisualStyleBackColor = true;
            // 
            // lblCurrentIpAddress
            // 
            this.lblCurrentIpAddress.AutoSize = true;
            this.lblCurrentIpAddress.Location = new System.Drawing.Point(150, 22);
            this.lblCurrentIpAddress.Name = "lblCurrentIpAddress";
            this.lblCurrentIpAddress.TabIndex = 1;
            // 
            // rdoNonAutoMode
            // 
            this.rdoNonAutoMode.AutoSize = true;
            this.rdoNonAutoMode.Location = new System.Drawing.Point(10, 46);
            this.rdoNonAutoMode.Name = "rdoNonAutoMode";
            this.rdoNonAutoMode.TabIndex = 2;
            this.rdoNonAutoMode.Text = "IPアドレスを指定";
            this.rdoNonAutoMode.UseVisualStyleBackColor = true;
            // 
            // txtNonAutoIpAddress
            // 
            this.txtNonAutoIpAddress.Location = new System.Drawing.Point(150, 45);
            this.txtNonAutoIpAddress.Name = "txtNonAutoIpAddress";
            this.txtNonAutoIpAddress.Size = new System.Drawing.Size(146, 19);
            this.txtNonAutoIpAddress.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(164, 210);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 9;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(245, 210);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormAdd
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(332, 245);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSubDomain);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDomain);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtRensadexId);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtRensadexPass);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAdd";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ホスト設定";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
