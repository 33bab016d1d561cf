/// <summary>
/// 地图尺寸配置
/// </summary>
public class MapSizeConfig
{
    /// <summary>
    /// 行数
    /// </summary>
    public int RowCount;

    /// <summary>
    /// 单元格宽度
    /// </summary>
    public float CellWidth;

    /// <summary>
    /// 单元格高度
    /// </summary>
    public float CellHeight;

    /// <summary>
    /// 每行的位置
    /// </summary>
    public float[] RowPosArray;

    /// <summary>
    /// 每列的位置
    /// </summary>
    public float[] ColumnPosArray;

    /// <summary>
    /// 单元格缩放
    /// </summary>
    public float CellScale;
}
