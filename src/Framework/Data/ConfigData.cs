/*
 * Static read-only Type objects for short, int, bool, long, float, double and string, so callers
 * can reuse one shared instance per type instead of calling typeof.
 */
using System;

namespace Framework.Data
{
    /// <summary>
    /// 数据操作类型
    /// </summary>
    public class ConfigData
    {
        public static readonly Type SHORT_TYPE = typeof(short);
        public static readonly Type INT_TYPE = typeof(int);
        public static readonly Type BOOL_TYPE = typeof(bool);
        public static readonly Type LONG_TYPE = typeof(long);
        public static readonly Type FLOAT_TYPE = typeof(float);
        public static readonly Type DOUBLE_TYPE = typeof(double);
        public static readonly Type STRING_TYPE = typeof(string);
    }
}
