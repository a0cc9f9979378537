/*
 * Tests here play a Battle day through the game's own components. Most start a day with
 * StartQuietDay, which turns off the SceneObject_Units spawner so that only the customers a test
 * sends in arrive; those customers come from role pools under the "Units" root. The tests then
 * advance frames and apply taps, drags, touches and animation events. They check component fields,
 * event names collected by Listen through EventManager, and child counts such as the coins under
 * the money table.
 */
using System;
using System.Collections.Generic;
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Score;
using MelriRo.Object.Role;
using MelriRo.Object.Role.YouHun;
using MelriRo.Scene.Battle;
using UnityEngine;
using Xunit;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;
using static MelriRo.Play.Player;

namespace MelriRo.Tests
{
    /// <summary>Customers, critters, coins and talk in a Battle day.</summary>
    public class CustomerTests : GameTest
    {
        /// <summary>
        /// The root named "Units" holds the role pools as children and carries SceneObject_Units.
        /// </summary>
        private static GameObject Units() => Root("Units");

        /// <summary>
        /// Pools are found by child name; Customer builds that name from the punishment type, so
        /// Logic_TaskFail_Punish_No gives "Logic_TaskFail_Punish_NoPool", the same name used
        /// directly in Job17.
        /// </summary>
        private static ObjectPoolManager RolePool(string _name) => Find(Units(), _name).GetComponent<ObjectPoolManager>();

        /// <summary>Sends in a customer of one kind as the spawner does and waits until it stands at the stall.</summary>
        private static GameObject Customer(Type _punishment, bool _hasTask)
        {
            // hasTask and taskRandomCount are set before SetActive(true), so the values are
            // already in place when the role activates; the count range is pinned to 1..1.
            var role = RolePool(_punishment.Name + "Pool").GetFreeObject;
            var task = role.GetComponent<Logic_Task>();
            task.hasTask = _hasTask;
            task.taskRandomCount = new Vector2Int(1, 1);
            role.SetActive(true);
            // This waits up to 600 frames for the child "Collider" to become active, which marks
            // arrival at the stall; if that never happens the role is returned anyway, so the
            // caller's next assertion fails instead of this helper.
            for (int i = 0; i < 600 && !Find(role, "Collider").activeSelf; i++) Frames();
            return role;
        }

        /// <summary>A day whose spawner is held back, so that only the customers a test sends come.</summary>
        private static void StartQuietDay()
        {
            StartDay();
            // Disabling the component after StartDay leaves the day running but stops further
            // spawning.
            Units().GetComponent<SceneObject_Units>().enabled = false;
        }

        /// <summary>
        /// Reads the component's so_TaskInfos field by name; Task_ replaces the same field with
        /// Set.
        /// </summary>
        private static SO_TaskInfo[] Tasks(GameObject _role) => Get<SO_TaskInfo[]>(_role.GetComponent<Logic_Task>(), "so_TaskInfos");

        private static List<string> Listen(string _event)
        {
            var heard = new List<string>();
            // Each firing of the event appends its name, so tests compare the list against the
            // expected sequence; two "DefrayFood" entries mean two firings.
            EventManager.Instance.Register_Event(_event, args => heard.Add(_event));
            return heard;
        }

        [Fact]
        public void Job17_TheSpawnerSendsCustomersWithOrdersOrFreeloadersUntilTheDayEnds()
        {
            StartDay(null, 30);
            var units = Units().GetComponent<SceneObject_Units>();
            // With the rate at 1, every busy customer that has a Logic_Task is expected to carry
            // an order (the assertion at 730).
            Set(units, "hasTaskRate", 1f);
            Frames(60 * 12);
            var customers = new List<Logic_Task>();
            // Busy objects without a Logic_Task are skipped, so only customers are checked.
            foreach (var pool in Get<ObjectPoolManager[]>(units, "rolePools"))
            {
                foreach (var busy in pool.GetBusyObjects)
                {
                    if (busy.GetComponent<Logic_Task>() != null) customers.Add(busy.GetComponent<Logic_Task>());
                }
            }
            Assert.NotEmpty(customers);
            Assert.All(customers, task => Assert.True(task.hasTask));
            // At least one customer must be showing its order: a child under MainArea and an
            // active "Ui".
            Assert.Contains(customers, task => Find(task.gameObject, "MainArea").transform.childCount > 0 && Find(task.gameObject, "Ui").activeSelf);

            Set(units, "hasTaskRate", 0f);
            // The freeloader is read from its pool without being activated.
            var freeloader = RolePool("Logic_TaskFail_Punish_NoPool").GetFreeObject;
            Assert.False(freeloader.GetComponent<Logic_Task>().hasTask);
            Frames(60 * 20);
            // After the further 60×20 frames the spawner must have disabled itself, showing that
            // the day has ended.
            Assert.False(units.enabled);
        }

        [Fact]
        public void Job18_AServedOrderPaysCoinsAndTheCustomerLeavesWhileAFreeloaderRunsOffUnpaid()
        {
            StartQuietDay();
            var paid = Listen("DefrayFood");
            var unpaid = Listen("DefrayFood_UnTask");
            var customer = Customer(typeof(Logic_TaskFail_Punish_No), true);
            var task = Tasks(customer)[0];
            // Cooks whichever of the two bags the order does not ask for; an order for JiPai_DaiZi
            // gets JiLiu_DaiZi.
            var wrong = Cook(task.taskObjectType == ObjectTypeEnum.JiPai_DaiZi ? ObjectTypeEnum.JiLiu_DaiZi : ObjectTypeEnum.JiPai_DaiZi);
            Drag(wrong, customer);
            // A wrong item is used up (deactivated) but leaves the order unfinished.
            Assert.False(wrong.activeSelf);
            Assert.False(task.isFinish);

            var bag = Cook(task.taskObjectType);
            Drag(bag, customer);
            // A single correct serve is expected to raise DefrayFood twice.
            Assert.Equal(new[] { "DefrayFood", "DefrayFood" }, paid);
            Assert.True(task.isFinish);
            Assert.False(Find(customer, "Ui").activeSelf);
            var coins = Find(Stall(ObjectTypeEnum.QianZhuo), "Coins").transform;
            // At least as many coins as the order's reward land on the money table.
            Assert.True(coins.childCount >= task.reward);
            Frames(240);
            Assert.False(customer.activeSelf);

            // The free item is cooked before the freeloader is sent, so it is ready as soon as the
            // freeloader stands at the stall.
            var free = Cook(ObjectTypeEnum.JiPai_DaiZi);
            var freeloader = Customer(typeof(Logic_TaskFail_Punish_No), false);
            Drag(free, freeloader);
            // An order-less customer raises only DefrayFood_UnTask once, and nothing on the paid
            // list.
            Assert.Equal(new[] { "DefrayFood_UnTask" }, unpaid);
            Frames(240);
            Assert.False(freeloader.activeSelf);
        }

        [Fact]
        public void Task_AnItemCompletesTheOrderWithExactlyItsSeasoningsElseTheFirstOfItsKind()
        {
            var chili = new[] { ObjectTypeEnum.TiaoLiao_LaJiao };
            // Null matches only null, and a required set matches only an equal set; a missing or
            // empty submitted set fails against chili.
            Assert.True(Logic_Task.AreEqual(null, null));
            Assert.False(Logic_Task.AreEqual(chili, null));
            Assert.False(Logic_Task.AreEqual(chili, new HashSet<ObjectTypeEnum>()));
            Assert.False(Logic_Task.AreEqual(chili, new HashSet<ObjectTypeEnum> { ObjectTypeEnum.TiaoLiao_ZiRan }));
            Assert.True(Logic_Task.AreEqual(chili, new HashSet<ObjectTypeEnum>(chili)));

            StartQuietDay();
            var customer = Customer(typeof(Logic_TaskFail_Punish_No), true);
            var task = customer.GetComponent<Logic_Task>();
            var plain = ScriptableObject.CreateInstance<SO_TaskInfo>();
            plain.taskObjectType = ObjectTypeEnum.JiPai_DaiZi;
            // plain requires exactly chili, while full leaves containsTiaoLiaoObjectTypes unset.
            plain.containsTiaoLiaoObjectTypes = chili;
            var full = ScriptableObject.CreateInstance<SO_TaskInfo>();
            full.taskObjectType = ObjectTypeEnum.JiPai_DaiZi;
            Set(task, "so_TaskInfos", new[] { plain, full });
            // Builds a JiPai_DaiZi bag with the given ShuaJiang seasonings and an interaction
            // progress of 0.6, then unparents it so that it is submitted as a loose object.
            GameObject Item(params ObjectTypeEnum[] _seasonings)
            {
                var bag = Obj("JiPai_DaiZi", ObjectTypeEnum.JiPai_DaiZi, Make("Prefabs", null, false));
                Attr(bag, "Attribute_InteractionProgress", 0.6f);
                ((Attribute_ObjectTypeHashSet)Attr(bag, "Attribute_ObjectTypeHashSet_ShuaJiang", typeof(HashSet<ObjectTypeEnum>))).ObjectTypes.UnionWith(_seasonings);
                bag.transform.SetParent(null);
                return bag;
            }

            // A bag with chili plus ZiRan does not equal plain's set, and the assertions expect it
            // to complete full instead.
            task.SubmitTaskObject(Item(ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.TiaoLiao_ZiRan));
            Assert.True(full.isFinish);
            Assert.False(plain.isFinish);
            // No coins are paid while one of the two orders is still open.
            Assert.Equal(0, Find(Stall(ObjectTypeEnum.QianZhuo), "Coins").transform.childCount);
            task.SubmitTaskObject(Item());
            Assert.True(plain.isFinish);
            // Once both orders are done, the expected count is both rewards plus 3 more coins.
            Assert.Equal(full.reward + plain.reward + 3, Find(Stall(ObjectTypeEnum.QianZhuo), "Coins").transform.childCount);
        }

        [Fact]
        public void Job19_TappingOrSwipingTheMoneyTableCollectsEachCoinAsALike()
        {
            StartQuietDay();
            var table = Stall(ObjectTypeEnum.QianZhuo);
            var interaction = table.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
            var customer = Customer(typeof(Logic_TaskFail_Punish_No), true);
            // Three interactions with the customer are expected to leave three coins after 70
            // frames.
            for (int i = 0; i < 3; i++) interaction.GainInteraction(customer);
            Frames(70);
            var coins = Find(table, "Coins").transform;
            Assert.Equal(3, coins.childCount);
            var first = coins.GetChild(0).position;
            // A tap on the first coin's screen point is expected to collect it.
            Touch(0, TouchPhase.Began, Screen(first));
            Touch(0, TouchPhase.Ended, Screen(first));
            Assert.True(ScoreManager.Instance.score >= 1);
            Touch(0, TouchPhase.Began, Screen(-590, -30));
            // The swipe runs along y −30 from x −590 to 990 in steps of 20, which is 80 Moved
            // touches.
            for (int x = -590; x <= 990; x += 20) Touch(0, TouchPhase.Moved, Screen(x, -30));
            Touch(0, TouchPhase.Ended, Screen(990, -30));
            // Exactly 3 after the tap and the swipe means no coin was counted twice, and the table
            // is left empty.
            Assert.Equal(3, ScoreManager.Instance.score);
            Assert.Equal(0, coins.childCount);
        }

        [Fact]
        public void Job20_AnOrderOutOfTimeComplainsPunishesAndTheKnifeRecoversAfterTenSeconds()
        {
            StartQuietDay();
            var over = Listen("RoleTimerOver");
            var customer = Customer(typeof(Logic_TaskFail_Punish_Role_YouHun), true);
            var timer = Attribute<IAttribute_Float>(customer, "Attribute_TaskFailTimer");
            // Leaves 0.05 of the allowed time, so five frames are enough to run it out and fire
            // RoleTimerOver once.
            timer.Value = Attribute<IAttribute_Float>(customer, "Attribute_TaskFailTime").Value - 0.05f;
            Frames(5);
            Assert.Equal(new[] { "RoleTimerOver" }, over);
            var body = customer.GetComponent<Spine.Unity.SkeletonAnimation>();
            // The customer's "Attack" animation event disables the knife stall.
            body.AnimationState.RaiseEvent("Attack");
            var canUse = Attribute<IAttribute_Bool>(Stall(ObjectTypeEnum.DaoZi), "Attribute_CanUse");
            Assert.False(canUse.Value);
            body.AnimationState.RaiseEvent("Finish");
            // After 9×60 frames the customer has left but the knife is still out of use; it
            // recovers within the following 70 frames.
            Frames(60 * 9);
            Assert.False(customer.activeSelf);
            Assert.False(canUse.Value);
            Frames(70);
            Assert.True(canUse.Value);

            // Punishing the knife directly takes five taps to recover: after four it is still
            // unusable, and the fifth restores it.
            Stall(ObjectTypeEnum.DaoZi).GetComponent<LogicCom>().GetLogic<ILogic_BePunish>().BePunish();
            for (int i = 0; i < 4; i++) Tap(Stall(ObjectTypeEnum.DaoZi));
            Assert.False(canUse.Value);
            Tap(Stall(ObjectTypeEnum.DaoZi));
            Assert.True(canUse.Value);
        }
    
        [Fact]
        public void Job21_ATappedCustomerWalksOnAndACritterLeavesAfterThreeTaps()
        {
            StartQuietDay();
            var customer = Customer(typeof(Logic_TaskFail_Punish_No), true);
            var move = customer.GetComponent<MelriRo.Logic.Logic.Logic_Move>();
            // A customer standing at the stall has Logic_Move off until it is tapped.
            Assert.False(move.enabled);
            Tap(Find(customer, "Collider"));
            Assert.True(move.enabled);
            // The tap sends it towards a target whose y is 150.
            Assert.Equal(150f, Get<Vector3>(move, "targetPosition").y);
            var here = Get<Transform>(move, "mainTransform").position;
            // The callback chains a second leg, so Logic_Move is expected to stay enabled after
            // the first leg.
            move.MoveToWards(here, () => move.MoveToWards(here + new Vector3(500, 0)));
            Frames(3);
            Assert.True(move.enabled);

            var critter = RolePool("SheBangPool").GetFreeObject;
            critter.SetActive(true);
            var body = critter.GetComponent<Spine.Unity.SkeletonAnimation>();
            // A critter's collider stays off until its first "Finish" event, the end of its
            // entrance.
            Assert.False(Find(critter, "Collider").activeSelf);
            body.AnimationState.RaiseEvent("Finish");
            Assert.True(Find(critter, "Collider").activeSelf);
            Tap(critter);
            // Two taps leave Attribute_HitCount at 1.
            Tap(critter);
            Assert.Equal(1, Attribute<IAttribute_Int>(critter, "Attribute_HitCount").Value);
            Tap(critter);
            // The third tap turns the collider off, but the critter stays active until the next
            // "Finish" event deactivates it.
            Assert.False(Find(critter, "Collider").activeSelf);
            Assert.True(critter.activeSelf);
            body.AnimationState.RaiseEvent("Finish");
            Assert.False(critter.activeSelf);
        }

        [Fact]
        public void Job22_TalkBubblesFollowTheirSpeakerAndGoAfterTwoSecondsOrWithIt()
        {
            StartQuietDay();
            var speaker = Make("Speaker");
            speaker.transform.position = new Vector3(100, 200);
            EventManager.Instance.Trigger_Event("ShowTalk", new MelriRo.Logic.UI.EventArgs_TalkInfo { followTransform = speaker.transform, talkContent = "老板！" });
            // The bubble is a "TalkInfo(Clone)" under the Canvas root, and the second ShowTalk
            // shows this same object again.
            var bubble = Find(Root("Canvas"), "TalkInfo(Clone)");
            Assert.True(bubble.activeSelf);
            Assert.Equal("老板！", bubble.GetComponentInChildren<TMPro.TMP_Text>().text);
            speaker.transform.position = new Vector3(300, 250);
            Frames(60);
            // After 60 frames the bubble sits exactly on the speaker's moved position, so it
            // tracks its speaker.
            Assert.Equal(speaker.transform.position, bubble.transform.position);
            Frames(65);
            Assert.False(bubble.activeSelf);

            EventManager.Instance.Trigger_Event("ShowTalk", new MelriRo.Logic.UI.EventArgs_TalkInfo { followTransform = speaker.transform, talkContent = "走了" });
            Assert.True(bubble.activeSelf);
            // Deactivating the speaker hides its bubble by the next frame.
            speaker.SetActive(false);
            Frames();
            Assert.False(bubble.activeSelf);
        }

        [Fact]
        public void Job34_ACutPiecesBarShowsItsProgressAndACustomersPatienceBarDrainsAndRecolours()
        {
            StartQuietDay();
            var board = Stall(ObjectTypeEnum.CaiBan);
            // Tap the board, end the container's animation with "Finish", then cut twice with the
            // knife; the held piece's bar fill is then expected at 0.5.
            Tap(board);
            Reach(Find(board, "ContainerParent").transform.GetChild(0).gameObject, "Finish");
            Tap(Stall(ObjectTypeEnum.DaoZi));
            Tap(Stall(ObjectTypeEnum.DaoZi));
            var bar = Find(Held(board), "ProgressBar");
            Assert.True(bar.activeSelf);
            Assert.Equal(0.5f, Find(bar, "Fill").transform.localScale.x);

            var customer = Customer(typeof(Logic_TaskFail_Punish_No), true);
            // Sets the timer to 75% of the fail time, so the slider should read the remaining 0.25
            // (checked at 929 within 0.24–0.25).
            Attribute<IAttribute_Float>(customer, "Attribute_TaskFailTimer").Value = 0.75f * Attribute<IAttribute_Float>(customer, "Attribute_TaskFailTime").Value;
            Frames();
            var patience = Find(customer, "ProgressSlider");
            Assert.InRange(patience.GetComponent<UnityEngine.UI.Slider>().value, 0.24f, 0.25f);
            var colour = Find(patience, "Fill").GetComponent<UnityEngine.UI.Image>().color;
            // At 75% used, red is expected near 0.75 and green near 0.25, so both colour channels
            // follow the elapsed fraction.
            Assert.InRange(colour.r, 0.75f, 0.76f);
            Assert.InRange(colour.g, 0.24f, 0.25f);
        }
    }
}
