/*
 * Drives the upgrade shop and the Battle stall through the shared test helpers. Each shop test
 * boots the game, writes money and object levels into the save singleton, and refreshes the menu.
 * It then taps markers and presses dialog buttons, checking saved state, dialog text and which
 * buttons are active. The Battle tests start a day at chosen levels and inspect what the stall
 * built. The mouse test feeds mouse and touch input frame by frame and checks the outline colour
 * and the pieces spawned.
 */
using System;
using MelriRo.Logic.Save;
using MelriRo.Play;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;
using static MelriRo.Play.Player;

namespace MelriRo.Tests
{
    /// <summary>The shop's upgrades, what they build in Battle, and the mouse.</summary>
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Returns the first child of the named place under the Markers root. Buying destroys that
        /// child and builds the next one, so a reference taken before a purchase goes stale.
        /// </summary>
        private static GameObject Marker(string _place) => Find(Root("Markers"), _place).transform.GetChild(0).gameObject;

        private static GameObject Dialog => Scenes.buyDialog.gameObject;

        /// <summary>
        /// Passing true lets GetComponentInChildren find the TMP_Text even while the named button
        /// is inactive, so a hidden button's label can still be read.
        /// </summary>
        private static string Shown(string _name) => Find(Dialog, _name).GetComponentInChildren<TMP_Text>(true).text;

        /// <summary>
        /// Money and levels are written after Boot creates the save singleton and before
        /// MouseClick_UpdateButton, so the shop opens with the seeded values. The 30 frames let it
        /// settle before any tap. A null _levels leaves the saved levels as they are.
        /// </summary>
        private static void OpenShop(int _money, Action<SaveInfo_ObjectLevel> _levels = null)
        {
            Boot();
            SaveInfoSystem.Instance.SaveInfo_Money.moeny = _money;
            _levels?.Invoke(SaveInfoSystem.Instance.SaveInfo_ObjectLevel);
            Scenes.menuUI.MouseClick_UpdateButton();
            Frames(30);
        }

        [Fact]
        public void Job28_AMarkerOffersItsNextLevelAndBuyingSpendsSavesAndBuildsTheNextMarker()
        {
            // 450 pays the 200 for the first DaoZi level and leaves 250. That is short of the 300
            // for the next level, which is why the second tap shows UnBuyButton instead of
            // BuyButton.
            OpenShop(450);
            Tap(Marker("DaoZi"));
            Assert.True(Dialog.activeSelf);
            Assert.Equal("DaoZi：升级到1级", Shown("Content"));
            Assert.Equal("200", Shown("BuyButton"));
            Assert.True(Find(Dialog, "BuyButton").activeSelf);
            // Closing the dialog must leave both the money and the level unchanged.
            Scenes.buyDialog.MouseClick_ExitButton();
            Assert.Equal(450, SaveInfoSystem.Instance.SaveInfo_Money.moeny);
            Assert.Equal(0, SaveInfoSystem.Instance.SaveInfo_ObjectLevel.daoZiLevel);

            var old = Marker("DaoZi");
            Tap(old);
            Scenes.buyDialog.MouseClick_BuyButton();
            Frames();
            Assert.Equal(250, SaveInfoSystem.Instance.SaveInfo_Money.moeny);
            Assert.Equal("250", Find(Root("Canvas"), "Money").GetComponent<TMP_Text>().text);
            Assert.Equal(1, SaveInfoSystem.Instance.SaveInfo_ObjectLevel.daoZiLevel);
            // Unity's overloaded == reports a destroyed object as null, so this checks the old
            // marker was destroyed. The single child left under DaoZi is the marker for the next
            // level.
            Assert.True(old == null);
            Assert.Equal(1, Find(Root("Markers"), "DaoZi").transform.childCount);

            Tap(Marker("DaoZi"));
            Assert.Equal("300", Shown("UnBuyButton"));
            Assert.True(Find(Dialog, "UnBuyButton").activeSelf);
            Assert.False(Find(Dialog, "BuyButton").activeSelf);
            Scenes.buyDialog.MouseClick_ExitButton();

            // One CaiBan purchase is expected to reach its last level, so the dialog then shows
            // MaxButton rather than a price.
            Tap(Marker("CaiBan"));
            Scenes.buyDialog.MouseClick_BuyButton();
            Frames();
            Tap(Marker("CaiBan"));
            Assert.True(Find(Dialog, "MaxButton").activeSelf);
            Assert.False(Find(Dialog, "UnBuyButton").activeSelf);
            Scenes.buyDialog.MouseClick_ExitButton();

            Tap(Marker("YouGuo2"));
            Scenes.buyDialog.MouseClick_BuyButton();
            Frames();
            Assert.Equal(50, SaveInfoSystem.Instance.SaveInfo_Money.moeny);
            // The CaiBan and YouGuo2 purchases together take the money from 250 to 50, while
            // youGuo2Level is still expected to read 0.
            Assert.Equal(0, SaveInfoSystem.Instance.SaveInfo_ObjectLevel.youGuo2Level);

            // Leaving the shop must return to Menu and unload the Update scene within 30 frames.
            Scenes.updateUI.MouseClick_ExitButton();
            Frames(30);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("Update").isLoaded);
        }

        [Fact]
        public void BuyDialog_BuyingTheLastUpgradeUnlocksAllMastered()
        {
            // Every level is seeded so that only the JiPaiGe and ShuaJiangPan purchases below
            // remain. Mervel_4 must stay unfinished after the first purchase and be finished right
            // after the last one, with no frame in between.
            OpenShop(1000, levels =>
            {
                levels.caiBanLevel = 1; levels.daoZiLevel = 2; levels.rouChuiLevel = 2; levels.guoFenHeLevel = 2; levels.rouHe_JiPaiLevel = 0;
                levels.rouHe_JiLiuLevel = 0; levels.youGuo1Level = 1; levels.youGuo2Level = 1; levels.jiangHe_TianMianJiangLevel = 1;
                levels.jiangHe_FanQieJiangLevel = 1; levels.tiaoLiao_LaJiaoLevel = 1; levels.tiaoLiao_ZiRanLevel = 1; levels.shuaJiangPanLevel = 1;
            });
            Tap(Marker("JiPaiGe"));
            Scenes.buyDialog.MouseClick_BuyButton();
            Assert.False(SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo("Mervel_4").curFinish);
            Frames();
            Tap(Marker("ShuaJiangPan"));
            Scenes.buyDialog.MouseClick_BuyButton();
            Assert.True(SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo("Mervel_4").curFinish);
        }

        [Fact]
        public void Job29_TheStallStandsAtTheSavedLevels()
        {
            // With these saved levels, Battle must build two YouGuo objects, a RouHe_JiLiu, no
            // RouHe_JiPai and no JiangHe_TianMianJiang. It must also build a ShuaJiangPan with
            // three container parents and exactly one CaiBan.
            StartDay(levels =>
            {
                levels.youGuo2Level = 0;
                levels.rouHe_JiLiuLevel = 0;
                levels.shuaJiangPanLevel = 2;
            });
            var stall = MelriRo.Scene.Battle.SceneObject_Objects.Instance;
            Assert.Equal(2, stall.GetObjectsByAttribute_ObjectType(ObjectTypeEnum.YouGuo).Count);
            Assert.NotNull(Stall(ObjectTypeEnum.RouHe_JiLiu));
            Assert.Null(Stall(ObjectTypeEnum.RouHe_JiPai));
            Assert.Null(Stall(ObjectTypeEnum.JiangHe_TianMianJiang));
            Assert.Equal(3, Find(Stall(ObjectTypeEnum.ShuaJiangPan), "ContainerParents").transform.childCount);
            Assert.Single(stall.GetObjectsByAttribute_ObjectType(ObjectTypeEnum.CaiBan));
        }

        [Fact]
        public void Job04_TheMouseWorksWithNoTouchDownAndHoverLightsTheOutline()
        {
            StartDay();
            var knife = Stall(ObjectTypeEnum.DaoZi);
            var outline = knife.transform.Find("Body").GetComponent<SpriteRenderer>().material;
            // Parking the mouse at (0, -520) first gives a known, non-hovering start. The loop
            // then expects a white outline over the knife, black away from it, and white again, so
            // hover both turns on and turns off.
            Input.SetMouse(Screen(0, -520), false);
            Frames();
            foreach (var point in new[] { knife.transform.position, new Vector3(0, -520), knife.transform.position })
            {
                Input.SetMouse(Screen(point), false);
                Frames();
                Assert.Equal(point == knife.transform.position ? Color.white : Color.black, outline.GetColor("_OutlineColor"));
            }

            var board = Stall(ObjectTypeEnum.CaiBan);
            var pieces = Find(board, "ContainerParent").transform;
            // The first press comes with a stationary touch at (0, -520) and must spawn no piece.
            // The later mouse-only press spawns exactly one, so the board responds to the mouse
            // without any touch-down.
            Input.SetMouse(Screen(board.transform.position), true);
            Input.SetTouches(new UnityEngine.Touch { fingerId = 1, phase = TouchPhase.Stationary, position = Screen(0, -520) });
            Frames();
            Input.SetMouse(Screen(board.transform.position), false);
            Frames();
            Assert.Equal(0, pieces.childCount);
            Input.SetMouse(Screen(board.transform.position), true);
            Frames();
            Assert.Equal(1, pieces.childCount);
        }
    }
}
