/*
 * Shared static Type objects for int, bool, long, float, double and string, one read-only field
 * per type, available without repeated typeof calls.
 */
using System;

namespace SQLite3Helper.DataStruct
{
    public class SyncConfig
    {
        public static readonly Type TypeOfInt = typeof(int);
        public static readonly Type TypeOfBool = typeof(bool);
        public static readonly Type TypeOfLong = typeof(long);
        public static readonly Type TypeOfFloat = typeof(float);
        public static readonly Type TypeOfDouble = typeof(double);
        public static readonly Type TypeOfString = typeof(string);
    }
}
