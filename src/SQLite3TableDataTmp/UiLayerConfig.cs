/*
 * Describes one UI entry: an Id, a Name, a Path string, an int Layer, three bool switches and an
 * int openSound, numbered by Sync indices 0 to 7. The eight-argument constructor sets every
 * property in that order, and the empty constructor leaves the bools false, the ints zero and the
 * strings null.
 */
using Framework.Reflection.Sync;
using Framework.Reflection.SQLite3Helper;

namespace SQLite3TableDataTmp
{
    public class UiLayerConfig : SyncBase
    {
       
        public UiLayerConfig()
        {
        }
        
        public UiLayerConfig(int InId,string InName,string InPath,int InLayer,bool InIsCloseMainUI,bool InIsShowShadow,bool InIsPlayAnim,int InopenSound)
        {
            this.Id = InId;
            this.Name = InName;
            this.Path = InPath;
            this.Layer = InLayer;
            this.IsCloseMainUI = InIsCloseMainUI;
            this.IsShowShadow = InIsShowShadow;
            this.IsPlayAnim = InIsPlayAnim;
            this.openSound = InopenSound;
        }
        
        /// <summary>
        /// Id is the one Unique and NotNull property and can only be assigned from inside the
        /// class.
        /// </summary>
        [SQLite3Constraint(SQLite3Constraint.Unique | SQLite3Constraint.NotNull)]
        [Sync(0)]
        public int Id
        {
            get;
            private set;
        }
        
        [Sync(1)]
        public string Name
        {
            get;
            set;
        }
        
        [Sync(2)]
        public string Path
        {
            get;
            set;
        }
        
        [Sync(3)]
        public int Layer
        {
            get;
            set;
        }
        
        /// <summary>
        /// The three bools sit at Sync indices 4 to 6, between the int Layer and the int openSound.
        /// </summary>
        [Sync(4)]
        public bool IsCloseMainUI
        {
            get;
            set;
        }
        
        [Sync(5)]
        public bool IsShowShadow
        {
            get;
            set;
        }
        
        [Sync(6)]
        public bool IsPlayAnim
        {
            get;
            set;
        }
        
        [Sync(7)]
        public int openSound
        {
            get;
            set;
        }

        public override string ToString()
        {
            // Bools print as True or False.
            return "UiLayerConfig : Id = " + Id + ", Name = " + Name + ", Path = " + Path + ", Layer = " + Layer + ", IsCloseMainUI = " + IsCloseMainUI + ", IsShowShadow = " + IsShowShadow + ", IsPlayAnim = " + IsPlayAnim + ", openSound = " + openSound;
        }
    }
}
