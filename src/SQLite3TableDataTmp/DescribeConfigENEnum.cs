/*
 * Column indices for the English description table: Id is column 0, Describe is column 1, and
 * Theme1 to Theme19 fill columns 2 to 20.
 */
namespace SQLite3TableDataTmp
{
    public enum DescribeConfigENEnum
    {
        Id = 0,
        Describe,
        Theme1,
        Theme2,
        Theme3,
        Theme4,
        Theme5,
        Theme6,
        Theme7,
        Theme8,
        Theme9,
        Theme10,
        Theme11,
        Theme12,
        Theme13,
        Theme14,
        Theme15,
        Theme16,
        Theme17,
        Theme18,
        Theme19,
    }
}
