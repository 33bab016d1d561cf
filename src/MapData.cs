/*
 * Stores a generated grid: the used extents LastRow and LastColumn, every letter cell in one flat
 * list, and the answer words. GetMapConfig converts the extents into scaled cell sizes and
 * centered screen positions. Clone produces a deep copy whose lists and cells are new objects.
 */
using System;
using System.Collections.Generic;
using WordTown;
using WordTown.Manager;

/// <summary>
/// 关卡数据
/// </summary>
[Serializable]
public sealed class MapData
{
    /// <summary>
    /// 方格界面 - 结尾行
    /// </summary>
    public int LastRow;

    /// <summary>
    /// 方格界面 - 结尾列
    /// </summary>
    public int LastColumn;

    /// <summary>
    /// 方格界面 - 所有单词数据
    /// </summary>
    public List<ElementData> MapEleList;

    /// <summary>
    /// 答案
    /// </summary>
    public List<string> Answer;

    /// <summary>
    /// This parameterless constructor is what the object initializers in Clone and MapTools use.
    /// </summary>
    public MapData()
    {

    }

    /// <summary>
    /// 创建
    /// </summary>
    public MapData(int InLastRow, int InLastColumn, List<string> InAnswer, List<ElementData> InMapEleList)
    {
        LastRow = InLastRow;
        LastColumn = InLastColumn;
        Answer = InAnswer;
        MapEleList = InMapEleList;
    }

    /// <summary>
    /// 获取地图数据
    /// </summary>
    public MapSizeConfig GetMapConfig()
    {
        // The divisor is 9 when more than 9 rows are used. Otherwise it is LastColumn, but never
        // below ORIGINAL_CELL_COUNT_I. The scale is ORIGINAL_CELL_COUNT_I divided by it, so up to
        // ORIGINAL_CELL_COUNT_I columns keep scale 1, while twice that many columns halve each
        // cell.
        int wDiv = LastRow > 9 ? 9 : LastColumn < ConfigData.ORIGINAL_CELL_COUNT_I ? ConfigData.ORIGINAL_CELL_COUNT_I : LastColumn;
        float wScale = (float)ConfigData.ORIGINAL_CELL_COUNT_I/wDiv;

        MapSizeConfig wConfig = new MapSizeConfig()
        {
            RowCount = LastColumn,
            CellWidth = ConfigData.ORIGINAL_CELL_WIDTH_I * wScale,
            CellHeight = ConfigData.ORIGINAL_CELL_HEIGHT_I * wScale,
            ColumnPosArray = new float[LastColumn],
        };

        // This is half the unused width, so the columns are centered within
        // DataManager.RealScreenWidth.
        float wMargin = (DataManager.RealScreenWidth - LastColumn * wConfig.CellWidth) / 2;
        wConfig.CellScale = wConfig.CellWidth / ConfigData.ORIGINAL_CELL_WIDTH_I;
        // Shifts positions to a center origin by half of Screen.width and adds half a cell, so
        // each entry is a cell center. Rows use a fixed base of 800 instead.
        float wXOffset = (-UnityEngine.Screen.width + wConfig.CellWidth) * 0.5f;
        float wYOffset = (-800f + wConfig.CellHeight) * 0.5f;

        for (int wIndex = 0; wIndex < LastColumn; ++wIndex)
        {
            wConfig.ColumnPosArray[wIndex] = wIndex * wConfig.CellWidth + wMargin + wXOffset;
        }
        // Row positions are filled for all MAX_ROW_CELL_COUNT_I rows, not just the first LastRow.
        wConfig.RowPosArray = new float[ConfigData.MAX_ROW_CELL_COUNT_I];
        for (int wIndex = 0; wIndex < ConfigData.MAX_ROW_CELL_COUNT_I; ++wIndex) {
            wConfig.RowPosArray[wIndex] = wIndex * wConfig.CellHeight + wYOffset;
        }

        return wConfig;
    }

    public MapData Clone()
    {
        // Without cells, the copy keeps only the extents and a copied Answer list.
        if (MapEleList == null)
        {
            return new MapData
            {
                LastRow = LastRow,
                LastColumn = LastColumn,
                Answer = Answer == null ? null : new List<string>(Answer)
            };
        }
        else
        {
            int wCount = MapEleList.Count;

            MapData wData = new MapData
            {
                LastRow = LastRow,
                LastColumn = LastColumn,
                MapEleList = new List<ElementData>(wCount)
            };

            for (int i = 0; i < wCount; ++i)
            {
                // Each cell is cloned, so edits to the copy's cells leave this map intact.
                wData.MapEleList.Add(MapEleList[i].Clone());
            }

            if (Answer != null)
            {
                wCount = Answer.Count;
                wData.Answer = new List<string>(wCount);
                for (int i = 0; i < wCount; ++i)
                {
                    wData.Answer.Add(Answer[i]);
                }
            }

            return wData;
        }
    }

    public override string ToString()
    {
        string wResult = string.Empty;
        // MapEleList must be non-null here.
        for (int i = MapEleList.Count, j = 0; j < i; ++j)
        {
            wResult += "[" + MapEleList[j] + "],";
        }

        return LastRow + "," + LastColumn + "\n{" + wResult + "}";
    }
}
