/*
 * Tracks achievement conditions during play and records each completion once. Start subscribes a
 * handler per achievement only while its saved curFinish flag is false. These handlers watch game
 * events such as money after a battle, food served or thrown, and role timers. When a condition
 * holds, a handler raises "MervelFinish" with an EventArgs_MervelInfo. Event_MervelFinish is the
 * single place that writes completion into the save data, saves it and shows a pooled dialog.
 * Streak achievements keep a per-session flag that a failing event clears; on each
 * "BattleTimerFinish" that flag is pushed into a saved day history, and the achievement fires once
 * every slot is true.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Save;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Logic.Mervel
{
    public class MervelManager : MonoBehaviour
    {

        /// <summary>
        /// Parent that the pooled achievement dialog is moved under when it is shown.
        /// </summary>
        [SerializeField] Transform mainAreaTransform;
        /// <summary>
        /// Pool supplying dialog objects; each GetFreeObject result must carry a
        /// UI_MervelInfoDialog component, because Event_MervelFinish calls into it without a check.
        /// </summary>
        [SerializeField] ObjectPoolManager mervelInfoPool;

        /// <summary>
        /// Set once any food is served in the session; Event_Mervel_5_Finish requires it, so a day
        /// with no food served does not count as a success for Mervel_5.
        /// </summary>
        bool mervel_5_DefrayFood;

        #region 方法

        /// <summary>
        /// Registration is gated on the saved curFinish flag, so already completed achievements get
        /// no listeners; the completion handler and the save handler are registered
        /// unconditionally. Several handlers share "BattleTimerFinish", which serves as the
        /// end-of-day checkpoint for both the money thresholds and the streak bookkeeping.
        /// </summary>
        public void Start()
        {
            // Event_MervelFinish receives every completion, including the ones raised by other
            // handlers in this class.
            EventManager.Instance.Register_Event("MervelFinish", Event_MervelFinish);

            // Persists achievement data, including the streak histories that the
            // "BattleTimerFinish" handlers update.
            EventManager.Instance.Register_Event("BattleTimerFinishLater", Event_SaveMervelData);

            // Mervel_5 needs two handlers: a per-serve range check and an end-of-day roll-up.
            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_火候到了才够味).curFinish)
            {
                EventManager.Instance.Register_Event("DefrayFood", Event_Mervel_5);
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_5_Finish);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_别丢).curFinish)
            {
                EventManager.Instance.Register_Event("ThrowFood", Event_Mervel_6);
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_6_Finish);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_鸡排哥).curFinish)
            {
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_1);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_鸡排主理人).curFinish)
            {
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_2);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_鸡书记).curFinish)
            {
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_3);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_熟能生巧).curFinish)
            {
                // Mervel_7 listens to completions rather than game events, because it can only be
                // earned at the moment Mervel_3 completes.
                EventManager.Instance.Register_Event("MervelFinish", Event_Mervel_7);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_在我的掌握).curFinish)
            {
                EventManager.Instance.Register_Event("DefrayFood_UnTask", Event_Mervel_8);
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_8_Finish);
            }

            if (!SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_真正的主理人).curFinish)
            {
                EventManager.Instance.Register_Event("RoleTimerOver", Event_Mervel_9);
                EventManager.Instance.Register_Event("BattleTimerFinish", Event_Mervel_9_Finish);
            }
        }

        /// <summary>
        /// Shifts the saved history one place toward the end, dropping the oldest day, and stores
        /// today's result at index 0; the achievement fires only when every slot is true. Example
        /// with 20 slots: if slots 0 to 18 are true and today is true, the shift moves them to
        /// slots 1 to 19 and the check passes.
        /// </summary>
        void Event_Mervel_9_Finish(IEventArgs obj)
        {
            SaveInfo_Mervel.MervelInfo_Mervel_9 mervelInfo_9 = (SaveInfo_Mervel.MervelInfo_Mervel_9)SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_真正的主理人);

            // Iterates downward so each slot is copied before it is overwritten; going upward
            // would copy index 0 across the whole array.
            for (int i = mervelInfo_9.dateFinishs.Length - 1; i > 0; i--)
            {
                mervelInfo_9.dateFinishs[i] = mervelInfo_9.dateFinishs[i - 1];
            }

            mervelInfo_9.dateFinishs[0] = mervel_9_Finish;

            // Any false slot ends the check, including slots never filled since the record was
            // created, because a new bool array starts all false.
            for (int i = 0; i < mervelInfo_9.dateFinishs.Length; i++)
            {
                if (!mervelInfo_9.dateFinishs[i])
                {
                    return;
                }
            }

            // finishDate is the current save date, which becomes the completion day in the shown
            // text.
            EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
            {
                finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date,
                id = SaveInfo_Mervel.Mervel_真正的主理人
            });
        }

        /// <summary>
        /// A single "RoleTimerOver" spoils the current day for Mervel_9, so the handler clears the
        /// flag and unsubscribes; later occurrences would change nothing.
        /// </summary>
        void Event_Mervel_9(IEventArgs obj)
        {
            mervel_9_Finish = false;
            EventManager.Instance.UnRegister_Event("RoleTimerOver", Event_Mervel_9);
        }

        /// <summary>
        /// Writes achievement data through the save system so the histories changed during the day
        /// are stored.
        /// </summary>
        void Event_SaveMervelData(IEventArgs obj)
        {
            SaveInfoSystem.Instance.SaveMervel();
        }

        /// <summary>
        /// Uses the same rolling-history check as Event_Mervel_9_Finish, but over 10 slots and
        /// driven by mervel_8_Finish.
        /// </summary>
        void Event_Mervel_8_Finish(IEventArgs _args)
        {
            SaveInfo_Mervel.MervelInfo_Mervel_8 mervelInfo_8 = (SaveInfo_Mervel.MervelInfo_Mervel_8)SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_在我的掌握);

            for (int i = mervelInfo_8.dateFinishs.Length - 1; i > 0; i--)
            {
                mervelInfo_8.dateFinishs[i] = mervelInfo_8.dateFinishs[i - 1];
            }

            mervelInfo_8.dateFinishs[0] = mervel_8_Finish;

            for (int i = 0; i < mervelInfo_8.dateFinishs.Length; i++)
            {
                if (!mervelInfo_8.dateFinishs[i])
                {
                    return;
                }
            }

            EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
            {
                finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date,
                id = SaveInfo_Mervel.Mervel_在我的掌握
            });
        }

        /// <summary>
        /// Any "DefrayFood_UnTask" event fails the current day for Mervel_8, and the handler
        /// removes itself after the first one.
        /// </summary>
        void Event_Mervel_8(IEventArgs _args)
        {
            mervel_8_Finish = false;
            EventManager.Instance.UnRegister_Event("DefrayFood_UnTask", Event_Mervel_8);
        }

        /// <summary>
        /// Runs on every completion and ignores all ids but Mervel_3. When Mervel_3 completes while
        /// jiPaiGeLevel is still 0, the handler raises Mervel_7 with the current date. At any other
        /// level, Mervel_7 is not raised.
        /// </summary>
        void Event_Mervel_7(IEventArgs _args)
        {
            if ((_args as EventArgs_MervelInfo).id != SaveInfo_Mervel.Mervel_鸡书记)
            {
                return;
            }

            // Unsubscribes on the first Mervel_3 completion whatever the level, so the level is
            // checked only at that moment.
            EventManager.Instance.UnRegister_Event("MervelFinish", Event_Mervel_7);

            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiPaiGeLevel == 0)
            {
                EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
                {
                    finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date,
                    id = SaveInfo_Mervel.Mervel_熟能生巧
                });
            }
        }

        /// <summary>
        /// Checked at every "BattleTimerFinish"; once money is at least 8000, it raises Mervel_3
        /// each time, and Event_MervelFinish drops the repeats through curFinish.
        /// </summary>
        void Event_Mervel_3(IEventArgs _args)
        {
            if (SaveInfoSystem.Instance.SaveInfo_Money.moeny >= 8000)
            {
                EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
                {
                    id = SaveInfo_Mervel.Mervel_鸡书记,
                    finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date
                });
            }
        }

        /// <summary>
        /// Uses the same threshold pattern at 4000 for Mervel_2: 4000 passes, 3999 does not.
        /// </summary>
        void Event_Mervel_2(IEventArgs _args)
        {
            if (SaveInfoSystem.Instance.SaveInfo_Money.moeny >= 4000)
            {
                EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
                {
                    id = SaveInfo_Mervel.Mervel_鸡排主理人,
                    finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date
                });
            }
        }

        /// <summary>
        /// Uses the same pattern with a threshold of 2000 for Mervel_1.
        /// </summary>
        void Event_Mervel_1(IEventArgs _args)
        {
            if (SaveInfoSystem.Instance.SaveInfo_Money.moeny >= 2000)
            {
                EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
                {
                    id = SaveInfo_Mervel.Mervel_鸡排哥,
                    finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date
                });
            }
        }

        /// <summary>
        /// Keeps a 10-slot rolling history for Mervel_6, fed by mervel_6_Finish, with the same
        /// shift and all-true check as Event_Mervel_9_Finish.
        /// </summary>
        void Event_Mervel_6_Finish(IEventArgs _args)
        {
            SaveInfo_Mervel.MervelInfo_Mervel_6 mervelInfo_6 = (SaveInfo_Mervel.MervelInfo_Mervel_6)SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_别丢);

            for (int i = mervelInfo_6.dateFinishs.Length - 1; i > 0; i--)
            {
                mervelInfo_6.dateFinishs[i] = mervelInfo_6.dateFinishs[i - 1];
            }

            mervelInfo_6.dateFinishs[0] = mervel_6_Finish;

            for (int i = 0; i < mervelInfo_6.dateFinishs.Length; i++)
            {
                if (!mervelInfo_6.dateFinishs[i])
                {
                    return;
                }
            }

            EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
            {
                finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date,
                id = SaveInfo_Mervel.Mervel_别丢
            });
        }

        /// <summary>
        /// One "ThrowFood" event fails the day for Mervel_6 and removes the handler.
        /// </summary>
        void Event_Mervel_6(IEventArgs _args)
        {
            mervel_6_Finish = false;
            EventManager.Instance.UnRegister_Event("ThrowFood", Event_Mervel_6);
        }

        /// <summary>
        /// Only an interaction progress from 0.5 up to but not including 0.75 keeps the day valid.
        /// Example: 0.6 leaves mervel_5_Finish true, while 0.45 or 0.75 clears it and unsubscribes,
        /// so later serves in the session are not checked.
        /// </summary>
        void Event_Mervel_5(IEventArgs _args)
        {
            // Requires the args to be EventArgs_DefrayInfo and the food object to carry an
            // AttributeCom with an "Attribute_InteractionProgress" float attribute.
            IAttribute_Float interactionProgress = (_args as EventArgs_DefrayInfo).defrayFoodObj.GetComponent<AttributeCom>().GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
            // Marked before the range check, so even a failed serve counts as food having been
            // served.
            mervel_5_DefrayFood = true;
            if (interactionProgress.Value < 0.5 || interactionProgress.Value >= 0.75f)
            {
                mervel_5_Finish = false;
                EventManager.Instance.UnRegister_Event("DefrayFood", Event_Mervel_5);
            }
        }

        /// <summary>
        /// A day succeeds only if food was served and none was out of range. The three fields act
        /// as a shift register with dateFinish_0 as the newest day. Example: a history of (true,
        /// false, true) plus a successful day today becomes (true, true, false), which does not
        /// fire.
        /// </summary>
        void Event_Mervel_5_Finish(IEventArgs _args)
        {
            bool finish = mervel_5_Finish && mervel_5_DefrayFood;
            SaveInfo_Mervel.MervelInfo_Mervel_5 mervelInfo_5 = (SaveInfo_Mervel.MervelInfo_Mervel_5)SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(SaveInfo_Mervel.Mervel_火候到了才够味);
            mervelInfo_5.dateFinish_2 = mervelInfo_5.dateFinish_1;
            mervelInfo_5.dateFinish_1 = mervelInfo_5.dateFinish_0;
            mervelInfo_5.dateFinish_0 = finish;
            if (mervelInfo_5.dateFinish_0 && mervelInfo_5.dateFinish_1 && mervelInfo_5.dateFinish_2)
            {
                EventManager.Instance.Trigger_Event("MervelFinish", new EventArgs_MervelInfo()
                {
                    finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date,
                    id = SaveInfo_Mervel.Mervel_火候到了才够味
                });
            }
        }

        /// <summary>
        /// Sole writer of completion state. Unknown ids are logged and ignored. An already
        /// completed id returns early, which makes repeated raises from the threshold and streak
        /// handlers harmless.
        /// </summary>
        void Event_MervelFinish(IEventArgs _args)
        {
            EventArgs_MervelInfo eventArgs = _args as EventArgs_MervelInfo;

            SaveInfo_Mervel.MervelInfo mervelInfo = SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo(eventArgs.id);

            if (mervelInfo == null)
            {
                Debug.LogError("任务不存在：ID=" + eventArgs.id);
                return;
            }

            if (mervelInfo.curFinish)
            {
                return;
            }

            // Only the cur* fields are written here; this class never touches finishText,
            // finishDate or isFinish.
            mervelInfo.curFinish = true;
            mervelInfo.curFinishDate = eventArgs.finishDate;
            // Example: a finishDate of 12 gives the text "第12天达成".
            mervelInfo.curFinishText = $"第{eventArgs.finishDate}天达成";

            // Saves at once, separately from the save that "BattleTimerFinishLater" triggers.
            SaveInfoSystem.Instance.SaveMervel();

            // The dialog comes from the pool and is reparented under mainAreaTransform before it
            // is filled with the title.
            GameObject dialogObj = mervelInfoPool.GetFreeObject;
            dialogObj.transform.SetParent(mainAreaTransform);

            dialogObj.GetComponent<UI_MervelInfoDialog>().ShowMervelInfo(mervelInfo.titleName);
        }
        /// <summary>
        /// Per-session streak flags that start true until the matching failure event clears them;
        /// the *_Finish handlers copy them into the saved histories.
        /// </summary>
        bool mervel_5_Finish = true;
        bool mervel_6_Finish = true;
        bool mervel_8_Finish = true;
        bool mervel_9_Finish = true;
        #endregion
    }
}
