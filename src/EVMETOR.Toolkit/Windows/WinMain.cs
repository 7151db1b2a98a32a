/*
 * Builds a centered 800×600 window whose top menu mirrors a tree of menu items, and dispatches
 * clicks on leaf items. Each built WPF item keeps its source item in Tag. On a click, that item is
 * read back and matched by Id to a class implementing IMenuHandler that carries a MenuFlag
 * attribute. A new instance of that class then receives the item and the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using EVMETOR.Core;

namespace EVMETOR.Toolkit.Windows
{
    /// <summary>
    /// 主窗口：由菜单树生成菜单，点击叶子菜单时交给 MenuFlag 与菜单 Id 相同的 IMenuHandler 处理
    /// </summary>
    public class WinMain : Window
    {
        public WinMain(List<MenuItem> menus, string title)
        {
            Title = title ?? "数据转换工具";
            Width = 800;
            Height = 600;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var menu = new Menu();
            DockPanel.SetDock(menu, Dock.Top);
            // A null list gives an empty menu bar instead of an exception.
            foreach (var item in menus ?? new List<MenuItem>())
            {
                menu.Items.Add(CreateMenuItem(item));
            }

            var panel = new DockPanel();
            panel.Children.Add(menu);
            Content = panel;
        }

        private System.Windows.Controls.MenuItem CreateMenuItem(MenuItem item)
        {
            var menuItem = new System.Windows.Controls.MenuItem { Header = item.Text, Tag = item };

            // Only items whose Children is null or empty get the click handler; a parent just
            // opens its submenu.
            if (item.Children != null && item.Children.Count > 0)
            {
                foreach (var child in item.Children)
                {
                    menuItem.Items.Add(CreateMenuItem(child));
                }
            }
            else
            {
                menuItem.Click += MenuItem_Click;
            }

            return menuItem;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (MenuItem)((FrameworkElement)sender).Tag;

            // The search runs on every click and the first matching type wins; if no type matches,
            // the click does nothing.
            var handlerType = new AppDomainTypeFinder().FindClassesOfType<IMenuHandler>(true)
                .FirstOrDefault(t => t.GetCustomAttributes(typeof(MenuFlagAttribute), false)
                    .Cast<MenuFlagAttribute>().Any(a => a.Id == item.Id));

            if (handlerType == null)
                return;

            var handler = (IMenuHandler)Activator.CreateInstance(handlerType);
            handler.CurrentMenu = item;
            handler.HandleClick(sender, e);
        }
    }
}
