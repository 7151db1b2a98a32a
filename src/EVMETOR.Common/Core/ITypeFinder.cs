using System;
using System.Collections.Generic;

namespace EVMETOR.Core
{
    /// <summary>
    /// 类型查找
    /// </summary>
    public interface ITypeFinder
    {
        /// <summary>
        /// 查找可赋值给 T 的类型
        /// </summary>
        IEnumerable<Type> FindClassesOfType<T>(bool onlyConcreteClasses = true);
    }
}
