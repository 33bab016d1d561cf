/*
 * Column indices for UI layer rows, from Id at 0 to openSound at 7.
 */
namespace SQLite3TableDataTmp
{

    public enum UiLayerConfigEnum
    {
        Id = 0,
        Name,
        Path,
        Layer,
        IsCloseMainUI,
        IsShowShadow,
        IsPlayAnim,
        openSound,
    }
}
