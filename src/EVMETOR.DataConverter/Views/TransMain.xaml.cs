/*
 * Drives a data conversion between the configured source and target databases. It shows the data
 * types as checkboxes, writes the user's choices into one shared TransHelper, and runs
 * TransHelper.TransData on a BackgroundWorker. The settings and restore dialogs receive the same
 * helper, and both conversion and restore require source and target settings that report
 * DBInitSuccess. A run also needs at least one selected type and a passed CheckPassword dialog.
 * SetPageCtrl disables the buttons during a run, and every command handler checks its button's
 * IsEnabled, so commands raised meanwhile return early.
 */
using DataConverter.Core.Model;
using EVMETOR.DataConverter.Common;
using EVMETOR.DataConverter.ViewModels;
using EVMETOR.Toolkit;
using EVMETOR.Toolkit.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace EVMETOR.DataConverter.Views
{
    /// <summary>
    /// Interaction logic for TransMain.xaml
    /// </summary>
    public partial class TransMain : DialogWindow
    {

        /// <summary>
        /// Created once in Init and passed to the settings and restore dialogs, so all of them work
        /// on the same settings and type list.
        /// </summary>
        private TransHelper transHelper;
        public DatabaseConfigModel ViewModel
        {
            get { return DataContext as DatabaseConfigModel; }
            set { this.DataContext = value; }
        }
        public TransMain()
        {
            InitializeComponent();
            Init();
        }

        private void RestoreCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this.btnRestoreDB.IsEnabled)
                return;
            if (!CheckDBSetting())
            {
                this.Warning("还没有配置数据库连接参数,请点击“数据库设置”进行配置!");
                return;
            }
            DataRecoveryPage win = new DataRecoveryPage(transHelper);
            win.Owner = this;
            win.ShowDialog();
        }

        private void SettingCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this.btnUserSetting.IsEnabled)
                return;
            ShowUserSetting();
        }

        private void OKCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this.btnOK.IsEnabled)
                return;

            if (!CheckDBSetting())
            {
                this.Warning("还没有配置数据库连接参数,请点击“数据库设置”进行配置！");
                return;
            }

            //默认赋值
            transHelper.SetDataTypeList();

            // After the helper rebuilds its type list, flags are set from the UI. The store and
            // base-price boxes can only set IsTrans to true, while panel boxes set it to true or
            // false. blIsSelect records whether anything was checked.
            bool blIsSelect = false;
            if (transHelper.TrasDataTypeList.ContainsKey(CheckStore.Tag.ToString()) && CheckStore.IsChecked == true)
            {
                transHelper.TrasDataTypeList[CheckStore.Tag.ToString()].IsTrans = true;
                blIsSelect = true;
            }
            if (transHelper.TrasDataTypeList.ContainsKey(CheckBasePrice.Tag.ToString()) && CheckBasePrice.IsChecked == true)
            {
                transHelper.TrasDataTypeList[CheckBasePrice.Tag.ToString()].IsTrans = true;
                blIsSelect = true;
            }

            //存储创建商品分店方式
            if (rbIsHead1.IsChecked == true)
            {
                // Only a checked state sets true; unchecked and indeterminate (null) both give
                // false.
                transHelper.UserSettingInfo.IsCreateHQStock = true;
            }
            else
            {
                transHelper.UserSettingInfo.IsCreateHQStock = false;
            }
            if (rbIsHead2.IsChecked == true)
            {
                transHelper.UserSettingInfo.IsCreateHQCost = true;
            }
            else
            {
                transHelper.UserSettingInfo.IsCreateHQCost = false;
            }

            // Panel boxes overwrite IsTrans in both directions, so a type that is unchecked here
            // is not converted even if the helper's list had it enabled.
            foreach (var obj in this.DataTypePanel.Children)
            {
                if (!transHelper.TrasDataTypeList.ContainsKey(((CheckBox)obj).Tag.ToString()))
                    continue;

                if (!(obj is CheckBox))
                    continue;
                if (((CheckBox)obj).IsChecked == true)
                {
                    blIsSelect = true;
                    transHelper.TrasDataTypeList[((CheckBox)obj).Tag.ToString()].IsTrans = true;
                }
                else
                {
                    transHelper.TrasDataTypeList[((CheckBox)obj).Tag.ToString()].IsTrans = false;
                }
            }

            if (!blIsSelect)
            {
                this.Warning("请选中需要转换的信息！");
                return;
            }

            // Shown only after the selection is valid. Cancelling returns with the IsTrans and
            // UserSettingInfo flags already written to transHelper.
            CheckPassword checkPwd = new CheckPassword();
            checkPwd.Owner = this;
            bool? rt = checkPwd.ShowDialog();
            if (!rt.HasValue || !rt.Value)
                return;

            // Controls are locked before the worker starts and unlocked in
            // TransWorder_RunWorkerCompleted, so a second run cannot be started while one is busy.
            SetPageCtrl(true);

            this.txtLog.Text = string.Empty;

            // Built on the UI thread from the final type flags and user settings, before TransData
            // reads it on the worker thread.
            transHelper.TrasTableList = TransTableInfo.GetTrasTableList(transHelper.TrasDataTypeList,transHelper.UserSettingInfo);

            this.TransWorder.RunWorkerAsync();

        }

        private void CancleCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!this.btnCancel.IsEnabled)
                return;
            this.Close();
        }

        private void DialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ShowUserSetting();
        }

        /// <summary>
        /// Progress reporting is enabled in Init. BackgroundWorker raises ProgressChanged and
        /// RunWorkerCompleted on the thread that started it, which here is the UI thread.
        /// </summary>
        public BackgroundWorker TransWorder;

        private void TransWorder_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs off the UI thread, so WPF controls cannot be touched directly from here.
            this.transHelper.TransData();
        }

        private void TransWorder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The outcome is read from TransResponse as TransData left it; the controls are
            // unlocked in both cases.
            if (this.transHelper.TransResponse.Success)
            {
                this.Information("数据已导入完成，详细请查看日志。");
            }
            else
            {
                this.Error("数据导入失败，详细请查看日志！错误信息：" + this.transHelper.TransResponse.Message);
            }
            SetPageCtrl(false);
        }

        /// <summary>
        /// Time of the last scroll-to-end, used to throttle scrolling of the log box.
        /// </summary>
        DateTime TimeForScrollToEnd = DateTime.Now;
        private void TransWorder_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            
                this.txtLog.Text += e.UserState.ToString();
                
                // Scrolls at most once every 5 ms. After a scroll at t=0, a report at t=3 ms only
                // appends text, while one at t=6 ms scrolls and restarts the interval.
                if (TimeForScrollToEnd.AddMilliseconds(5) <= DateTime.Now)
                {
                    this.txtLog.ScrollToEnd();
                    TimeForScrollToEnd = DateTime.Now;
                }

            
        }

        private void CheckAll_Click(object sender, RoutedEventArgs e)
        {
            // Copies the sender's state to every other checkbox in the panel; children that are
            // not checkboxes are skipped.
            foreach (var cb in this.DataTypePanel.Children)
            {
                if (cb is CheckBox)
                {
                    if (cb != sender)
                    {
                        ((CheckBox)cb).IsChecked = ((CheckBox)sender).IsChecked;
                    }
                }

            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Unchecking any box clears the select-all box. Checking one sets select-all only if
            // every checkbox in the panel is now checked.
            if (((CheckBox)sender).IsChecked == false)
            {
                this.CheckBaseAll.IsChecked = false;
            }
            else
            {
                bool blis = true;
                foreach (var cb in this.DataTypePanel.Children)
                {
                    if (!(cb is CheckBox))
                        continue;

                    if (((CheckBox)cb).IsChecked == false)
                    {
                        blis = false;
                        break;
                    }
                }
                this.CheckBaseAll.IsChecked = blis;
            }

            // The two types tagged with these names are kept in the same state, so toggling either
            // one sets both.
            if (((CheckBox)sender).Tag != null && (((CheckBox)sender).Tag.ToString() == "品牌" || ((CheckBox)sender).Tag.ToString() == "商品"))
            {
                foreach (CheckBox cb in this.DataTypePanel.Children)
                {
                    if (cb.Tag != null && (cb.Tag.ToString() == "品牌" || cb.Tag.ToString() == "商品"))
                    {
                        cb.IsChecked = ((CheckBox)sender).IsChecked;
                    }
                }
            }
        }

        private void CheckOhterAll_Click(object sender, RoutedEventArgs e)
        {
            // The store and base-price boxes form a separate group with their own select-all box.
            this.CheckStore.IsChecked = this.CheckOtherAll.IsChecked;
            this.CheckBasePrice.IsChecked = this.CheckOtherAll.IsChecked;
        }

        private void CheckBoxOhter_Click(object sender, RoutedEventArgs e)
        {
            // The group's select-all is checked only when both boxes are checked; false or null on
            // either one clears it.
            this.CheckOtherAll.IsChecked = this.CheckStore.IsChecked == true && this.CheckBasePrice.IsChecked == true;
        }

        /// <summary>
        /// Rebuilds the panel from the helper's type list, or from DataType.GetTrasList(null) when
        /// the helper has none. Rows with IsShow false, or with a name in the fixed exclusion list,
        /// get no checkbox.
        /// </summary>
        private void SetDataTypeList()
        {
            double fontSize = 12;
            transHelper.SetDataTypeList();
            List<DataType> listDataType = new List<DataType>();
            if (transHelper.TrasDataTypeList == null)
            {
                listDataType = DataType.GetTrasList(null).Values.ToList();
            }
            else
            {
                listDataType = transHelper.TrasDataTypeList.Values.ToList();
            }
            this.DataTypePanel.Children.Clear();
            this.CheckBaseAll.IsChecked = true;
            int number = 0;
            foreach (var ent in listDataType)
            {
                if (!ent.IsShow)
                    continue;
                #region 流水数据默认不转部分
                // These names never get a checkbox, so OKCommand_Executed never changes their
                // IsTrans and they keep whatever the helper's list sets.
                if (ent.Name == "门店价格" || ent.Name == "库存" || ent.Name == "成本价" || ent.Name == "项目储值" || ent.Name == "寄存" || 
                    ent.Name == "历史分店仓库" || ent.Name == "历史供应商/客户" || ent.Name == "历史销售流水" || ent.Name == "历史收银流水"  || 
                    ent.Name == "历史会员积分流水" || ent.Name == "历史会员储值流水" || ent.Name == "会员计次" )
                {
                    continue;
                }
                #endregion
                // Pads each label to 8 characters. A 2-character name gives number = 6 and width
                // 8, so it gets 6 spaces. Names of 8 or more characters stay unchanged, because
                // the width is not above their length.
                number = 8 - ent.Name.Length;
                CheckBox checkBox = new CheckBox()
                {
                    Content = ent.Name.PadRight(ent.Name.Length + number, ' '),
                    Tag = ent.Name,
                    IsChecked = ent.IsTrans,
                    Margin = new Thickness(5, 2, 10, 2),
                };

                checkBox.Click += CheckBox_Click;
                checkBox.FontSize = fontSize;
                this.DataTypePanel.Children.Add(checkBox);
            }
        }

        /// <summary>
        /// The source version name seen before the settings dialog opens; it is empty when no
        /// source is set yet.
        /// </summary>
        string SelectSourceVersion = string.Empty;

        private void ShowUserSetting()
        {
            SelectSourceVersion = string.Empty;
            if(transHelper.UserSettingInfo != null && transHelper.UserSettingInfo.SourceDB != null)
            {
                SelectSourceVersion = transHelper.UserSettingInfo.SourceDB.VersionName;
            }
            UserSettingPage win = new UserSettingPage(transHelper);
            win.Owner = this;
            bool? isOK = win.ShowDialog();
            // The type list is rebuilt only when the dialog returns true and the source version
            // name has changed. Switching source versions therefore rebuilds the checkboxes, while
            // other edits keep the current ones.
            if(isOK != null && isOK.Value && !SelectSourceVersion.Equals(transHelper.UserSettingInfo.SourceDB.VersionName))
            {
                SetDataTypeList();
            }
        }

        private bool CheckDBSetting()
        {
            // Source and target must both exist and report DBInitSuccess; a missing settings
            // object counts as unconfigured.
            if (transHelper.UserSettingInfo == null || transHelper.UserSettingInfo.SourceDB == null || !transHelper.UserSettingInfo.SourceDB.DBInitSuccess || transHelper.UserSettingInfo.TargetDB == null || !transHelper.UserSettingInfo.TargetDB.DBInitSuccess)
            {
                return false;
            }
            return true;
        }

        private void rbIsHead1_Click(object sender, RoutedEventArgs e)
        {

        }


        private void rbIsBranch1_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Init()
        {
            transHelper = new TransHelper();
            transHelper.transPage = this;

            TransWorder = new BackgroundWorker();
            TransWorder.WorkerReportsProgress = true;
            TransWorder.DoWork += TransWorder_DoWork;
            TransWorder.ProgressChanged += TransWorder_ProgressChanged;
            TransWorder.RunWorkerCompleted += TransWorder_RunWorkerCompleted;
            SetDataTypeList();
            this.btnOK.Focus();
        }

        private void SetPageCtrl(bool isTrans)
        {
            if (isTrans)
            {
                this.btnUserSetting.IsEnabled = false;
                this.btnOK.IsEnabled = false;
                this.btnRestoreDB.IsEnabled = false;
                this.btnCancel.IsEnabled = false;
                this.btnOK.Content = "正在转换(S)";
            }
            else
            {
                this.btnUserSetting.IsEnabled = true;
                this.btnOK.IsEnabled = true;
                this.btnRestoreDB.IsEnabled = true;
                this.btnCancel.IsEnabled = true;
                this.btnOK.Content = "开始转换(S)";
            }
        }

        private void chkHistoryTransfer_Click(object sender, RoutedEventArgs e)
        {
        }

    }
}
