using System.Collections.Generic;
using EVMETOR.Toolkit.PageTransitions;

namespace EVMETOR.Toolkit
{
    /// <summary>
    /// 系统菜单项，叶子菜单由 MenuFlag 与 Id 相同的 IMenuHandler 处理
    /// </summary>
    public class MenuItem
    {
        public string Id { get; set; }

        public string Text { get; set; }

        public PageTransitionType TransitionType { get; set; }

        public List<MenuItem> Children { get; set; }
    }
}
