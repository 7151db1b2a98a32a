/*
 * Opens the data conversion window as a modal dialog owned by the application's main window when
 * its menu entry is clicked; CurrentMenu is only stored.
 */
using EVMETOR.DataConverter.Views;
using EVMETOR.Toolkit;
using EVMETOR.Toolkit.Helpers;
using EVMETOR.Toolkit.Windows;
using System.Windows;

namespace EVMETOR.DataImport.Handlers
{
    [MenuFlag("20_1")]
    public class DatabaseSettingHandler : IMenuHandler
    {

        public MenuItem CurrentMenu
        {
            get;
            set;
        }

        public void HandleClick(object sender, RoutedEventArgs e)
        {
            TransMain frm = new TransMain();
            frm.Owner = Application.Current.MainWindow;
            frm.ShowDialog();
        }
    }
  
}
