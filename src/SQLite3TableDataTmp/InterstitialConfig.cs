/*
 * Plain record for one row of the interstitial ad table. LevelSuccessInterstitial reads it and
 * selects rows whose purchased column is 1 for paying players and 0 otherwise.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;
using ThirdParty.Debug;

namespace SQLite3TableDataTmp
{
    /// <summary>
	/// 插屏广告
    /// </summary>
    public class InterstitialConfig : SyncBase
    {
        public InterstitialConfig()
            : base()
        { }

        public InterstitialConfig(int Inid, int Inpurchased, int InstartLevel, int InlevelInterval)
        {
            id = Inid;
            purchased = Inpurchased;
            startLevel = InstartLevel;
            levelInterval = InlevelInterval;
        }


        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull), Sync(0)]
        public int id { get; private set; }

        [Sync(1)]
        public int purchased { get; set; }

        /// <summary>
        /// A row's levelInterval applies from its startLevel onward. LevelSuccessInterstitial
        /// treats rows as ascending by startLevel, so a row covers levels up to the next row's
        /// start.
        /// </summary>
        [Sync(2)]
        public int startLevel { get; set; }

        [Sync(3)]
        public int levelInterval { get; set; }

        public override string ToString()
        {
            return "InterstitialConfig : id = " + id + ", purchased = " + purchased + ", startLevel = " + startLevel + ", levelInterval = " + levelInterval;
        }
    }
}
