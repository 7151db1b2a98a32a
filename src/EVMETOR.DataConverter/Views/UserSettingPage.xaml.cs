/*
 * Database settings dialog. Init loads the saved UserSetting, or empty source and target settings,
 * and makes it the DataContext the text boxes bind to. It then preselects the saved source and
 * target versions. Choosing a different version copies that version's default database name,
 * account and password into the bound settings. OK writes the combo display texts into
 * VersionName, validates, and hands the settings to TransHelper.SetUserSetting, which saves them
 * and connects; the dialog closes with DialogResult true only when that succeeds.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DataConverter.Core.Model;
using EVMETOR.DataConverter.Common;
using EVMETOR.Toolkit;
using EVMETOR.Toolkit.Windows;
using EVMETOR.Toolkit.Helpers;

namespace EVMETOR.DataConverter.Views
{
    /// <summary>
    /// UserSettingPage.xaml 的交互逻辑
    /// </summary>
    public partial class UserSettingPage : DialogWindow
    {
        /// <summary>
        /// Set in Init; its SetUserSetting both saves the settings and connects.
        /// </summary>
        private TransHelper transHelper;

        /// <summary>
        /// 要绑定的源数据
        /// </summary>
        public UserSetting ViewModel
        {
            // Every binding in the window resolves against this object, so assigning a new one
            // rebinds all fields.
            get { return this.DataContext as UserSetting; }
            set { this.DataContext = value; }
        }


        /// <summary>
        /// 当前选择的数据库版本
        /// </summary>
        private string SourceVersionName = string.Empty;

        /// <summary>
        /// 目标数据库版本
        /// </summary>
        private string TargetVersionName = string.Empty;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="transHelper">转换处理</param>
        public UserSettingPage(TransHelper transHelper)
        {
            InitializeComponent();

            Init(transHelper);
        }


        private void OKCommand_Executed(object sender, RoutedEventArgs e)
        {
            // The combos select by DBName, so the version name is taken from the displayed text
            // here before validation.
            ViewModel.SourceDB.VersionName=this.SourceType.Text;
            ViewModel.TargetDB.VersionName=this.TargetType.Text;

            var response = ViewModel.CheckUserSetting();

            if (!response.Success)
            {
                this.Warning(response.Message);
                return;
            }

            try
            {
               response = this.transHelper.SetUserSetting(ViewModel);

               if (!response.Success)
               {
                   this.Warning(response.Message);
                   return;
               }
            }
            catch (Exception ex)
            {
                // Exceptions from saving or connecting are logged and shown, and the dialog stays
                // open so the user can correct the settings.
                string message = string.Format("未知异常，数据库配置失败。详细信息：{0}", ex.Message);
                Logger.Error(message);
                this.Error(message);
                return;
            }
                      

            this.DialogResult = true;
            this.Close();
        }

        private void CancleCommand_Executed(object sender, RoutedEventArgs e)
        {
            this.Close();
        }        
       
        /// <summary>
        /// 密码框变化
        /// </summary>
        private void txtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordBox = (PasswordBox)sender;

            if (passwordBox == this.txtTargetPassword)
                ViewModel.TargetDB.DBPassWord = passwordBox.Password;
            else
                ViewModel.SourceDB.DBPassWord = passwordBox.Password;

            // After each change the caret is moved past the last character (length + 1).
            PasswordBoxBindingHelper.SetPasswordBoxSelection(passwordBox, passwordBox.Password.Length + 1, passwordBox.Password.Length + 1);
        }

        /// <summary>
        /// 源数据库类型选择处理
        /// </summary>
        private void SourceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The remembered version name stops defaults from being re-applied for the version
            // already chosen. Init seeds it with the saved version, so the selection Init makes
            // does not overwrite the saved database name, account and password.
            VersionInfo versionInfo = this.ViewModel.SourceVersionList.Where(p => p.DBName == this.SourceType.SelectedValue.ToString()).FirstOrDefault();

            if (versionInfo == null)
                return;

            if (!string.IsNullOrEmpty(this.SourceVersionName))
            {
                if (this.SourceVersionName == versionInfo.VersionName)
                    return;
            }

            if (!string.IsNullOrEmpty(this.SourceType.SelectedValue.ToString()))
            {
                this.SourceVersionName = versionInfo.VersionName;

                // A version with an empty DBName leaves the current fields untouched.
                if (!string.IsNullOrEmpty(versionInfo.DBName))
                {
                    ViewModel.SourceDB.DBName = versionInfo.DBName;
                    ViewModel.SourceDB.DBAccount = versionInfo.DBAccount;
                    ViewModel.SourceDB.DBPassWord = versionInfo.DBPassWord;
                }
            }
        }

        /// <summary>
        /// 目标数据库类型选择事件处理
        /// </summary>
        private void TargetType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same rules as the source handler, applied to the target settings.
            VersionInfo versionInfo = this.ViewModel.TargetVersionList.Where(p => p.DBName == this.TargetType.SelectedValue.ToString()).FirstOrDefault();

            if (versionInfo == null)
                return;

            if (!string.IsNullOrEmpty(this.TargetVersionName))
            {
                if (this.TargetVersionName == versionInfo.VersionName)
                    return;
            }

            if (!string.IsNullOrEmpty(this.TargetType.SelectedValue.ToString()))
            {
                this.TargetVersionName = versionInfo.VersionName;

                if (!string.IsNullOrEmpty(versionInfo.DBName))
                {
                    ViewModel.TargetDB.DBName = versionInfo.DBName;
                    ViewModel.TargetDB.DBAccount = versionInfo.DBAccount;
                    ViewModel.TargetDB.DBPassWord = versionInfo.DBPassWord;
                }
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="transHelper">转换处理</param>
        private void Init(TransHelper transHelper)
        {
            this.transHelper = transHelper;

            // When loading fails, a fresh setting with empty source and target is used, so the
            // code below never sees a null SourceDB or TargetDB.
            var response = UserSetting.LoadUserSetting();

            if (response.Success)
            {
                ViewModel = response.Data as UserSetting;
            }
            else
            {
                ViewModel = new UserSetting()
                {
                    SourceDB = new DBSetting(),
                    TargetDB = new DBSetting()
                };
            }

            // Runs before the version lists are searched below.
            ViewModel.Init();

            // These must be set before the combos are selected below, or the selection handlers
            // would overwrite the saved credentials with version defaults.
            this.SourceVersionName = ViewModel.SourceDB.VersionName;
            this.TargetVersionName = ViewModel.TargetDB.VersionName;

            VersionInfo SourceVersion = this.ViewModel.SourceVersionList.Where(p => p.VersionName == ViewModel.SourceDB.VersionName).FirstOrDefault();
            if (SourceVersion != null)
                this.SourceType.SelectedValue = SourceVersion.DBName;

            // The target combo is selected by index; if several versions share the saved name, the
            // last one wins.
            for (int i = 0; i < this.ViewModel.TargetVersionList.Count; i++)
            {
                if (this.ViewModel.TargetVersionList[i].VersionName == ViewModel.TargetDB.VersionName)
                    this.TargetType.SelectedIndex = i;
            }

            gridContent.SetCaretIndexWhenTextboxFocused();
            txtAddress.Focus();
        }
    }   
}
