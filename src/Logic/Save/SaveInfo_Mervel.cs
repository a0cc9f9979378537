/*
 * Serializable achievement save record holding string ids, display text, completion state and, for
 * the streak achievements, a day-by-day history. mervelInfos holds one entry per id with default
 * "未达成" text and -1 dates. GetMervelInfo is the lookup, and MervelManager casts its results for
 * Mervel_5, 6, 8 and 9 to the matching subclasses to reach their histories.
 */
using System;
using UnityEngine;

namespace MelriRo.Logic.Save
{
    [Serializable]
    public class SaveInfo_Mervel
    {
        // ID
        public const string Mervel_鸡排哥 = "Mervel_1";
        /// <summary>
        /// Ids are plain strings compared with ==, so each value must be unique and must match the
        /// id stored in its array entry.
        /// </summary>
        public const string Mervel_鸡排主理人 = "Mervel_2";
        public const string Mervel_鸡书记 = "Mervel_3";
        public const string Mervel_全部精通 = "Mervel_4";
        public const string Mervel_火候到了才够味 = "Mervel_5";
        public const string Mervel_别丢 = "Mervel_6";
        public const string Mervel_熟能生巧 = "Mervel_7";
        public const string Mervel_在我的掌握 = "Mervel_8";
        public const string Mervel_真正的主理人 = "Mervel_9";

        // 存储成就解锁情况的数据：<ID，解锁情况>
        public MervelInfo[] mervelInfos = new MervelInfo[]
        {
            new MervelInfo()
            {
                // The entries for Mervel_5, 6, 8 and 9 are created as their subclasses;
                // MervelManager casts to those types, so changing an entry's type makes the cast
                // fail when the matching handler runs.
                id = Mervel_鸡排哥,
                titleName = "鸡排哥",
                contentText = "点赞数达到2000点",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,

            },
                        new MervelInfo()
            {
                id = Mervel_鸡排主理人,
                titleName = "鸡排主理人",
                contentText = "点赞数达到4000点",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                        new MervelInfo()
            {
                id = Mervel_鸡书记,
                titleName = "鸡书记",
                contentText = "点赞数达到8000点",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                        new MervelInfo()
            {
                id = Mervel_全部精通,
               titleName = "全部精通",
                contentText = "解锁全部升级部件",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                       new MervelInfo_Mervel_5()
            {
                id = Mervel_火候到了才够味,
               titleName = "炸鸡排就像交朋友，火候到了才够味！",
                contentText = "连续3天提供的食物都必须炸熟（不能炸胡）",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                       new MervelInfo_Mervel_6()
            {
                id = Mervel_别丢,
               titleName = "卖不出的鸡排，别人，留着！",
                contentText = "连续10天没有扔掉食物",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                                  new MervelInfo()
            {
                id = Mervel_熟能生巧,
               titleName = "熟能生巧",
                contentText = "在不升级鸡排哥的情况下，达成鸡书记成就",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                                              new MervelInfo_Mervel_8()
            {
                id = Mervel_在我的掌握,
               titleName = "这种场面没有失控，都在我的掌握当中！",
                contentText = "连续10天没有给蹭热度人员食物",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            },
                                              new MervelInfo_Mervel_9()
            {
                id = Mervel_真正的主理人,
               titleName = "我才是真正的主理人",
                contentText = "连续20天没有客人生气离开！",
                finishText = "未达成",
                finishDate = -1,
                isFinish = false,
                curFinishText = "未达成",
                curFinishDate = -1,
                curFinish = false,
            }

        };

        /// <summary>
        /// Linear search that returns the first entry whose id equals _id. It returns null when
        /// nothing matches, which Event_MervelFinish logs as an error. A duplicate id would hide
        /// every later entry with the same id.
        /// </summary>
        public MervelInfo GetMervelInfo(string _id)
        {
            for (int i = 0; i < mervelInfos.Length; i++)
            {
                if(mervelInfos[i].id == _id)
                {
                    return mervelInfos[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Holds two sets of completion fields: the finish* trio and the cur* trio. MervelManager
        /// reads and writes only the cur* set, and Start uses curFinish to decide which listeners
        /// to register.
        /// </summary>
        [Serializable]
        public class MervelInfo
        {
            public string id;
            public string titleName;
            public string contentText;
            public string finishText;
            /// <summary>
            /// -1 marks that no completion day has been recorded.
            /// </summary>
            public int finishDate;
            public bool isFinish;
            /// <summary>
            /// Set to the save date on completion; -1 means not completed.
            /// </summary>
            public int curFinishDate;
            public string curFinishText;
            /// <summary>
            /// Once true, Event_MervelFinish ignores further completions of this id.
            /// </summary>
            public bool curFinish;
        }

        /// <summary>
        /// Three-day history for Mervel_5, with dateFinish_0 as the newest day. All three start
        /// false, so three successful days are needed after the record is created.
        /// </summary>
        [Serializable]
        public class MervelInfo_Mervel_5 : MervelInfo
        {
            public bool dateFinish_0;
            public bool dateFinish_1;
            public bool dateFinish_2;
        }
        [Serializable]
        public class MervelInfo_Mervel_6 : MervelInfo
        {
            /// <summary>
            /// Ten days with index 0 as the newest; the array length sets the streak length the
            /// manager requires.
            /// </summary>
            public bool[] dateFinishs = new bool[10];
        }


        [Serializable]
        public class MervelInfo_Mervel_8 : MervelInfo
        {
            /// <summary>
            /// Same 10-day layout, used for Mervel_8.
            /// </summary>
            public bool[] dateFinishs = new bool[10];
        }


        [Serializable]
        public class MervelInfo_Mervel_9 : MervelInfo
        {
            /// <summary>
            /// Twenty days for Mervel_9; because the manager loops over Length, resizing the array
            /// changes the required streak.
            /// </summary>
            public bool[] dateFinishs = new bool[20];
        }

    }
}
