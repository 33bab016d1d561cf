/*
 * Plain record for one row of the English text table: an Id, a Describe string and nineteen theme
 * strings, with GetTheme turning a chosen theme string into a Unity Color. Sync indices 0 to 20
 * run through Id, Describe, then Theme1 to Theme19, in the order of the full constructor's
 * parameters and of ToString. As a result ThemeN always sits at Sync(N + 1). Adding a twentieth
 * theme needs a property, a constructor parameter, a switch case and a ToString entry.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using UnityEngine;

namespace SQLite3TableDataTmp
{
    /// <summary>
    /// “文字描述ID读取表”
    /// </summary>
    public class DescribeConfigEN : SyncBase
    {
        /// <summary>
        /// Every string column stays null after this constructor until it is assigned.
        /// </summary>
        public DescribeConfigEN()
            : base()
        { }

        /// <summary>
        /// The twenty-one parameters map one to one onto the properties, in Sync order.
        /// </summary>
        public DescribeConfigEN(int InId, string InDescribe, string InTheme1, string InTheme2, string InTheme3, string InTheme4, string InTheme5, string InTheme6, string InTheme7, string InTheme8, string InTheme9, string InTheme10, string InTheme11, string InTheme12, string InTheme13, string InTheme14, string InTheme15, string InTheme16, string InTheme17, string InTheme18, string InTheme19)
        {
            Id = InId;
            Describe = InDescribe;
            Theme1 = InTheme1;
            Theme2 = InTheme2;
            Theme3 = InTheme3;
            Theme4 = InTheme4;
            Theme5 = InTheme5;
            Theme6 = InTheme6;
            Theme7 = InTheme7;
            Theme8 = InTheme8;
            Theme9 = InTheme9;
            Theme10 = InTheme10;
            Theme11 = InTheme11;
            Theme12 = InTheme12;
            Theme13 = InTheme13;
            Theme14 = InTheme14;
            Theme15 = InTheme15;
            Theme16 = InTheme16;
            Theme17 = InTheme17;
            Theme18 = InTheme18;
            Theme19 = InTheme19;
        }

        /// <summary>
        /// The private setter keeps Id fixed after construction through normal access, while the
        /// text and theme strings are all publicly settable.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int Id { get; private set; }

        [Sync(1)]
        public string Describe { get; set; }

        /// <summary>
        /// First of nineteen theme strings; GetTheme passes each one to
        /// ColorUtility.TryParseHtmlString, which reads text such as "#RRGGBB" or a colour name
        /// like "red".
        /// </summary>
        [Sync(2)]
        public string Theme1 { get; set; }

        [Sync(3)]
        public string Theme2 { get; set; }

        [Sync(4)]
        public string Theme3 { get; set; }

        [Sync(5)]
        public string Theme4 { get; set; }

        [Sync(6)]
        public string Theme5 { get; set; }

        [Sync(7)]
        public string Theme6 { get; set; }

        [Sync(8)]
        public string Theme7 { get; set; }

        [Sync(9)]
        public string Theme8 { get; set; }

        [Sync(10)]
        public string Theme9 { get; set; }

        [Sync(11)]
        public string Theme10 { get; set; }

        [Sync(12)]
        public string Theme11 { get; set; }

        [Sync(13)]
        public string Theme12 { get; set; }

        [Sync(14)]
        public string Theme13 { get; set; }

        [Sync(15)]
        public string Theme14 { get; set; }

        [Sync(16)]
        public string Theme15 { get; set; }

        [Sync(17)]
        public string Theme16 { get; set; }

        [Sync(18)]
        public string Theme17 { get; set; }

        [Sync(19)]
        public string Theme18 { get; set; }

        /// <summary>
        /// Theme19 at Sync(20) has the highest index and is the last case GetTheme handles.
        /// </summary>
        [Sync(20)]
        public string Theme19 { get; set; }

        /// <summary>
        /// Ids 1 to 19 pick a theme string. Any other id leaves the string empty and the parse
        /// fails.
        /// </summary>
        public Color GetTheme(int InThemeId)
        {
            Color tColor = Color.white;
            string tHtmlString = string.Empty;
            // For example, InThemeId 3 reads Theme3, and each case is a direct property read with
            // no fallthrough.
            switch (InThemeId)
            {
                case 1:
                    tHtmlString = Theme1;
                    break;

                case 2:
                    tHtmlString = Theme2;
                    break;

                case 3:
                    tHtmlString = Theme3;
                    break;

                case 4:
                    tHtmlString = Theme4;
                    break;

                case 5:
                    tHtmlString = Theme5;
                    break;

                case 6:
                    tHtmlString = Theme6;
                    break;

                case 7:
                    tHtmlString = Theme7;
                    break;

                case 8:
                    tHtmlString = Theme8;
                    break;

                case 9:
                    tHtmlString = Theme9;
                    break;

                case 10:
                    tHtmlString = Theme10;
                    break;

                case 11:
                    tHtmlString = Theme11;
                    break;

                case 12:
                    tHtmlString = Theme12;
                    break;

                case 13:
                    tHtmlString = Theme13;
                    break;

                case 14:
                    tHtmlString = Theme14;
                    break;

                case 15:
                    tHtmlString = Theme15;
                    break;

                case 16:
                    tHtmlString = Theme16;
                    break;

                case 17:
                    tHtmlString = Theme17;
                    break;

                case 18:
                    tHtmlString = Theme18;
                    break;

                case 19:
                    tHtmlString = Theme19;
                    break;
            }
            // Unity's parser accepts "#RGB", "#RRGGBB", the forms with alpha, and colour names. A
            // theme value of "#FF0000" yields opaque red (1, 0, 0, 1). The method returns the out
            // value whether or not parsing succeeded.
            ColorUtility.TryParseHtmlString(tHtmlString, out tColor);

            return tColor;
        }

        /// <summary>
        /// Lists all twenty-one columns in Sync order.
        /// </summary>
        public override string ToString()
        {
            return "DescribeConfigEN : Id = " + Id + ", Describe = " + Describe + ", Theme1 = " + Theme1 + ", Theme2 = " + Theme2 + ", Theme3 = " + Theme3 + ", Theme4 = " + Theme4 + ", Theme5 = " + Theme5 + ", Theme6 = " + Theme6 + ", Theme7 = " + Theme7 + ", Theme8 = " + Theme8 + ", Theme9 = " + Theme9 + ", Theme10 = " + Theme10 + ", Theme11 = " + Theme11 + ", Theme12 = " + Theme12 + ", Theme13 = " + Theme13 + ", Theme14 = " + Theme14 + ", Theme15 = " + Theme15 + ", Theme16 = " + Theme16 + ", Theme17 = " + Theme17 + ", Theme18 = " + Theme18 + ", Theme19 = " + Theme19;
        }
    }
}
