/*
 * Dialog for the IP check interval. The constructor preselects the combo item equal to the owner's
 * stored IpCheckInterval string, such as "10分". OK writes the chosen item back and calls
 * ChangeTimer on the owner; Cancel closes without writing.
 */
using System;
using System.Windows.Forms;

namespace BelvaTo
{
    /// <summary>
    /// 環境設定画面
    /// </summary>
    public class FormEnv : System.Windows.Forms.Form
    {
        /// <summary>
        /// 呼び出し元のメイン画面
        /// </summary>
        private Form1 _owner;

        #region -------------------- Constructor --------------------
        public FormEnv(Form1 owner)
        {
            InitializeComponent();

            this._owner = owner;
            // The combo is a drop-down list, so only a stored value identical to one of its item
            // strings is preselected.
            this.cmbIpCheckInterval.SelectedItem = this._owner.AppProperties["IpCheckInterval"].ToString();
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
            // 更新間隔を保存してタイマーを再設定
            this._owner.AppProperties["IpCheckInterval"] = this.cmbIpCheckInterval.SelectedItem.ToString();
            // The new value is stored before ChangeTimer is called.
            this._owner.ChangeTimer();
            this.Close();
        }
        #endregion

        #region -------------------- Additional declarations --------------------
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbIpCheckInterval;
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
            this.cmbIpCheckInterval = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "更新間隔";
            // 
            // cmbIpCheckInterval
            // 
            this.cmbIpCheckInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIpCheckInterval.Items.AddRange(new object[] {
            "5分",
            "10分",
            "30分",
            "60分",
            "3時間",
            "6時間",
            "12時間",
            "24時間"});
            this.cmbIpCheckInterval.Location = new System.Drawing.Point(90, 16);
            this.cmbIpCheckInterval.Name = "cmbIpCheckInterval";
            this.cmbIpCheckInterval.Size = new System.Drawing.Size(121, 20);
            this.cmbIpCheckInterval.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(55, 54);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(136, 54);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormEnv
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(228, 91);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbIpCheckInterval);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEnv";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "環境設定";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
