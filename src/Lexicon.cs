/*
 * Holds one word together with its Coca number; both are set only through the two-argument
 * constructor and carry Sync indices 0 and 1.
 */
using Framework.Reflection.SQLite3Helper;
using Framework.Reflection.Sync;

public class Lexicon : SyncBase
{

    public Lexicon()
    {

    }
    
    public Lexicon(string InWord, int InCoca)
    {
        this.Word = InWord;
        this.Coca = InCoca;
    }
    
    [Sync(0)]
    public string Word
    {
        get;
        private set;
    }
    
    [Sync(1)]
    public int Coca
    {
        get;
        private set;
    }
}
