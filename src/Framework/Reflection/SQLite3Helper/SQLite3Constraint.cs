using System;

namespace Framework.Reflection.SQLite3Helper
{
    /// <summary>
    /// Column constraints of a [Sync] property, combined as flags, e.g. Unique | NotNull.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SQLite3Constraint : Attribute
    {
        public const int Unique = 1;
        public const int NotNull = 2;
        public const int AutoIncrement = 4;

        public SQLite3Constraint(int InConstraints)
        {
            Constraints = InConstraints;
        }

        public int Constraints { get; private set; }
    }
}
