/*
 * Numeric ids for 11x5 play types.
 */
namespace SSC.Entity.System
{
    /// <summary>
    /// The ids are static int fields, not consts, so they can be reassigned at run time and cannot
    /// be used as switch case labels. The values run 0–28 without gaps, then jump to 33 and 34.
    /// </summary>
    public class Lottery11x5BetType
    {
        #region 11X5

        //直选
        public static int 前三直选 = 0;
        public static int 中三直选 = 1;
        public static int 后三直选 = 2;

        //组选
        public static int 前三组选 = 3;
        public static int 中三组选 = 4;
        public static int 后三组选 = 5;

        //直选
        public static int 前二直选 = 6;
        public static int 后二直选 = 7;

        //组选
        public static int 前二组选 = 8;
        public static int 后二组选 = 9;

        //不定位
        public static int 前三不定位 = 10;
        public static int 中三不定位 = 11;
        public static int 后三不定位 = 12;

        //定位胆
        public static int 定位胆 = 13;


        //趣味RXN
        public static int 选一中一 = 14;
        public static int 选二中二 = 15;
        public static int 选三中三 = 16;
        public static int 选四中四 = 17;
        public static int 选五中五 = 18;
        public static int 选六中五 = 19;
        public static int 选七中五 = 20;
        public static int 选八中五 = 21;

        /// <summary>
        /// Each variant here is its matching pick type from 15–21 plus 7; for example, 15 pairs
        /// with 22, and 21 pairs with 28.
        /// </summary>
        public static int 选二中二胆拖 = 22;
        public static int 选三中三胆拖 = 23;
        public static int 选四中四胆拖 = 24;
        public static int 选五中五胆拖 = 25;
        public static int 选六中五胆拖 = 26;
        public static int 选七中五胆拖 = 27;
        public static int 选八中五胆拖 = 28;


        /// <summary>
        /// No field in this class takes the values 29–32.
        /// </summary>
        public static int 前三直选单式 = 33;
        public static int 后三直选单式 = 34;

        #endregion
    }
}
