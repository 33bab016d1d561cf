/*
 * Declares three preference-entry names whose implicit integer values run 0 to 2.
 */
namespace WordTown.Data
{
    public enum PlayerPrefsDataEnum
    {
        PrefsKey,
        NumValue,
        TextValue
    }

}
