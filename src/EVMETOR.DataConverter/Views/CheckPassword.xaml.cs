/*
 * A modal gate that runs before a conversion. It checks the typed operation password, stores the
 * entered backend address in App.ApiUrl, and confirms that address by calling its check endpoint.
 * The dialog returns true only after all checks pass, and pressing Enter in the password box runs
 * the same path as the OK button.
 */
using EVMETOR.Toolkit;
using EVMETOR.Toolkit.Helpers;
using EVMETOR.Toolkit.Windows;
using System;
using System.Configuration;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DataConverter.Core.Utils;
using System.Net;

namespace EVMETOR.DataConverter.Views
{
    public partial class CheckPassword : DialogWindow
    {
        public CheckPassword()
            : base()
        {
            InitializeComponent();
            txtPassword.Focus();
            
            txtPassword.KeyDown += (s, e) => {
                if (e.Key == Key.Return)
                {
                    this.btnOK_Click(this.btnOK, new RoutedEventArgs());
                }
            };

        }
       
        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox obj = (PasswordBox)sender;
            PasswordBoxBindingHelper.SetPasswordBoxSelection(obj, obj.Password.Length + 1, obj.Password.Length + 1);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string password = this.txtPassword.Password;
            // Assigned before any validation, so App.ApiUrl keeps the entered text even when a
            // later check fails or the dialog is then cancelled.
            App.ApiUrl = txtPassword2.Text;
            if (string.IsNullOrWhiteSpace(password))
            {
                this.Information("请输入特殊操作密码！");
                return;
            }

            // The password is the SpecialPassword setting in the exe's config, or today's date
            // (yyyyMMdd) while that setting is empty.
            string specialPassword = ConfigurationManager.AppSettings["SpecialPassword"];
            if (string.IsNullOrEmpty(specialPassword))
                specialPassword = DateTime.Now.ToString("yyyyMMdd");
            // The comparison is exact and case-sensitive, with no trimming of the input.
            if (!password.Equals(specialPassword))
            {
                this.Information("密码不正确！");
                this.txtPassword.Focus();
                return;
            }

            if (string.IsNullOrWhiteSpace(App.ApiUrl))
            {
                this.Information("请输入烘焙e家管理后台地址！");
                return;
            }
            try
            {
                // The check passes only when the response body is exactly the JSON string
                // "success" with its quotes. Any other body, or any exception from the request,
                // counts as failure.
                string res = GetRequest(App.ApiUrl + "/API/DataConverter/Check");
                if (!res.Equals("\"success\""))
                    {
                        this.Information("地址验证不通过！");
                        return;
                    }
                }
                catch (Exception)
                {
                    this.Information("地址验证不通过！");
                    return;
                }
            

            this.DialogResult = true;
            this.Close();
        }
        string GetRequest(string url)
        {
            string result = null;
            // Request errors propagate to btnOK_Click, which reports them as a failed address
            // check.
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = Encoding.UTF8;
                    result = wc.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return result;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // A false result makes TransMain's OKCommand_Executed return without starting the
            // conversion.
            this.DialogResult = false;
            this.Close();
        }
    }
}
