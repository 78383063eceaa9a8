using System;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Marks a field that the inspector shows but does not let you edit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
