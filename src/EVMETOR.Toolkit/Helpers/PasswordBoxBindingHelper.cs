/*
 * Selects length characters from position start in a PasswordBox by invoking its non-public
 * instance Select method through reflection. The call fails if no such method is found.
 */
using System.Reflection;
using System.Windows.Controls;

namespace EVMETOR.Toolkit.Helpers
{
    public static class PasswordBoxBindingHelper
    {
        /// <summary>
        /// 设置密码框的选择区域（调用 PasswordBox 非公开的 Select 方法）
        /// </summary>
        public static void SetPasswordBoxSelection(PasswordBox passwordBox, int start, int length)
        {
            var select = passwordBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic);
            select.Invoke(passwordBox, new object[] { start, length });
        }
    }
}
