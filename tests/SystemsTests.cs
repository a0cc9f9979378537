/*
 * Exercises the engine-side systems: the attribute and logic registries, touch routing past UI
 * panels, object pools with recycling, audio sources and volumes, time scaling with freezes,
 * Tool_Mathf.Lerp and task rewards. Most tests build bare GameObjects under an inactive Prefabs
 * parent, then detach them so their components start with all children in place. They then step
 * frames and assert. The one-second timers and clips finish between 50 and 62 frames, so each
 * frame is about 1/60 s.
 */
using System;
using System.Collections.Generic;
using MelriRo.Common.Timeline;
using MelriRo.Common.Tools;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;
using static MelriRo.Play.Player;

namespace MelriRo.Tests
{
    public class SystemsTests : GameTest
    {
        [Fact]
        public void Registries_FindTheirChildrenByTypeInChildOrderAndByObjectName()
        {
            // Building under the inactive Prefabs parent delays the components until
            // SetParent(null) below, when every attribute and logic child is already attached.
            var go = Obj("CaiBan", ObjectTypeEnum.CaiBan, Make("Prefabs", null, false));
            var own = Find(go, "Attribute_ObjectType").GetComponent<Attribute_ObjectType>();
            Attr(go, "Attribute_Container_ObjectType", ObjectTypeEnum.JiRou);
            var progress = Attr(go, "Attribute_ContainerProgress", 0.5f);
            var detection = Logic<Logic_InputDetection>(go);
            go.transform.SetParent(null);

            var attributeCom = go.GetComponent<AttributeCom>();
            // Without a name, GetAttribute returns the first matching attribute in child order:
            // the object's own type, not the container type added after it. With a name it matches
            // the object name. It returns null when the name is missing and throws
            // InvalidCastException when the name exists but the type differs.
            Assert.Same(own, attributeCom.GetAttribute<IAttribute_ObjectType>());
            Assert.Equal(ObjectTypeEnum.JiRou, attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_Container_ObjectType").ObjectType);
            Assert.Same(progress, attributeCom.GetAttribute<IAttribute_Float>("Attribute_ContainerProgress"));
            Assert.Null(attributeCom.GetAttribute<IAttribute_Float>("Attribute_Missing"));
            Assert.Throws<InvalidCastException>(() => attributeCom.GetAttribute<IAttribute_Float>("Attribute_ObjectType"));
            Assert.Same(detection, go.GetComponent<LogicCom>().GetLogic<ILogic_InputDetection>());
            Assert.Null(go.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>());
        }

        [Fact]
        public void Job03_TouchReachesTheObjectUnderItAndItsFingerKeepsIt()
        {
            MakeInput();
            var seen = new List<string>();
            // One target sits at x = -200 and one at x = 200. The panel created below covers the
            // right one.
            foreach (var x in new[] { -200, 200 })
            {
                var go = Obj(x < 0 ? "Left" : "Right", ObjectTypeEnum.None, Make("Prefabs", null, false));
                go.transform.position = new Vector3(x, 0);
                var detection = Logic<Logic_InputDetection>(go);
                detection.onMouseButtonDown += touch => seen.Add($"{go.name} down {touch.ID}");
                detection.onMouseButtonMove += touch => seen.Add($"{go.name} move {touch.ID}");
                detection.onMouseButtonUp += touch => seen.Add($"{go.name} up {touch.ID}");
                go.transform.SetParent(null);
            }
            // The 100x100 panel over Right must swallow finger 2's touch. Once the panel is
            // hidden, finger 3 reaches Right.
            var panel = Panel("Panel", null, Screen(200, 0), new Vector2(100, 100));
            Frames();

            Touch(0, TouchPhase.Began, Screen(-200, 0));
            Touch(0, TouchPhase.Moved, Screen(500, 300));
            Touch(1, TouchPhase.Began, Screen(-200, 0));
            Touch(0, TouchPhase.Ended, Screen(500, 300));
            Touch(1, TouchPhase.Ended, Screen(-200, 0));
            Touch(2, TouchPhase.Began, Screen(200, 0));
            panel.gameObject.SetActive(false);
            Touch(3, TouchPhase.Began, Screen(200, 0));

            // Finger 0 keeps Left after moving to (500, 300), so Left gets its move event, but
            // ending off the object produces no up event. Finger 1 starts and ends on Left while
            // finger 0 still holds it, so Left gets both down and up.
            Assert.Equal(new[] { "Left down 0", "Left move 0", "Left down 1", "Left up 1", "Right down 3" }, seen);
        }

        [Fact]
        public void Job32_PoolsHandOutFreeObjectsAndRecyclingReturnsThem()
        {
            var prefabs = Make("Prefabs", null, false);
            var prefab = Make("Coin", prefabs);
            prefab.AddComponent<ObjectRecycleCom>();
            var timed = Make("Effect", prefabs);
            // A one-second wait on System time: the effect must still be active after 50 frames
            // and inactive by 62.
            Add<ObjectRecycle_TimeCom>(timed, "waitTime", 1f, "timeInfluenceFlags", TimeScaleCom.TimeInfluenceFlags.System);
            var pool = Add<ObjectPoolManager>(Make("CoinPool"), "prefab", prefab);
            var timedPool = Add<ObjectPoolManager>(Make("EffectPool"), "prefab", timed);

            // A new object starts inactive under the pool. Recycling it reparents it to the pool
            // and deactivates it, and the pool then hands out the same object again.
            var coin = pool.GetFreeObject;
            Assert.False(coin.activeSelf);
            Assert.Same(pool.transform, coin.transform.parent);
            coin.SetActive(true);
            coin.transform.SetParent(null);
            coin.GetComponent<IObjectRecycleCom>().Recycle();
            Assert.Same(pool.transform, coin.transform.parent);
            Assert.False(coin.activeSelf);
            Assert.Same(coin, pool.GetFreeObject);

            var effect = timedPool.GetFreeObject;
            effect.SetActive(true);
            Frames(50);
            Assert.True(effect.activeSelf);
            Frames(12);
            Assert.False(effect.activeSelf);

            // An instance that never came from a pool is destroyed by Recycle within a frame
            // instead of being kept.
            var loose = UnityEngine.Object.Instantiate(prefab);
            loose.GetComponent<IObjectRecycleCom>().Recycle();
            Frames();
            Assert.True(loose == null);

            StartDay();
            var sprinkles = Find(Stall(ObjectTypeEnum.TiaoLiao_LaJiao), "Effect_Object_TiaoLiaoMonoPool").GetComponent<ObjectPoolManager>();
            var sprinkle = sprinkles.GetFreeObject;
            sprinkle.SetActive(true);
            // After Reach with "Finish", the sprinkle must stay active for 10 frames and be back
            // in the pool by 20.
            Reach(sprinkle, "Finish");
            Frames(10);
            Assert.True(sprinkle.activeSelf);
            Frames(10);
            Assert.False(sprinkle.activeSelf);
            Assert.Same(sprinkle, sprinkles.GetFreeObject);
        }

        [Fact]
        public void Job31_SoundsPlayOnFreeSourcesAtTheMasterVolume()
        {
            var system = Make("AudioSystem").AddComponent<AudioSystem>();
            // 44100 samples at 44100 Hz make a one-second clip, so a source playing it is free
            // again after 61 frames.
            var clip = AudioClip.Create("hit", 44100, 1, 44100, false);
            system.AudioVolume = 0.5f;

            // Played volume is the per-call volume times AudioVolume: 0.5 × 0.5 = 0.25, then 0.5 ×
            // 1 = 0.5 once the master changes. Sources already playing therefore follow the
            // master.
            var first = AudioSystem.PlayAudio(clip, 0.5f);
            var second = AudioSystem.PlayAudio(clip);
            Assert.NotSame(first, second);
            Assert.Equal(0.25f, first.volume, 3);
            system.AudioVolume = 1;
            Assert.Equal(0.5f, first.volume, 3);
            Assert.Equal(1f, second.volume, 3);
            Frames(61);
            Assert.False(first.isPlaying);
            Assert.Same(first, AudioSystem.PlayAudio(clip));

            bool finished = false;
            AudioSystem.PlayAudio(clip, () => finished = true);
            Frames(62);
            Assert.True(finished);

            var bgm = AudioClip.Create("bgm", 441000, 1, 44100, false);
            system.BGMVolume = 0.8f;
            // The one-second fade-in must sit strictly between silence and the 0.8 target after 10
            // frames and reach 0.8 after 60.
            AudioSystem.PlayBGMFadeIn(bgm, 1);
            var bgmSource = system.GetComponent<AudioSource>();
            Frames(10);
            Assert.InRange(bgmSource.volume, 0.01f, 0.79f);
            Frames(50);
            Assert.Equal(0.8f, bgmSource.volume, 3);
            // Dropping either volume to zero and raising it again must restore the scale: 0.4 for
            // the BGM, and 0.6 × the default volume of 1 for the second sound.
            system.BGMVolume = 0;
            system.BGMVolume = 0.4f;
            Assert.Equal(0.4f, bgmSource.volume, 3);
            system.AudioVolume = 0;
            system.AudioVolume = 0.6f;
            Assert.Equal(0.6f, second.volume, 3);
            AudioSystem.BGMFadeOut(1);
            Frames(60);
            Assert.Equal(0f, bgmSource.volume, 3);
            // A second fade-out, then PlayBGM, must bring the BGM back up to BGMVolume 0.4 within
            // 60 frames.
            AudioSystem.BGMFadeOut(1);
            Frames(10);
            AudioSystem.PlayBGM(clip);
            Frames(60);
            Assert.Equal(0.4f, bgmSource.volume, 3);

            // The source from this call is free again within 40 frames, so the ten-second bgm clip
            // lands on it and is still playing 90 frames later.
            var part = AudioSystem.PlayAudio(clip, 0.5f, 1f);
            Frames(40);
            Assert.Same(part, AudioSystem.PlayAudio(bgm));
            Frames(90);
            Assert.True(part.isPlaying);
        }

        [Fact]
        public void Job33_TimeScalesMultiplyAndAFreezeEasesBack()
        {
            var body = Make("Body", null, false);
            var timeScaleCom = body.AddComponent<TimeScaleCom>();
            var director = body.AddComponent<PlayableDirector>();
            var skeleton = body.AddComponent<SkeletonAnimation>();
            var timeline = Add<TimelineControlCom>(body, "bodyRendererCom", skeleton, "timelineAssetInfos",
                new[] { new TimelineAssetInfo { name = "Idle", timelineAsset = new TimelineAsset { duration = 10 } } });
            body.SetActive(true);
            timeline.Play("Idle");
            try
            {
                // The combined scale is global × local: 0.5 × 0.5 = 0.25. Removing the Global flag
                // leaves 0.5, which the skeleton picks up next frame. The director then advances
                // about 0.5 s over 60 frames.
                TimeScaleSystem.GlobalTimeScale = 0.5f;
                timeScaleCom.LocalTimeScale = 0.5f;
                Assert.Equal(0.25f, timeScaleCom.TimeScale);
                timeScaleCom.RemoveTimeInfluenceFlags(TimeScaleCom.TimeInfluenceFlags.Global);
                Assert.Equal(0.5f, timeScaleCom.TimeScale);
                Frames();
                Assert.Equal(0.5f, skeleton.timeScale);
                Frames(59);
                Assert.Equal(0.5, director.time, 1);

                // Caton(1) drops the scale to almost zero on the next frame and eases it back to
                // exactly 1 within 71 frames.
                timeScaleCom.Caton(1);
                Frames();
                Assert.True(timeScaleCom.TimeScale < 0.01f);
                Frames(70);
                Assert.Equal(1f, timeScaleCom.TimeScale);
                Assert.Equal(1f, skeleton.timeScale, 3);

                timeScaleCom.AddTimeInfluenceFlags(TimeScaleCom.TimeInfluenceFlags.Global);
                timeScaleCom.Caton(1);
                Frames(10);
                // A second Caton started during the first one must still leave the scale at 0.5
                // after 30 frames, with the Global flag on again and GlobalTimeScale at 0.5.
                timeScaleCom.Caton(0.2f, 0.5f);
                Frames(30);
                Assert.Equal(0.5f, timeScaleCom.TimeScale);
            }
            finally
            {
                // GlobalTimeScale is static, so it is reset in finally to keep a failure from
                // slowing other tests.
                TimeScaleSystem.GlobalTimeScale = 1;
            }
        }

        [Fact]
        public void ToolMathf_LerpsAcrossEvenSegments()
        {
            // The values form equal segments. For 0, 10, 0, t = 0.25 lands halfway up the first
            // segment, giving 5, and t = 1 gives the last value, 0. t = 2 with 0, 10 gives 10. A
            // single value is returned for any t, and no values throws ArgumentException.
            Assert.Equal(5f, Tool_Mathf.Lerp(0.25f, 0, 10, 0));
            Assert.Equal(0f, Tool_Mathf.Lerp(1, 0, 10, 0));
            Assert.Equal(10f, Tool_Mathf.Lerp(2, 0, 10));
            Assert.Equal(3f, Tool_Mathf.Lerp(0.7f, 3));
            Assert.Throws<ArgumentException>(() => Tool_Mathf.Lerp(0.5f));
        }

        /// <summary>
        /// Each case sets doneness progress and ShuaJiang seasonings and expects a reward. LaJiao
        /// alone at 0.6 gives 5, adding ZiRan gives 13, and adding JiangHe_FanQieJiang instead
        /// changes nothing. The same pair at progress 1 gives only 8.
        /// </summary>
        [Theory]
        [InlineData(0.1f, new ObjectTypeEnum[0], 1)]
        [InlineData(0.6f, new[] { ObjectTypeEnum.TiaoLiao_LaJiao }, 5)]
        [InlineData(0.6f, new[] { ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.TiaoLiao_ZiRan }, 13)]
        [InlineData(0.6f, new[] { ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.JiangHe_FanQieJiang }, 5)]
        [InlineData(1f, new[] { ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.TiaoLiao_ZiRan }, 8)]
        public void TaskInfo_RewardsDonenessAndSeasonings(float _progress, ObjectTypeEnum[] _seasonings, int _reward)
        {
            var bag = Obj("JiPai_DaiZi", ObjectTypeEnum.JiPai_DaiZi, Make("Prefabs", null, false));
            Attr(bag, "Attribute_InteractionProgress", _progress);
            ((Attribute_ObjectTypeHashSet)Attr(bag, "Attribute_ObjectTypeHashSet_ShuaJiang", typeof(HashSet<ObjectTypeEnum>))).ObjectTypes.UnionWith(_seasonings);
            bag.transform.SetParent(null);
            var task = ScriptableObject.CreateInstance<SO_TaskInfo>();

            // Submitting sets isFinish and reward at once, with no frame stepped.
            task.SubmitTaskObject(bag);

            Assert.True(task.isFinish);
            Assert.Equal(_reward, task.reward);
        }
    }
}
