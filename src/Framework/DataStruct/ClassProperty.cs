/*
 * Pairs a class name with the array of its reflected properties. Both fields are public and freely
 * assignable.
 */
using System.Reflection;

namespace Framework.DataStruct
{
    public struct ClassProperty
    {
        public string ClassName;
        public PropertyInfo[] Infos;

        public ClassProperty(string InClassName, PropertyInfo[] InInfos)
        {
            ClassName = InClassName;
            Infos = InInfos;
        }
    }
}
