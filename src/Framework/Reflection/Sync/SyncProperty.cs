/*
 * Bundles reflection data about one class: its Type, its name, its property array, a separately
 * supplied property count, and a name-to-property dictionary. The constructor sets every value
 * once without checking any of them against each other, and all of them are read-only from
 * outside.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Framework.Reflection.Sync
{
    public class SyncProperty
    {
        public SyncProperty(Type InClassType, string InClassName, PropertyInfo[] InInfos, Dictionary<string, PropertyInfo> InInfoDict, int InInfosLength)
        {
            ClassType = InClassType;
            ClassName = InClassName;
            Infos = InInfos;
            InfosLength = InInfosLength;
            InfoDict = InInfoDict;
        }

        public Type ClassType { get; private set; }
        public string ClassName { get; private set; }
        public PropertyInfo[] Infos { get; private set; }
        public int InfosLength { get; private set; }
        public Dictionary<string, PropertyInfo> InfoDict { get; private set; }
    }
}
