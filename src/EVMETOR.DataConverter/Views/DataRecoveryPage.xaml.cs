/*
 * Dialog for correcting branch codes after a transfer. The item combo picks one of up to five
 * target tables: member, storage and item, plus two counting tables that appear only when the
 * transfer type list holds 会员计次. Changing the item, ticking the error-only box or searching
 * reloads the grid through TransHelper.GetRecoveryItemList. The item also decides which branch
 * codes the "correct to" combo offers. Correcting sends the typed old code, the chosen new code
 * and the table to TransHelper.UpateRecoveryItem and then reloads the grid, so all database work
 * goes through the TransHelper passed in, whose operator must already be set up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DataConverter.Core.Model;
using EVMETOR.DataConverter.Common;
using EVMETOR.Toolkit;
using EVMETOR.Toolkit.Windows;

namespace EVMETOR.DataConverter.Views
{
    /// <summary>
    /// 数据修正工具
    /// </summary>
    public partial class DataRecoveryPage : DialogWindow
    {
        /// <summary>
        /// Shared helper handed in by the caller; it supplies the branch code list and the record
        /// list, and performs the update.
        /// </summary>
        private TransHelper transHelper;

        public DataRecoveryPage(TransHelper transHelper)
        {
            this.transHelper = transHelper;            
            InitializeComponent();

            // The two counting entries can only be appended after InitializeComponent, because
            // cmbItem exists only from then on; TrasDataTypeList is expected to be filled before
            // the dialog is built.
            if (transHelper.TrasDataTypeList.ContainsKey("会员计次"))
            {
                cmbItem.Items.Add("计次方案");
                cmbItem.Items.Add("计次信息");
            }
        }


        #region 事件 


        /// <summary>
        /// 窗口加载完成
        /// 加载下拉列表的值、显示记录列表
        /// </summary>
        private void DialogWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Init(transHelper);
        }

        /// <summary>
        /// 类型Item改变，则重新加载机构下拉列表和记录列表
        /// </summary>
        private void cmbItem_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The XAML sets SelectedIndex on cmbItem before cmbValues is created, so this handler
            // fires once during InitializeComponent while cmbValues is still null; returning here
            // leaves the first load to DialogWindow_Loaded.
            if (this.cmbValues == null)
                return;

            ShowCobValueList();
            ShowGridList();
        }

        /// <summary>
        /// 选择复选框
        /// </summary>
        private void CheckShowError_Click(object sender, RoutedEventArgs e)
        {
            ShowGridList();
        }

        /// <summary>
        /// 检索列表
        /// </summary>
        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            ShowGridList();
        }

        /// <summary>
        /// 确定按钮处理
        /// 数据记录值更新
        /// </summary>
        private void OKCommand_Executed(object sender, RoutedEventArgs e)
        {
            UpdateData();
        }

        /// <summary>
        /// 取消按钮处理
        /// </summary>
        private void CancleCommand_Executed(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion


        #region 界面处理

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init(TransHelper transHelper)
        {
            ShowCobValueList();
            ShowGridList();

            gridContent.SetCaretIndexWhenTextboxFocused();
        }

        /// <summary>
        /// 显示机构下拉列表
        /// </summary>
        private void ShowCobValueList()
        {
            if (this.cmbValues == null)
                return;

            var response = this.transHelper.GetTargetBrachNoList();

            if (response.Success)
            {
                cmbValues.Items.Clear();

                List<string> lsValues = response.Data as List<string>;

                bool isSearchType = false;
                // Codes longer than four trimmed characters are offered only for the 寄存 item, and
                // codes of four or fewer for every other item: "000101" (6 characters) appears
                // only under 寄存, "0001" (4 characters) only under the others.
                if (this.cmbItem.SelectedValue.ToString().Contains("寄存"))
                {
                    isSearchType = true;
                }

                foreach (var item in lsValues)
                {
                    if (isSearchType && item.Trim().Length > 4)
                    {
                        cmbValues.Items.Add(item);
                    }

                    if (!isSearchType && item.Trim().Length <= 4)
                    {
                        cmbValues.Items.Add(item);
                    }
                }

                // When no code matches, the combo stays empty and UpdateData will refuse to run
                // with a warning.
                if (cmbValues.Items.Count > 0)
                {
                    cmbValues.SelectedIndex = 0;
                }
            }
            else
            {
                this.Error(response.Message);
            }   
        }

        /// <summary>
        /// 加载显示显示列表
        /// </summary>
        private void ShowGridList()
        {
            string tableName = String.Empty;

            // The checks run in order and the first match wins; anything unmatched, including
            // 商品机构, falls to t_bd_item_element. UpdateData repeats this mapping, so both places
            // must change together.
            if (this.cmbItem.SelectedValue.ToString().Contains("会员"))
                tableName="t_rm_vip_info";
            else if(this.cmbItem.SelectedValue.ToString().Contains("寄存"))
                tableName="t_rm_tend_luggage_info";
            else if (this.cmbItem.SelectedValue.ToString().Contains("计次方案"))
            {
                tableName = "t_rm_vip_storedinfo";
            }
            else if (this.cmbItem.SelectedValue.ToString().Contains("计次信息"))
            {
                tableName = "t_rm_vip_stored";
            }
            else
                tableName="t_bd_item_element";

            bool showErrorValue = this.CheckShowError.IsChecked.Value;
            string selectValue = this.txtSelect.Text;
            // The error-only flag and the search text are passed on unchanged; how they filter the
            // rows is decided by the operator's query.
            var response = this.transHelper.GetRecoveryItemList(tableName, showErrorValue, selectValue);

            if (response.Success)
            {
                var dataTable = response.Data as DataTable;
                this.gridList.ItemsSource = dataTable.DefaultView;

                // Columns are generated from the returned table, so after each reload every column
                // is made read-only and widened to at least 150.
                foreach (DataGridColumn item in gridList.Columns)
                {
                    item.IsReadOnly = true;

                    if (item.Width.Value < 150)
                        item.Width = 150;
                }
            }
            else
            {
                this.Error(response.Message);
            }
        }

        #endregion


        /// <summary>
        /// 更新数据
        /// </summary>
        private void UpdateData()
        {
            // Both codes must be present before anything is sent; the old code is trimmed, while
            // the new one is taken exactly as listed.
            if (String.IsNullOrWhiteSpace(this.txtValue.Text))
            {
                this.Warning("请输入要更新的机构信息！");
                return;
            }

            if (this.cmbValues.SelectedValue == null || String.IsNullOrWhiteSpace(this.cmbValues.SelectedValue.ToString()))
            {
                this.Warning("请选择更新后的机构值！");
                return;
            }

            DataRecoveryInfo recoveryInfo = new DataRecoveryInfo()
            {
                OldValue = this.txtValue.Text.Trim(),
                NewValue = this.cmbValues.SelectedValue.ToString()
            };

            // Same table mapping as ShowGridList; the column is branch_no for every table.
            if (this.cmbItem.SelectedValue.ToString().Contains("会员"))
            {
                recoveryInfo.TableName = "t_rm_vip_info";
                recoveryInfo.ColumnName = "branch_no";
            }
            else if (this.cmbItem.SelectedValue.ToString().Contains("寄存"))
            {
                recoveryInfo.TableName = "t_rm_tend_luggage_info";
                recoveryInfo.ColumnName = "branch_no";
            }
            else if (this.cmbItem.SelectedValue.ToString().Contains("计次方案"))
            {
                recoveryInfo.TableName = "t_rm_vip_storedinfo";
                recoveryInfo.ColumnName = "branch_no";
            }
            else if (this.cmbItem.SelectedValue.ToString().Contains("计次信息"))
            {
                recoveryInfo.TableName = "t_rm_vip_stored";
                recoveryInfo.ColumnName = "branch_no";
            }
            else
            {
                recoveryInfo.TableName = "t_bd_item_element";
                recoveryInfo.ColumnName = "branch_no";
            }

            // On success Data holds the number of rows changed, and zero leads to the "no matching
            // record" message after the grid is refreshed.
            var response = this.transHelper.UpateRecoveryItem(recoveryInfo);

            if (response.Success)
            {
                //显示修正记录列表
                this.ShowGridList();

                if ((int)response.Data > 0)
                {
                    this.Information("数据已修正成功！");
                }
                else
                {
                    this.Information("未找到满足条件的记录！");
                }
            }
            else
            {
                this.Error(response.Message);
            }
        }
    }
}
