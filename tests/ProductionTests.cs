/*
 * Drives the stall's production chain through a Battle day using only taps and drags. A chicken is
 * placed on the board and cut or pounded with tool taps. The piece is dragged into the powder box
 * and rubbed, then fried, sauced, seasoned, bagged onto the display table or thrown on JiPaiGe.
 * Each test calls StartDay, which boots again from Menu. The helpers PlaceChicken, Cut, Coated,
 * Fried and Sauced chain together, each taking the piece the step before left in a stall. Several
 * tests call StartDay again to repeat a case at other saved levels, and results are read back
 * through named attributes on the objects.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Object.CaiBan;
using UnityEngine;
using Xunit;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;
using static MelriRo.Play.Player;

namespace MelriRo.Tests
{
    /// <summary>The production line in a Battle day, driven by touches on the stall the game builds.</summary>
    public class ProductionTests : GameTest
    {
        /// <summary>
        /// Reads the board's container state from its Attribute_ContainerType child. In these tests
        /// it is None when the board is empty, WaitContainer while a chicken shows or after a piece
        /// leaves at caiBanLevel 1, JiRou for raw chicken, and JiPai or JiLiu for a finished piece.
        /// </summary>
        private static Attribute_ContainerType.ContainerTypeEnum Board() => Find(Stall(ObjectTypeEnum.CaiBan), "Attribute_ContainerType").GetComponent<Attribute_ContainerType>().ContainerType;

        /// <summary>Taps the empty board and lets the chicken's Show finish.</summary>
        private static GameObject PlaceChicken()
        {
            var board = Stall(ObjectTypeEnum.CaiBan);
            // One tap is enough, because Job05 shows the chicken is already the board's child
            // after it. Held reports the chicken only once its Show ends.
            Tap(board);
            var chicken = Find(board, "ContainerParent").transform.GetChild(0).gameObject;
            // Until the Show reaches Finish the board stays in WaitContainer, and Board_Takes
            // shows it accepts no tool in that state.
            Reach(chicken, "Finish");
            return chicken;
        }

        /// <summary>Taps the tool until the board holds a finished piece.</summary>
        private static GameObject Cut(ObjectTypeEnum _tool, int _taps)
        {
            // At the default level each tap adds 0.25, per Job06, so four taps finish fresh
            // chicken. Callers pass fewer when a tool has already been used.
            for (int i = 0; i < _taps; i++) Tap(Stall(_tool));
            // With too few taps this returns the in-progress object, such as JiRouToJiLiu, rather
            // than a finished piece.
            return Held(Stall(ObjectTypeEnum.CaiBan));
        }

        /// <summary>A piece cut, dropped in the powder box and rubbed until coated.</summary>
        private static GameObject Coated(ObjectTypeEnum _tool)
        {
            PlaceChicken();
            // Four taps take fresh chicken all the way to a finished piece at the default levels.
            var piece = Cut(_tool, 4);
            var box = Stall(ObjectTypeEnum.GuoFenHe);
            // Per Job08, the finished piece is hidden and a new ...ToGuoFen coating object at
            // progress 0 takes its place in the box.
            Drag(piece, box);
            var coating = Held(box);
            // The rub is a drag starting on the coating and ending 60 units to its right. Job09
            // expects it to bring progress to 1 and draw on the box's stock.
            Drag(coating.transform.position, coating.transform.position + new Vector3(60, 0), 70);
            // Reads the box again after the rub. For knife strips Job09 sees JiLiuToGuoFen at
            // progress 1.
            return Held(box);
        }

        [Fact]
        public void Job05_TappingTheEmptyBoardPlacesChickenOnceItsShowEnds()
        {
            StartDay();
            var board = Stall(ObjectTypeEnum.CaiBan);
            Tap(board);
            // The first tap only starts the Show: the board is WaitContainer and holds nothing
            // yet.
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.WaitContainer, Board());
            Assert.Null(Held(board));
            // A second tap during the Show must not add a chicken, so ContainerParent keeps
            // exactly one child.
            Tap(board);
            Assert.Equal(1, Find(board, "ContainerParent").transform.childCount);

            var chicken = Find(board, "ContainerParent").transform.GetChild(0).gameObject;
            Assert.Equal("Show", chicken.GetComponentInChildren<Animator>().currentState);
            Reach(chicken, "Finish");
            // After Finish the link runs both ways: the board holds the chicken, and the chicken's
            // Attribute_ContainerParent points back at the board.
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiRou, Board());
            Assert.Same(chicken, Held(board));
            Assert.Same(board, Held(chicken, "Attribute_ContainerParent"));

            // With caiBanLevel 1 set before the day, a chicken appears without any tap; the test
            // only waits for its Show.
            StartDay(levels => levels.caiBanLevel = 1);
            Reach(Find(Stall(ObjectTypeEnum.CaiBan), "ContainerParent").transform.GetChild(0).gameObject, "Finish");
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiRou, Board());
            var strips = Cut(ObjectTypeEnum.DaoZi, 4);
            // At this level, moving the strips out returns the board to WaitContainer, whereas at
            // level 0 Job08 sees None.
            Drag(strips, Stall(ObjectTypeEnum.GuoFenHe));
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.WaitContainer, Board());
        }

        [Fact]
        public void Board_TakesToolsOnRawOrHalfDoneChickenAndGivesUpOnlyAFinishedPiece()
        {
            StartDay();
            var board = Stall(ObjectTypeEnum.CaiBan);
            var interaction = board.GetComponent<MelriRo.Logic.Logic.LogicCom>().GetLogic<MelriRo.Logic.Logic.ILogic_Interaction>();
            var type = Find(board, "Attribute_ContainerType").GetComponent<Attribute_ContainerType>();
            // Forces every container state in turn straight onto the attribute and asks the
            // interaction logic what it accepts in each one.
            foreach (Attribute_ContainerType.ContainerTypeEnum state in System.Enum.GetValues(typeof(Attribute_ContainerType.ContainerTypeEnum)))
            {
                type.ContainerType = state;
                // Knife and hammer are accepted only on raw chicken or on a cut already in
                // progress (ToJiPai, ToJiLiu).
                bool raw = state is Attribute_ContainerType.ContainerTypeEnum.JiRou or Attribute_ContainerType.ContainerTypeEnum.ToJiPai or Attribute_ContainerType.ContainerTypeEnum.ToJiLiu;
                Assert.Equal(raw, interaction.CanInteraction(Stall(ObjectTypeEnum.DaoZi)));
                Assert.Equal(raw, interaction.CanInteraction(Stall(ObjectTypeEnum.RouChui)));
                Assert.False(interaction.CanInteraction(Stall(ObjectTypeEnum.GuoFenHe)));
                // A null tool is accepted only when a finished JiPai or JiLiu lies on the board,
                // which matches the board giving up only a finished piece.
                Assert.Equal(state is Attribute_ContainerType.ContainerTypeEnum.JiPai or Attribute_ContainerType.ContainerTypeEnum.JiLiu, interaction.CanInteraction(null));
            }
        }

        [Fact]
        public void Job06_KnifeTapsCutTheChickenIntoStripsAndAnIdleKnifeRefuses()
        {
            StartDay();
            var knife = Stall(ObjectTypeEnum.DaoZi);
            // A knife tap with no chicken plays UnInteraction and leaves the board at None.
            Tap(knife);
            Assert.Equal("UnInteraction", knife.GetComponentInChildren<Animator>().currentState);
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.None, Board());

            PlaceChicken();
            Tap(knife);
            Assert.Equal("Interaction", knife.GetComponentInChildren<Animator>().currentState);
            var cutting = Held(Stall(ObjectTypeEnum.CaiBan));
            Assert.Equal(ObjectTypeEnum.JiRouToJiLiu, TypeOf(cutting));
            // After one of four taps, both the cutting object's InteractionProgress and the
            // board's ContainerProgress read 0.25.
            Assert.Equal(0.25f, Attribute<IAttribute_Float>(cutting, "Attribute_InteractionProgress").Value);
            Assert.Equal(0.25f, Attribute<IAttribute_Float>(Stall(ObjectTypeEnum.CaiBan), "Attribute_ContainerProgress").Value);
            // Three more taps reach 1. The JiRouToJiLiu object is hidden and replaced by a JiLiu
            // piece, and the board changes to JiLiu.
            var strips = Cut(ObjectTypeEnum.DaoZi, 3);
            Assert.Equal(ObjectTypeEnum.JiLiu, TypeOf(strips));
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiLiu, Board());
            Assert.False(cutting.activeSelf);
        }

        [Fact]
        public void Job07_HammerTapsPoundTheChickenIntoACutletEvenAfterTheKnifeStarted()
        {
            // At hammer level 2, one knife tap (0.25) followed by one hammer tap reads 0.75, and
            // the single hammer tap after that finishes the cutlet.
            StartDay(levels => levels.rouChuiLevel = 2);
            PlaceChicken();
            Tap(Stall(ObjectTypeEnum.DaoZi));
            Tap(Stall(ObjectTypeEnum.RouChui));
            var pounding = Held(Stall(ObjectTypeEnum.CaiBan));
            // The in-progress type switches to JiRouToJiPai, so the later tool decides the result
            // while the knife's progress is kept.
            Assert.Equal(ObjectTypeEnum.JiRouToJiPai, TypeOf(pounding));
            Assert.Equal(0.75f, Attribute<IAttribute_Float>(pounding, "Attribute_InteractionProgress").Value);
            var cutlet = Cut(ObjectTypeEnum.RouChui, 1);
            Assert.Equal(ObjectTypeEnum.JiPai, TypeOf(cutlet));
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiPai, Board());
        }

        [Fact]
        public void Job08_APieceDraggedOntoThePowderBoxLiesThereAndElsewhereGoesBack()
        {
            StartDay();
            PlaceChicken();
            var cutlet = Cut(ObjectTypeEnum.RouChui, 4);
            // A drop at a point away from the box is refused. The cutlet stays held by the board,
            // and its Body returns to local position zero.
            Drag(cutlet.transform.position, new Vector3(-100, -150));
            Assert.Same(cutlet, Held(Stall(ObjectTypeEnum.CaiBan)));
            Assert.Equal(Vector3.zero, Find(cutlet, "Body").transform.localPosition);

            var box = Stall(ObjectTypeEnum.GuoFenHe);
            Drag(cutlet, box);
            // In the box the cutlet is hidden, the board goes back to None, and a JiPaiToGuoFen
            // coating at 0 is parented to the box.
            Assert.False(cutlet.activeSelf);
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.None, Board());
            var coating = Held(box);
            Assert.Equal(ObjectTypeEnum.JiPaiToGuoFen, TypeOf(coating));
            Assert.Equal(0f, Attribute<IAttribute_Float>(coating, "Attribute_InteractionProgress").Value);
            Assert.Same(box, Held(coating, "Attribute_ContainerParent"));
        }

        [Fact]
        public void Job09_RubbingCoatsThePieceAndUsesPowderWhileLevelTwoCoatsByItselfAndAnEmptyBoxRefuses()
        {
            StartDay();
            var coated = Coated(ObjectTypeEnum.DaoZi);
            var stock = Attribute<IAttribute_Float>(Stall(ObjectTypeEnum.GuoFenHe), "Attribute_StockCount");
            Assert.Equal(ObjectTypeEnum.JiLiuToGuoFen, TypeOf(coated));
            Assert.Equal(1f, Attribute<IAttribute_Float>(coated, "Attribute_InteractionProgress").Value);
            // Coating draws on the box's Attribute_StockCount; the assertion only bounds what one
            // piece used.
            Assert.InRange(stock.Value, 0.9f, 0.96f);

            // At guoFenHe level 2 no rub is needed: within 60 frames of the drop the coating
            // reaches progress 1 by itself.
            StartDay(levels => levels.guoFenHeLevel = 2);
            PlaceChicken();
            Drag(Cut(ObjectTypeEnum.DaoZi, 4), Stall(ObjectTypeEnum.GuoFenHe));
            Frames(60);
            Assert.True(Attribute<IAttribute_Float>(Held(Stall(ObjectTypeEnum.GuoFenHe)), "Attribute_InteractionProgress").Value >= 1);

            StartDay();
            // With the stock forced to 0 the box refuses the drop, so the strips stay on the board
            // and the box holds nothing.
            Attribute<IAttribute_Float>(Stall(ObjectTypeEnum.GuoFenHe), "Attribute_StockCount").Value = 0;
            PlaceChicken();
            var strips = Cut(ObjectTypeEnum.DaoZi, 4);
            Drag(strips, Stall(ObjectTypeEnum.GuoFenHe));
            Assert.Same(strips, Held(Stall(ObjectTypeEnum.CaiBan)));
            Assert.Null(Held(Stall(ObjectTypeEnum.GuoFenHe)));
        }
    
        /// <summary>A coated piece dropped into the first fryer and fried for _seconds.</summary>
        private static GameObject Fried(ObjectTypeEnum _tool, float _seconds)
        {
            var coated = Coated(_tool);
            var fryer = Stall(ObjectTypeEnum.YouGuo);
            Drag(coated, fryer);
            // Turns seconds into frames at 60 per second, so 4 seconds runs 240 frames and 30
            // seconds runs 1800.
            Frames((int)(_seconds * 60));
            return Held(fryer);
        }

        /// <summary>A piece fried for _seconds and laid on the sauce plate.</summary>
        private static GameObject Sauced(ObjectTypeEnum _tool, float _seconds)
        {
            var plate = Stall(ObjectTypeEnum.ShuaJiangPan);
            Drag(Fried(_tool, _seconds), plate);
            // Reads only the plate's first slot, ContainerParent0; Job12 finds a second piece in
            // ContainerParent1.
            return Find(plate, "ContainerParent0").transform.GetChild(0).gameObject;
        }

        /// <summary>
        /// The fryer, sauce plate and bag all carry the piece's doneness in this same attribute.
        /// </summary>
        private static float Progress(GameObject _obj) => Attribute<IAttribute_Float>(_obj, "Attribute_InteractionProgress").Value;

        [Fact]
        public void Job10_CoatedPiecesGoIntoAMeatBoxUpToFiveAndComeOutIntoAFryer()
        {
            // Sets rouHe_JiPaiLevel to 0; Job30 shows that level otherwise reads -1.
            StartDay(levels => levels.rouHe_JiPaiLevel = 0);
            var meatBox = Stall(ObjectTypeEnum.RouHe_JiPai);
            var coated = Coated(ObjectTypeEnum.RouChui);
            Drag(coated, meatBox);
            // Storing empties the powder box and puts a JiPai_He object under the first slot of
            // Attribute_Containers.
            Assert.Null(Held(Stall(ObjectTypeEnum.GuoFenHe)));
            var slots = Attribute<IAttribute_GameObjects>(meatBox, "Attribute_Containers").Value;
            var stored = slots[0].transform.GetChild(0).gameObject;
            Assert.Equal(ObjectTypeEnum.JiPai_He, TypeOf(stored));

            // Dragging the meat box itself onto the fryer moves the stored piece out of slot 0 and
            // into the fryer as JiPai_Zha.
            Drag(meatBox, Stall(ObjectTypeEnum.YouGuo));
            Assert.Equal(0, slots[0].transform.childCount);
            Assert.Equal(ObjectTypeEnum.JiPai_Zha, TypeOf(Held(Stall(ObjectTypeEnum.YouGuo))));

            // Puts a child under each of the five slots; with all five occupied, a further coated
            // piece is refused and stays in the powder box.
            for (int i = 0; i < 5; i++) Make("Stored", slots[i]);
            var more = Coated(ObjectTypeEnum.RouChui);
            Drag(more, meatBox);
            Assert.Same(more, Held(Stall(ObjectTypeEnum.GuoFenHe)));
        }

        [Fact]
        public void Job11_AFryerFriesThePieceThenItTurnsPerfectThenBurns()
        {
            StartDay();
            // After 4 seconds the strips are JiLiu_Zha at about half progress, which puts full
            // frying near 8 seconds. The fryer records the type it holds in
            // Attribute_Container_ObjectType.
            var frying = Fried(ObjectTypeEnum.DaoZi, 4);
            Assert.Equal(ObjectTypeEnum.JiLiu_Zha, TypeOf(frying));
            Assert.InRange(Progress(frying), 0.45f, 0.55f);
            Assert.Equal(ObjectTypeEnum.JiLiu_Zha, Attribute<IAttribute_ObjectType>(Stall(ObjectTypeEnum.YouGuo), "Attribute_Container_ObjectType").ObjectType);
            // Five more seconds pass the end of frying: the piece becomes JiLiu_Zha_Perfect and
            // its progress starts again from a low value.
            Frames(300);
            Assert.Equal(ObjectTypeEnum.JiLiu_Zha_Perfect, TypeOf(frying));
            Assert.InRange(Progress(frying), 0.05f, 0.1f);
            // Another 900 frames burn it to JiLiu_Zha_Destroy, and 60 frames after that its
            // progress reads 0.
            Frames(900);
            Assert.Equal(ObjectTypeEnum.JiLiu_Zha_Destroy, TypeOf(frying));
            Frames(60);
            Assert.Equal(0f, Progress(frying));
        }

        [Fact]
        public void Job12_TheSaucePlateTakesFriedPiecesWithTheirDonenessAndRefusesBurntOnes()
        {
            // At shuaJiangPan level 1 the plate takes a second piece into ContainerParent1.
            StartDay(levels => levels.shuaJiangPanLevel = 1);
            // A cutlet fried 4 seconds keeps its doneness of 0.2 to 0.3 on the plate, which is
            // slower than the strips' 0.5 after 4 seconds in Job11. The fryer is left empty.
            var underdone = Sauced(ObjectTypeEnum.RouChui, 4);
            Assert.Equal(ObjectTypeEnum.JiPai_ShuaJiang, TypeOf(underdone));
            Assert.InRange(Progress(underdone), 0.2f, 0.3f);
            Assert.Null(Held(Stall(ObjectTypeEnum.YouGuo)));

            // Strips fried 12 seconds are past their Perfect change, and the plate keeps that
            // doneness as JiLiu_ShuaJiang.
            var perfect = Fried(ObjectTypeEnum.DaoZi, 12);
            Drag(perfect, Stall(ObjectTypeEnum.ShuaJiangPan));
            var second = Find(Stall(ObjectTypeEnum.ShuaJiangPan), "ContainerParent1").transform.GetChild(0).gameObject;
            Assert.Equal(ObjectTypeEnum.JiLiu_ShuaJiang, TypeOf(second));
            Assert.InRange(Progress(second), 0.6f, 0.7f);

            StartDay();
            // After 30 seconds the piece is burnt; the plate refuses it and it stays in the fryer.
            var burnt = Fried(ObjectTypeEnum.DaoZi, 30);
            Drag(burnt, Stall(ObjectTypeEnum.ShuaJiangPan));
            Assert.Same(burnt, Held(Stall(ObjectTypeEnum.YouGuo)));
        }

        [Fact]
        public void Job13_SeasoningsAndSauceAreRecordedOnceAndUseStock()
        {
            StartDay(levels => levels.jiangHe_FanQieJiangLevel = 0);
            var cutlet = Sauced(ObjectTypeEnum.RouChui, 10);
            var chili = Stall(ObjectTypeEnum.TiaoLiao_LaJiao);
            var sauce = Stall(ObjectTypeEnum.JiangHe_FanQieJiang);
            // Chili is dragged twice but appears once in the recorded set. Its stock ends at the
            // same 0.8 as the sauce's, which was applied once.
            Drag(chili, cutlet);
            Drag(chili, cutlet);
            Drag(sauce, cutlet);
            var seasonings = Attribute<IAttribute_ObjectTypeHashSet>(cutlet, "Attribute_ObjectTypeHashSet_ShuaJiang").ObjectTypes;
            Assert.Equal(new[] { ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.JiangHe_FanQieJiang }, seasonings);
            Assert.Equal(0.8f, Attribute<IAttribute_Float>(chili, "Attribute_StockCount").Value, 3);
            Assert.Equal(0.8f, Attribute<IAttribute_Float>(sauce, "Attribute_StockCount").Value, 3);

            StartDay(levels => levels.jiangHe_FanQieJiangLevel = 0);
            var strips = Sauced(ObjectTypeEnum.DaoZi, 10);
            // Sauce is not taken by strips, so their set stays empty.
            Drag(Stall(ObjectTypeEnum.JiangHe_FanQieJiang), strips);
            Assert.Empty(Attribute<IAttribute_ObjectTypeHashSet>(strips, "Attribute_ObjectTypeHashSet_ShuaJiang").ObjectTypes);
            // A seasoning with zero stock is also refused.
            Attribute<IAttribute_Float>(Stall(ObjectTypeEnum.TiaoLiao_ZiRan), "Attribute_StockCount").Value = 0;
            Drag(Stall(ObjectTypeEnum.TiaoLiao_ZiRan), strips);
            Assert.Empty(Attribute<IAttribute_ObjectTypeHashSet>(strips, "Attribute_ObjectTypeHashSet_ShuaJiang").ObjectTypes);
        }

        [Fact]
        public void Job14_ARefillRaisesTheStockBetweenItsEventsUpToFullOneAtATime()
        {
            StartDay();
            var box = Stall(ObjectTypeEnum.GuoFenHe);
            var stock = Attribute<IAttribute_Float>(box, "Attribute_StockCount");
            // Starts at half stock so the refill has room to raise it.
            stock.Value = 0.5f;
            var content = box.GetComponent<MelriRo.Logic.Logic.LogicCom>().GetLogic<MelriRo.Logic.Logic.ILogic_Object_Content>();
            content.AddFillContent();
            // Two requests still give a single refill object in GuoFenDaiPool, in its Use state.
            content.AddFillContent();
            var pool = Find(box, "GuoFenDaiPool");
            Assert.Equal(1, pool.transform.childCount);
            var refill = pool.transform.GetChild(0).gameObject;
            Assert.Equal("Use", refill.GetComponent<Animator>().currentState);
            Frames(10);
            // Stock does not move before the refill's StartInteraction event.
            Assert.Equal(0.5f, stock.Value);
            Reach(refill, "StartInteraction");
            Frames(6);
            // Between StartInteraction and EndInteraction the stock rises frame by frame; six
            // frames add 0.1 to 0.25.
            Assert.InRange(stock.Value, 0.6f, 0.75f);
            Reach(refill, "EndInteraction");
            float stopped = stock.Value;
            Frames(10);
            // After EndInteraction the stock stops rising.
            Assert.Equal(stopped, stock.Value);
            Reach(refill, "Finish");
            Assert.False(refill.activeSelf);

            // The next refill uses the same pooled object, and running 60 frames past
            // StartInteraction caps the stock at exactly 1.
            content.AddFillContent();
            Reach(refill, "StartInteraction");
            Frames(60);
            Assert.Equal(1f, stock.Value);
        }

        [Fact]
        public void Job15_BaggedFoodStandsOnTheDisplayTableWithItsDonenessAndSeasonings()
        {
            StartDay();
            var cutlet = Sauced(ObjectTypeEnum.RouChui, 10);
            Drag(Stall(ObjectTypeEnum.TiaoLiao_ZiRan), cutlet);
            float doneness = Progress(cutlet);
            // Bagging hides the cutlet and puts a JiPai_DaiZi bag in the table's first box, with
            // the same doneness and the ZiRan seasoning carried over.
            Drag(cutlet, Stall(ObjectTypeEnum.DaiZiHe));
            var table = Stall(ObjectTypeEnum.ChenLieZhuo);
            var boxes = Attribute<IAttribute_GameObjects>(table, "Attribute_ContainerBoxs").Value;
            var bag = boxes[0].transform.GetChild(0).gameObject;
            Assert.True(bag.activeInHierarchy);
            Assert.False(cutlet.activeSelf);
            Assert.Equal(ObjectTypeEnum.JiPai_DaiZi, TypeOf(bag));
            Assert.Equal(doneness, Progress(bag));
            Assert.Equal(new[] { ObjectTypeEnum.TiaoLiao_ZiRan }, Attribute<IAttribute_ObjectTypeHashSet>(bag, "Attribute_ObjectTypeHashSet_ShuaJiang").ObjectTypes);

            var strips = Sauced(ObjectTypeEnum.DaoZi, 10);
            // Here DaiZiHe is dragged onto the strips rather than the other way round. The bag
            // lands in the next box, boxes[1].
            Drag(Stall(ObjectTypeEnum.DaiZiHe), strips);
            Assert.Equal(ObjectTypeEnum.JiLiu_DaiZi, TypeOf(boxes[1].transform.GetChild(0).gameObject));
            Assert.False(strips.activeSelf);

            // With boxes[2] also occupied, the next drop is refused and the strips stay active.
            Make("Bag", boxes[2]);
            var more = Sauced(ObjectTypeEnum.DaoZi, 10);
            Drag(more, Stall(ObjectTypeEnum.DaiZiHe));
            Assert.True(more.activeSelf);
        }

        [Fact]
        public void Job16_FoodThrownOnJiPaiGeIsGoneAndATapTogglesHisMenu()
        {
            StartDay();
            var thrown = new System.Collections.Generic.List<GameObject>();
            // Listens for ThrowFood before the throw so the event's argument can be checked.
            MelriRo.Common.Event.EventManager.Instance.Register_Event("ThrowFood", args => thrown.Add(((MelriRo.Common.Event.EventArgs_GameObject)args).value));
            var jiPaiGe = Stall(ObjectTypeEnum.JiPaiGe);
            var burnt = Fried(ObjectTypeEnum.DaoZi, 30);
            // Burnt strips dropped on JiPaiGe are hidden, the fryer empties, and ThrowFood fires
            // exactly once with that piece.
            Drag(burnt, jiPaiGe);
            Assert.False(burnt.activeSelf);
            Assert.Null(Held(Stall(ObjectTypeEnum.YouGuo)));
            Assert.Equal(new[] { burnt }, thrown);

            var menu = Find(jiPaiGe, "UiCanvas");
            // Each tap on JiPaiGe toggles its UiCanvas, on and then off.
            Tap(jiPaiGe);
            Assert.True(menu.activeSelf);
            Tap(jiPaiGe);
            Assert.False(menu.activeSelf);
        }
    }
}
