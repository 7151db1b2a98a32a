/*
 * Gives derived windows one-call message boxes: each shows an OK-only box owned by this window,
 * captioned with its current Title, and they differ only in the icon.
 */
using System.Windows;

namespace EVMETOR.Toolkit.Windows
{
    /// <summary>
    /// 对话框窗口，提供以窗口标题显示的提示框
    /// </summary>
    public class DialogWindow : Window
    {
        public void Warning(string message)
        {
            MessageBox.Show(this, message, Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void Information(string message)
        {
            MessageBox.Show(this, message, Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void Error(string message)
        {
            MessageBox.Show(this, message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
