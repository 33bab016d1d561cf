using System;

/// <summary>
/// 单元格数据表
/// </summary>
[Serializable]
public sealed class ElementData
{
    /// <summary>
    /// 坐标X
    /// </summary>
    public int X;

    /// <summary>
    /// 坐标Y
    /// </summary>
    public int Y;

    /// <summary>
    /// 字母
    /// </summary>
    public char Letter;

    public ElementData(int InX, int InY, char InLetter)
    {
        X = InX;
        Y = InY;
        Letter = InLetter;
    }

    /// <summary>
    /// Returns an independent copy, so MapData.Clone can hand out elements whose later X or Y edits
    /// never reach the source.
    /// </summary>
    public ElementData Clone()
    {
        return new ElementData(X, Y, Letter);
    }

    public override string ToString()
    {
        return X + "," + Y + "," + Letter;
    }
}
