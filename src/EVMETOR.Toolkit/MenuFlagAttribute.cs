/*
 * Marks a class with the menu Id it handles. The Id is given to the constructor and is read-only
 * from outside the class.
 */
using System;

namespace EVMETOR.Toolkit
{
    /// <summary>
    /// 标记菜单处理类所处理的菜单 Id
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MenuFlagAttribute : Attribute
    {
        public MenuFlagAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
