/*
 * Loads one level. The constructor reads the level and chapter configs for the id, loads a cloned
 * LevelMapData asset bundle keyed by the config's WordId, then calls UpdateLevel to pick or create
 * the level's saved LevelLocalData row in the local SQLite store. Later calls regenerate the map
 * from the remaining answers, append found extra words to the saved row, and write the remaining
 * answers plus the cell layout as JSON under a preference key. AnalyzeData is one static object
 * shared by every instance.
 */
#region Using

using System.Collections.Generic;
using Framework.Tools;
using LitJson;
using SQLite3TableDataTmp;
using ThirdParty.Debug;
using WordTown.Core;
using WordTown.Manager;
using WordTown.ResourcesAPI;
using UnityEngine;

#endregion

namespace WordTown.Data
{
    public class LevelData
    {
        private readonly DataManager dataMgr;

        public LevelData(PlayerData InPlayerData, int InId)
        {
            BasePlayerData = InPlayerData;
            dataMgr = InPlayerData.DataMgr;
            LevelId = InId;

            LevelCfg = Singleton<DataManager>.Instance.SelectConfigById<LevelConfig>(InId, true);
            // LevelCfg must be loaded first, because the chapter id comes from it.
            ChapterCfg = Singleton<DataManager>.Instance.SelectConfigById<ChapterConfig>(LevelCfg.ChapterId, true);
            // The asset path is the streaming assets folder plus /LevelData/ and the WordId, and
            // the asset name is the WordId as text; for example, WordId 12 loads .../LevelData/12
            // with asset "12".
            MapCells = Singleton<ResourcesManager>.Instance
                .LoadAssetBundle<LevelMapData>(Application.streamingAssetsPath + "/LevelData/" + LevelCfg.WordId, LevelCfg.WordId.ToString()).Clone();
            Log.Info("Load leveldata = " + LevelCfg.WordId);

            // Runs last because it needs LevelId, dataMgr and MapCells, which are all set above.
            UpdateLevel();
        }

        public PlayerData BasePlayerData { get; private set; }

        public LevelConfig LevelCfg { get; private set; }

        public ChapterConfig ChapterCfg { get; private set; }

        public LevelLocalData LocalData { get; private set; }

        public int LevelId { get; private set; }

        public List<string> Answer
        {
            get { return MapCells.Map.Answer; }
        }

        public string Theme { get { return MapCells.Theme; } }

        public LevelMapData MapCells { get; private set; }

        private static LevelAnalyData analyzeData;

        public static LevelAnalyData AnalyzeData
        {
            // Created on first access and then reused by every LevelData.
            get { return analyzeData ?? (analyzeData = new LevelAnalyData()); }
        }

        /// <summary>
        /// 刷新关卡
        /// </summary>
        public void UpdateLevel()
        {
            // A saved row for LevelId + 1 means a later level has been reached; in that case the
            // map is rebuilt by MapTools.CreateMap and this level's row is loaded. Otherwise an
            // existing row for LevelId is reloaded, and if there is none a new row is inserted.
            if (dataMgr.LocalSQLite3Operate.ValueExists<LevelLocalData>(LevelId + 1, 0))
            {
                Log.Info("Load random level.");
                MapCells.Map = MapTools.CreateMap(MapCells);
                LocalData = dataMgr.LocalSQLite3Operate.SelectTbyId<LevelLocalData>(LevelId);
            }
            else if (dataMgr.LocalSQLite3Operate.ValueExists<LevelLocalData>(LevelId, 0))
            {
                Log.Info("Reload saved level.");
                LocalData = dataMgr.LocalSQLite3Operate.SelectTbyId<LevelLocalData>(LevelId);
            }
            else
            {
                Log.Info("Load saved level.");
                LocalData = new LevelLocalData(LevelId, 0);
                dataMgr.LocalSQLite3Operate.InsertT(LocalData);
            }

            // SelectTbyId can still leave this null, for example when the row for LevelId + 1
            // exists but the row for LevelId does not; inserting a new row here ensures LocalData
            // is set once this method returns.
            if (LocalData == null)
            {
                LocalData = new LevelLocalData(LevelId, 0);
                dataMgr.LocalSQLite3Operate.InsertT(LocalData);
            }
        }

        /// <summary>
        /// 重开关卡
        /// </summary>
        public void RestartLevel()
        {
        }

        /// <summary>
        /// 刷新关卡
        /// InLeftWords为剩余答案列表
        /// </summary>
        public void UpdateLevel(IList<string> InLeftWords)
        {
            // Builds the map only from the words still unanswered, then re-reads the saved row so
            // LocalData matches the store.
            MapCells.Map = MapTools.CreateMap(MapCells, InLeftWords);
            
            //重新刷新本地数据。
            LocalData = dataMgr.LocalSQLite3Operate.SelectTbyId<LevelLocalData>(LevelId);
        }

        /// <summary>
        /// 发现额外单词
        /// </summary>
        public void FoundExtraWord(string InExtraWord)
        {
            // AddExtraWord returns the full extra-word string. Null becomes empty, and single
            // quotes are doubled to fit inside the SQL literal, so don't becomes 'don''t'.
            string extraWords = LocalData.AddExtraWord(InExtraWord);
            dataMgr.LocalSQLite3Operate.Update("UPDATE LevelLocalData SET ExtraWord = '" + (extraWords ?? string.Empty).Replace("'", "''")
                    + "' WHERE Level = " + LevelId);
        }

        /// <summary>
        /// FoundAnswerWord
        /// </summary>
        public void FoundAnswerWord(IList<string> InLeftAnswerList, Cell[,] InCellArray)
        {
            // No answers left clears the saved progress by storing an empty string.
            if (InLeftAnswerList.Count == 0)
            {
                dataMgr.SetString(PrefsKey.WORD_LOCAL_LEVEL_DATA, string.Empty);
            }
            else
            {
                JsonData json = new JsonData();
                JsonData AnswerData = new JsonData();
                for (int i = 0, len = InLeftAnswerList.Count; i < len; i++)
                {
                    AnswerData.Add(InLeftAnswerList[i]);
                }
                json["Answer"] = AnswerData;

                JsonData MapData = new JsonData();
                // Scans a 9x9 grid row by row.
                for (int i = 0; i < 9; i++)
                {
                    for (int j = 0; j < 9; j++)
                    {
                        Cell cell = InCellArray[i, j];
                        // The break leaves only the inner loop, so a null cell ends the current
                        // row and scanning carries on with the next one.
                        if (cell == null)
                        {
                            break;
                        }
                        // Packs each cell into one number; for example, PosX 3, PosY 4 and
                        // Character 5 give 300000 + 4000 + 50 = 304050.
                        MapData.Add(cell.PosX * 100000 + cell.PosY * 1000
                                 + cell.Character * 10);
                    }
                }
                json["Map"] = MapData;
                
                // The saved JSON has the shape {"Answer":[...],"Map":[...]}.
                dataMgr.SetString(PrefsKey.WORD_LOCAL_LEVEL_DATA, json.ToJson());
            }
        }
    }
}
