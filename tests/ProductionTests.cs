using MelriRo.Logic.Attribute;
using MelriRo.Object.CaiBan;
using UnityEngine;
using Xunit;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;

namespace MelriRo.Tests
{
    /// <summary>The production line in a Battle day, driven by touches on the stall the game builds.</summary>
    public class ProductionTests : GameTest
    {
        private static Attribute_ContainerType.ContainerTypeEnum Board() => Find(Stall(ObjectTypeEnum.CaiBan), "Attribute_ContainerType").GetComponent<Attribute_ContainerType>().ContainerType;

        /// <summary>Taps the empty board and lets the chicken's Show finish.</summary>
        private static GameObject PlaceChicken()
        {
            var board = Stall(ObjectTypeEnum.CaiBan);
            Tap(board);
            var chicken = Find(board, "ContainerParent").transform.GetChild(0).gameObject;
            Reach(chicken, "Finish");
            return chicken;
        }

        /// <summary>Taps the tool until the board holds a finished piece.</summary>
        private static GameObject Cut(ObjectTypeEnum _tool, int _taps)
        {
            for (int i = 0; i < _taps; i++) Tap(Stall(_tool));
            return Held(Stall(ObjectTypeEnum.CaiBan));
        }

        /// <summary>A piece cut, dropped in the powder box and rubbed until coated.</summary>
        private static GameObject Coated(ObjectTypeEnum _tool)
        {
            PlaceChicken();
            var piece = Cut(_tool, 4);
            var box = Stall(ObjectTypeEnum.GuoFenHe);
            Drag(piece, box);
            var coating = Held(box);
            Drag(coating.transform.position, coating.transform.position + new Vector3(60, 0), 70);
            return Held(box);
        }

        [Fact]
        public void Job05_TappingTheEmptyBoardPlacesChickenOnceItsShowEnds()
        {
            StartDay();
            var board = Stall(ObjectTypeEnum.CaiBan);
            Tap(board);
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.WaitContainer, Board());
            Assert.Null(Held(board));
            Tap(board);
            Assert.Equal(1, Find(board, "ContainerParent").transform.childCount);

            var chicken = Find(board, "ContainerParent").transform.GetChild(0).gameObject;
            Assert.Equal("Show", chicken.GetComponentInChildren<Animator>().currentState);
            Reach(chicken, "Finish");
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiRou, Board());
            Assert.Same(chicken, Held(board));
            Assert.Same(board, Held(chicken, "Attribute_ContainerParent"));

            StartDay(levels => levels.caiBanLevel = 1);
            Reach(Find(Stall(ObjectTypeEnum.CaiBan), "ContainerParent").transform.GetChild(0).gameObject, "Finish");
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiRou, Board());
            var strips = Cut(ObjectTypeEnum.DaoZi, 4);
            Drag(strips, Stall(ObjectTypeEnum.GuoFenHe));
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.WaitContainer, Board());
        }

        [Fact]
        public void Job06_KnifeTapsCutTheChickenIntoStripsAndAnIdleKnifeRefuses()
        {
            StartDay();
            var knife = Stall(ObjectTypeEnum.DaoZi);
            Tap(knife);
            Assert.Equal("UnInteraction", knife.GetComponentInChildren<Animator>().currentState);
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.None, Board());

            PlaceChicken();
            Tap(knife);
            Assert.Equal("Interaction", knife.GetComponentInChildren<Animator>().currentState);
            var cutting = Held(Stall(ObjectTypeEnum.CaiBan));
            Assert.Equal(ObjectTypeEnum.JiRouToJiLiu, TypeOf(cutting));
            Assert.Equal(0.25f, Attribute<IAttribute_Float>(cutting, "Attribute_InteractionProgress").Value);
            Assert.Equal(0.25f, Attribute<IAttribute_Float>(Stall(ObjectTypeEnum.CaiBan), "Attribute_ContainerProgress").Value);
            var strips = Cut(ObjectTypeEnum.DaoZi, 3);
            Assert.Equal(ObjectTypeEnum.JiLiu, TypeOf(strips));
            Assert.Equal(Attribute_ContainerType.ContainerTypeEnum.JiLiu, Board());
            Assert.False(cutting.activeSelf);
        }

        [Fact]
        public void Job07_HammerTapsPoundTheChickenIntoACutletEvenAfterTheKnifeStarted()
        {
            StartDay(levels => levels.rouChuiLevel = 2);
            PlaceChicken();
            Tap(Stall(ObjectTypeEnum.DaoZi));
            Tap(Stall(ObjectTypeEnum.RouChui));
            var pounding = Held(Stall(ObjectTypeEnum.CaiBan));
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
            Drag(cutlet.transform.position, new Vector3(-100, -150));
            Assert.Same(cutlet, Held(Stall(ObjectTypeEnum.CaiBan)));
            Assert.Equal(Vector3.zero, Find(cutlet, "Body").transform.localPosition);

            var box = Stall(ObjectTypeEnum.GuoFenHe);
            Drag(cutlet, box);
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
            Assert.InRange(stock.Value, 0.9f, 0.96f);

            StartDay(levels => levels.guoFenHeLevel = 2);
            PlaceChicken();
            Drag(Cut(ObjectTypeEnum.DaoZi, 4), Stall(ObjectTypeEnum.GuoFenHe));
            Frames(60);
            Assert.True(Attribute<IAttribute_Float>(Held(Stall(ObjectTypeEnum.GuoFenHe)), "Attribute_InteractionProgress").Value >= 1);

            StartDay();
            Attribute<IAttribute_Float>(Stall(ObjectTypeEnum.GuoFenHe), "Attribute_StockCount").Value = 0;
            PlaceChicken();
            var strips = Cut(ObjectTypeEnum.DaoZi, 4);
            Drag(strips, Stall(ObjectTypeEnum.GuoFenHe));
            Assert.Same(strips, Held(Stall(ObjectTypeEnum.CaiBan)));
            Assert.Null(Held(Stall(ObjectTypeEnum.GuoFenHe)));
        }
    }
}
