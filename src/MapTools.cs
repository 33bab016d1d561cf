/*
 * Turns a level recipe into a letter grid. CreateMap filters the recipe's word pool by length and
 * then picks words either by lexicon frequency rank or at random. It also draws per-word flags for
 * direction and letter order; the second overload skips word selection when words are supplied.
 * RandomMapCell stacks letters into fixed columns that fill from row 0 and skips words that no
 * longer fit. It then packs non-empty columns to the left and flattens them into a MapData with
 * its extents and the words it placed.
 */
using System.Collections.Generic;
using Framework.Tools;
using WordTown;
using WordTown.Manager;

public static class MapTools
{
    /// <summary>
    /// 创建地图数据
    /// </summary>
    public static MapData CreateMap(LevelMapData InMapConfig)
    {
        // A null recipe gives a null map; Words must be non-null past this point.
        if (null == InMapConfig)
        {
            return null;
        }

        //通过词库，挑选出符合长度的词汇(按照优先级(低频->高频)挑选出前N个词)
        int wLength = InMapConfig.Words.Length;
        List<string> wWordList = new List<string>(InMapConfig.Words.Length);
        for (int i = 0; i < wLength; ++i)
        {
            int wWordLen = InMapConfig.Words[i].Length;
            // Both length bounds are inclusive.
            if (wWordLen >= InMapConfig.WordMinLen && wWordLen <= InMapConfig.WordMaxLen)
            {
                wWordList.Add(InMapConfig.Words[i]);
            }
        }

        //随机取出N个单词(如果‘是否取低频词’为真，则通过Coca表来筛选低频词)
        int wWordNum = InMapConfig.GetWordNum();
        int wArrayLength = wWordList.Count; //备选单词数
        // The count is clamped, so a pool smaller than the drawn count yields fewer words.
        wWordNum = wWordNum > wArrayLength ? wArrayLength : wWordNum; //实际可用单词数

        string[] wWords = new string[wWordNum];
        if (InMapConfig.IsLowFrequency) //使用低频词汇
        {
            // Runs an insertion sort of the filtered words by descending Coca value, keeping the
            // prefix before i sorted.
            int[] wWordPriority = new int[wArrayLength]; //每个单词的优先级 value越大表示越低频
            for (int i = 0; i < wArrayLength; ++i)
            {
                Lexicon wLexicon = DataManager.Instance.LexiconSQLite3Operate.SelectTByKeyValue<Lexicon>("Word", wWordList[i].ToLower());
                // Words missing from the lexicon score 0, so they sink behind every word with a
                // positive Coca value.
                wWordPriority[i] = wLexicon == null ? 0 : wLexicon.Coca;
                string wStr = wWordList[i];
                int wValue = wWordPriority[i];
                for (int j = 0; j < i; ++j)
                {
                    // Only a strictly larger value moves a word forward, so ties keep pool order.
                    // For example, with prefix 9,5 and a new 7, the check at j=1 finds 7>5, shifts
                    // 5 right and gives 9,7,5. If no earlier value is smaller, the word stays at
                    // i.
                    if (wValue > wWordPriority[j])
                    {
                        for (int k = i; k > j; --k)
                        {
                            wWordPriority[k] = wWordPriority[k - 1];
                            wWordList[k] = wWordList[k - 1];
                        }
                        wWordPriority[j] = wValue;
                        wWordList[j] = wStr;
                        break;
                    }
                }
            }
            // Takes the top wWordNum words by Coca value.
            for (int i = 0; i < wWordNum; ++i)
            {
                wWords[i] = wWordList[i];
            }
        }
        else
        {
            // Positions returned by RandomTools.GetIndexes pick wWordNum of the filtered words.
            int[] wIndex = RandomTools.GetIndexes(wWordNum, wArrayLength);
            for (int i = 0; i < wWordNum; ++i)
            {
                wWords[i] = wWordList[wIndex[i]];
            }
        }

        //生成地图数据
        return RandomMapCell(wWords, InMapConfig.GetFlashbackProbArray(wWordNum), InMapConfig.GetOrientationProbArray(wWordNum));
    }

    public static MapData CreateMap(LevelMapData InMapConfig, IList<string> InWords)
    {
        // With no supplied words, this falls back to selecting words from the recipe.
        if (null == InWords || InWords.Count == 0)
        {
            return CreateMap(InMapConfig);
        }

        //生成地图数据
        int wWordNum = InWords.Count;
        // Supplied words are used as given, without the length filter or the count clamp.
        return RandomMapCell(InWords, 
            InMapConfig.GetFlashbackProbArray(wWordNum),
            InMapConfig.GetOrientationProbArray(wWordNum));
    }

    /// <summary>
    /// Layout the content
    /// </summary>
    /// <param name="InWords">Words to place.</param>
    /// <param name="InFlashbackProbability">是否回文的概率值</param>
    /// <param name="InOrientationProbability">是否横向的概率值</param>
    public static MapData RandomMapCell(IList<string> InWords, IList<bool> InFlashbackProbability, IList<bool> InOrientationProbability)
    {
        const int XNum = ConfigData.MAX_COLUMN_CELL_COUNT_I;//The length of the X axis
        const int YNum = ConfigData.MAX_ROW_CELL_COUNT_I;//The length of the Y axis
        // Holds one list per column. A cell placed at a column's Count gets that Count as its Y,
        // so Count is always the next free row.
        List<ElementData>[] wCols = new List<ElementData>[XNum];
        for (int i = 0; i < XNum; ++i)
        {
            wCols[i] = new List<ElementData>(YNum);
        }

        int wInLen = InWords.Count;
        List<string> wAnswers = new List<string>(wInLen);

        for (int i = 0; i < wInLen; ++i)
        {
            int wStrLen = InWords[i].Length;

            bool wFlashback = InFlashbackProbability[i]; //是否必须回文 true表示回文

            //The maximum length of a word must not exceed X
            if (wStrLen > XNum)
            {
                if (wStrLen > YNum)
                {
                    return null;
                }

                //Check to see if there is enough present[检查目前是否有足够空间]
                int wSpaceIndex = 0;
                // Finds the first column with wStrLen free rows; wSpaceIndex ends equal to XNum
                // when no column has room.
                for (int j = 0; j < XNum; ++j)
                {
                    if (wCols[j].Count + wStrLen <= YNum)
                    {
                        break;
                    }
                    ++wSpaceIndex;
                }

                // With no room, the word is skipped and never added to the answers.
                if (wSpaceIndex == XNum)
                {
                    continue;
                }

                //是否回文
                if (wFlashback)
                {
                    int wStartY = wCols[wSpaceIndex].Count;
                    for (int j = 0; j < wStrLen; ++j)
                    {
                        wCols[wSpaceIndex].Add(new ElementData(wSpaceIndex, wStartY + j, InWords[i][j]));
                    }
                }
                else
                {
                    int wStartY = wCols[wSpaceIndex].Count;
                    for (int j = wStrLen - 1; j > -1; --j)
                    {
                        wCols[wSpaceIndex].Add(new ElementData(wSpaceIndex, wStartY + j, InWords[i][j]));
                    }
                }
            }
            else
            {
                // wMode 0 uses the word's own flag, 1 forces vertical and 2 forces horizontal.
                // Each failed attempt switches to the other direction and adds to wRepeat, so at
                // most two attempts are made, for example horizontal and then vertical.
                int wMode = 0;
                int wRepeat = 0;
                while (wRepeat < 2)
                {
                    bool wHorizontal = false;
                    switch (wMode)
                    {
                        case 0:
                            wHorizontal = InOrientationProbability[i]; //是否横向
                            break;
                        case 2:
                            wHorizontal = true; //改为横向
                            break;
                        default:
                            wHorizontal = false;
                            break;
                    }

                    if (wHorizontal)
                    {
                        List<int> wIndexs = new List<int>(XNum);
                        for (int j = 0; j < XNum; ++j)
                        {
                            // Horizontal placement needs wStrLen columns with at least one free
                            // row each; they need not be adjacent or at equal heights.
                            if (YNum - wCols[j].Count >= 1)
                            {
                                wIndexs.Add(j);
                            }
                        }
                        int wIndexsLen = wIndexs.Count;
                        if (wIndexsLen < wStrLen)
                        {
                            wMode = 1;
                            ++wRepeat;
                            continue;
                        }

                        // The start column is taken from wIndexs at an index drawn by
                        // RandomTools.GetRandomIndex over wIndexsLen - wStrLen.
                        int wX = wIndexs[RandomTools.GetRandomIndex(wIndexsLen - wStrLen)];
                        if (wFlashback)
                        {
                            // Each letter lands on top of its own column, so the letters of a
                            // horizontal word can sit at different rows.
                            for (int j = 0; j < wStrLen; ++j)
                            {
                                // Placement stops at the right edge of the grid.
                                if (wX == XNum)
                                {
                                    break;
                                }
                                int wY = wCols[wX].Count;
                                // A full column is passed over: wX advances, and --j cancels the
                                // loop's ++j so the same letter tries the next column.
                                if (wY == YNum)
                                {
                                    ++wX;
                                    --j;
                                }
                                else
                                {
                                    wCols[wX].Add(new ElementData(wX, wY, InWords[i][j]));
                                    ++wX;
                                }
                            }
                        }
                        else
                        {
                            // Letters go from last to first while wX moves right, so the word
                            // reads right to left across the columns.
                            for (int j = wStrLen - 1; j > -1; --j)
                            {
                                if (wX == XNum)
                                {
                                    break;
                                }

                                int wY = wCols[wX].Count;
                                // Here ++j undoes the loop's --j, giving the same retry on the
                                // next column.
                                if (wY == YNum)
                                {
                                    ++wX;
                                    ++j;
                                }
                                else
                                {
                                    wCols[wX].Add(new ElementData(wX, wY, InWords[i][j]));
                                    ++wX;
                                }
                            }
                        }

                        break;
                    }
                    else
                    {
                        List<int> wIndexs = new List<int>(XNum);
                        for (int j = 0; j < XNum; ++j)
                        {
                            // Vertical placement needs a column with wStrLen free rows.
                            if (YNum - wCols[j].Count >= wStrLen)
                            {
                                wIndexs.Add(j);
                            }
                        }
                        int wIndexsLen = wIndexs.Count;
                        if (wIndexsLen == 0)
                        {
                            wMode = 2;
                            ++wRepeat;
                            continue;
                        }

                        int wX = wIndexs[RandomTools.GetRandomIndex(wIndexsLen)];
                        int wY = wCols[wX].Count;
                        // With the flag set, the last letter takes row wY and the first letter
                        // takes row wY + wStrLen - 1; the else branch puts them the other way
                        // round.
                        if (wFlashback)
                        {
                            for (int j = wStrLen - 1; j > -1; --j)
                            {
                                wCols[wX].Add(new ElementData(wX, wY, InWords[i][j]));
                                ++wY;
                            }
                        }
                        else
                        {
                            for (int j = 0; j < wStrLen; ++j)
                            {
                                wCols[wX].Add(new ElementData(wX, wY, InWords[i][j]));
                                ++wY;
                            }
                        }
                        break;
                    }
                }

                //Neither orientation has room: the word is left out of the map and the answers
                if (wRepeat == 2)
                {
                    continue;
                }
            }

            // Words skipped by the continue statements above never reach this list.
            wAnswers.Add(InWords[i]);
        }

        MapData wMap = new MapData() { Answer = wAnswers };

        //To calculate the remaining length of the array
        int wEmpty = 0;
        int wEffectiveLength = 0;
        // Packs non-empty columns to the left. Each one moves back by the number of empty columns
        // before it, and every cell's X is updated. For example, columns A, empty, B leave B at
        // index 1 and give wEffectiveLength 2.
        for (int i = 0; i < XNum; ++i)
        {
            int wLen = wCols[i].Count;
            if (wLen == 0)
            {
                ++wEmpty;
            }
            else
            {
                ++wEffectiveLength;
                if (wEmpty == 0)
                {
                    continue;
                }

                for (int j = 0; j < wLen; ++j)
                {
                    wCols[i][j].X -= wEmpty;
                }
                // Slots past wEffectiveLength keep their old lists but are never read again.
                wCols[i - wEmpty] = wCols[i];
            }
        }
        wMap.LastColumn = wEffectiveLength;

        //Total number and line length
        wMap.MapEleList = new List<ElementData>(XNum * YNum);
        // LastRow becomes the height of the tallest column. Cells are listed column by column, in
        // each column's list order.
        int wMaxRow = 0;
        for (int x = 0; x < wEffectiveLength; ++x)
        {
            int wLength = wCols[x].Count;
            wMaxRow = wLength > wMaxRow ? wLength : wMaxRow;

            for (int y = 0; y < wLength; ++y)
            {
                wMap.MapEleList.Add(wCols[x][y]);
            }
        }
        wMap.LastRow = wMaxRow;

        return wMap;
    }
}
