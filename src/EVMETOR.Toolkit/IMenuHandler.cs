/*
 * Handles clicks on a menu item and keeps the item it serves in CurrentMenu.
 */
using System.Windows;

namespace EVMETOR.Toolkit
{
    /// <summary>
    /// 菜单点击处理
    /// </summary>
    public interface IMenuHandler
    {
        MenuItem CurrentMenu { get; set; }

        void HandleClick(object sender, RoutedEventArgs e);
    }
}
