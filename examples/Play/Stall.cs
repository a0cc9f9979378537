/*
 * Builds the stall's objects in code: each builder makes a root object, adds attribute values and
 * logic components whose fields are set by name in pairs, attaches object pools, and most builders
 * finish by passing the root through Wire. Item prefabs are cached in items, so every pool of one
 * item made by this Stall shares one prefab. Each EffectPool or AnimatedPool call makes a fresh
 * effect prefab under holder. Several builders turn a level into a speed, expense or slot count.
 * Markers and Marker build the shop markers that sell the next level of an object.
 */
using System;
using System.Collections.Generic;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Object.CaiBan;
using MelriRo.Object.ChenLieZhuo;
using MelriRo.Object.DaiZiHe;
using MelriRo.Object.DaoZi;
using MelriRo.Object.GuoFenHe;
using MelriRo.Object.JiangHe;
using MelriRo.Object.JiangShua;
using MelriRo.Object.JiPaiGe;
using MelriRo.Object.JiRou;
using MelriRo.Object.QianZhuo;
using MelriRo.Object.RouChui;
using MelriRo.Object.RouHe.JiLiu;
using MelriRo.Object.ShuaJiangPan;
using MelriRo.Object.TiaoLiao;
using MelriRo.Object.YouGuo;
using MelriRo.Object.ZhuoMian;
using MelriRo.Common.AnimationModule;
using MelriRo.Common.Renderers;
using MelriRo.Common.SpriteProgress;
using MelriRo.Common.Timeline;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Rendering;
using UnityEngine.Timeline;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;

namespace MelriRo.Play
{
    /// <summary>
    /// The stall's prefabs, per object and level, and the items they hand on, built in code as the
    /// prefab files would hold them. Each is built inactive under a holder and copied by the game.
    /// </summary>
    public class Stall
    {
        /// <summary>Where each object stands on the stall.</summary>
        public static readonly Dictionary<string, Vector3> places = new Dictionary<string, Vector3>
        {
            ["CaiBan"] = new Vector3(-600, -300), ["DaoZi"] = new Vector3(-750, -120), ["RouChui"] = new Vector3(-450, -120),
            ["GuoFenHe"] = new Vector3(-300, -300), ["RouHe_JiPai"] = new Vector3(-300, -460), ["RouHe_JiLiu"] = new Vector3(-150, -460),
            ["YouGuo1"] = new Vector3(0, -300), ["YouGuo2"] = new Vector3(150, -300), ["ShuaJiangPan"] = new Vector3(350, -300),
            ["TiaoLiao_LaJiao"] = new Vector3(300, -120), ["TiaoLiao_ZiRan"] = new Vector3(420, -120),
            ["JiangHe_FanQieJiang"] = new Vector3(540, -120), ["JiangHe_TianMianJiang"] = new Vector3(660, -120),
            ["DaiZiHe"] = new Vector3(600, -300), ["ChenLieZhuo"] = new Vector3(800, -300), ["QianZhuo"] = new Vector3(200, -30),
            ["JiPaiGe"] = new Vector3(-850, -350),
        };

        /// <summary>
        /// Parent of every root, item and effect prefab this instance builds, except ZhuoMian,
        /// which takes its own parent.
        /// </summary>
        private readonly GameObject holder;
        /// <summary>
        /// Cache keyed by item name; filled by Item, which stores the new prefab before configuring
        /// it.
        /// </summary>
        private readonly Dictionary<string, GameObject> items = new Dictionary<string, GameObject>();

        public Stall(GameObject _holder) { holder = _holder; }

        /// <summary>A pool child of _obj whose prefab is the named item.</summary>
        private ObjectPoolManager ItemPool(GameObject _obj, string _item)
        {
            // Reuses an existing "Pools" child, so all pools of one object share it. For example,
            // CaiBan's five item pools sit under a single "Pools" child.
            var pools = _obj.transform.Find("Pools")?.gameObject ?? Make("Pools", _obj);
            // Item returns the cached prefab, so the same item pooled by two objects uses one
            // prefab.
            return Pool(_item + "Pool", pools, Item(_item));
        }

        /// <summary>A pool of short effects that recycle themselves after _seconds.</summary>
        private ObjectPoolManager EffectPool(GameObject _obj, string _name, float _seconds = 0.5f)
        {
            // Not cached: two calls with the same name build two separate effect prefabs.
            var effect = Make(_name, holder);
            Add<ObjectRecycle_TimeCom>(effect, "waitTime", _seconds);
            var pools = _obj.transform.Find("Pools")?.gameObject ?? Make("Pools", _obj);
            return Pool(_name + "Pool", pools, effect);
        }

        /// <summary>An effect played by its Animator that recycles itself at its "Finish" event, or _lingerSeconds after it.</summary>
        private ObjectPoolManager AnimatedPool<T>(GameObject _obj, string _name, float _lingerSeconds = 0) where T : MonoBehaviour
        {
            var effect = Make(_name, holder);
            // A positive linger picks the timed trigger recycler; 0 or less picks the plain
            // ObjectRecycleCom. For example, Seasoning passes 0.3 for its effect and nothing for
            // its refill, so the refill gets ObjectRecycleCom.
            if (_lingerSeconds > 0) Add<ObjectRecycle_TriggerTimeCom>(effect, "waitTime", _lingerSeconds);
            else effect.AddComponent<ObjectRecycleCom>();
            effect.AddComponent<Animator>();
            effect.AddComponent<AnimationEventCom>();
            Add<T>(effect);
            Wire(effect);
            var pools = _obj.transform.Find("Pools")?.gameObject ?? Make("Pools", _obj);
            return Pool(_name + "Pool", pools, effect);
        }

        /// <summary>
        /// Input detection plus outline, the pair most tappable objects get. JiRou gets only the
        /// outline, and QianZhuo and the bag get only the input detection.
        /// </summary>
        private static void Input(GameObject _obj)
        {
            Logic<Logic_InputDetection>(_obj);
            Logic<Logic_RendererOutline>(_obj);
        }

        /// <summary>A piece's progress, and the bar above it that shows it while it is between 0 and 1.</summary>
        private static Component Progress(GameObject _item)
        {
            // Starts at 0 and is returned so callers can pass the same attribute into other logic,
            // such as the texture swap and the tints.
            var progress = Attr(_item, "Attribute_InteractionProgress", 0f);
            var bar = Make("ProgressBar", _item, false);
            // Local offset of 60 upward puts the bar above the piece.
            bar.transform.localPosition = new Vector3(0, 60);
            var fill = Make("Fill", bar);
            fill.AddComponent<SpriteRenderer>();
            // The bar component is given the fill's transform, and that component is handed to the
            // sprite-progress logic together with the progress attribute.
            Logic<Logic_SpriteProgress>(_item, "attribute_ProgressMono", progress, "progressBar_SpriteCom", Add<ProgressBar_SrpiteCom>(bar, "fillTransform", fill.transform));
            return progress;
        }

        /// <summary>A tint that follows _progress on _renderer, in an object of its own that the piece switches.</summary>
        private static void Tint(GameObject _item, string _name, Component _progress, Renderer_OutlineCom _renderer, Color _from, Color _to)
        {
            // Needs a child named "Logic" on _item; if Find returns null, reading .gameObject
            // throws a NullReferenceException.
            Add<Logic_RendererOutline_ChangeColor>(Make(_name, _item.transform.Find("Logic").gameObject, false), "renderer_OutlineCom", _renderer,
                "attribute_ProgressMono", _progress, "spriteGradient", Shades(_from, _to));
        }

        /// <summary>Each item prefab once, built on first use.</summary>
        public GameObject Item(string _name)
        {
            // A repeated name returns the cached prefab without rebuilding it.
            if (items.TryGetValue(_name, out var item)) return item;
            // The name must be an ObjectTypeEnum member; otherwise Enum.Parse throws an
            // ArgumentException before anything is built or cached.
            var type = (ObjectTypeEnum)Enum.Parse(typeof(ObjectTypeEnum), _name);
            item = Obj(_name, type, holder, 80);
            items[_name] = item;
            Attr(item, "Attribute_ContainerParent", typeof(GameObject));
            Attr(item, "Attribute_ContainerParent_ObjectType", ObjectTypeEnum.None);
            item.AddComponent<ObjectRecycleCom>();
            // Types without a case here keep only the shared container attributes and
            // ObjectRecycleCom above.
            switch (type)
            {
                case ObjectTypeEnum.JiRou:
                    Add<Logic_ObjectActive_Object_JiRou>(item);
                    Logic<Logic_RendererOutline>(item);
                    Logic<Logic_Interaction_Object_JiRou>(item);
                    Logic<Logic_JiRou_Show>(item);
                    break;
                case ObjectTypeEnum.JiRouToJiPai:
                case ObjectTypeEnum.JiRouToJiLiu:
                    var cut = Progress(item);
                    Add<Logic_ObjectActive_Object_JiRouToJiLiuOrJiPai>(item);
                    Logic<Logic_RendererOutline>(item);
                    // The cut progress drives the texture swap as well as the progress bar.
                    Logic<Logic_RendererChangeTexs>(item, "attribute_ProgressMono", cut);
                    Logic<Logic_Interaction_Object_JiRouToJiLiu>(item);
                    break;
                case ObjectTypeEnum.JiPai:
                case ObjectTypeEnum.JiLiu:
                    Add<Logic_ObjectActive_Object_JiPaiOrJiLiu>(item);
                    Input(item);
                    Logic<Logic_SortLayerHigh_SortGroup>(item);
                    Logic<Logic_Interaction_Object_JiLiuOrJiPai>(item);
                    break;
                case ObjectTypeEnum.JiPaiToGuoFen:
                case ObjectTypeEnum.JiLiuToGuoFen:
                    Progress(item);
                    Add<Logic_ObjectActive_Object_JiLiuOrJiPaiToGuoFen>(item);
                    Input(item);
                    Logic<Logic_SortLayerHigh_SortGroup>(item);
                    Logic<Logic_Interaction_Object_JiLiuOrJiPaiToGuoFen>(item);
                    break;
                case ObjectTypeEnum.JiPai_He:
                case ObjectTypeEnum.JiLiu_He:
                    Add<ObjectActive_Object_JiLiuMono>(item);
                    Input(item);
                    Logic<Logic_SortLayerHigh_SortGroup>(item);
                    Logic<Logic_Interaction_Object_JiLiuOrJiPai_He>(item);
                    // The ghost renderer's SortingGroup is handed to the sort-order logic.
                    Logic<Logic_Containers_SortOrder_Object_JiRou>(item, "ghostSortGroupCom", Make("GhostRenderer", item, false).AddComponent<SortingGroup>());
                    break;
                case ObjectTypeEnum.JiPai_Zha:
                case ObjectTypeEnum.JiLiu_Zha:
                    var fried = Progress(item);
                    Input(item);
                    var outSide = Make("Body_OutSide", item, false);
                    // A second sprite renderer for the outer layer, outlined by its own outline
                    // logic. That logic is returned so the interaction and active scripts can
                    // reach it.
                    var outSideRenderer = Add<Renderer_OutlineCom>(outSide, "rendererCom", outSide.AddComponent<SpriteRenderer>());
                    var outSideOutline = Logic<Logic_RendererOutline>(item, "render_OutlineCom", outSideRenderer);
                    // Assumes item has a "Body" child carrying a Renderer_OutlineCom.
                    var bodyRenderer = Find(item, "Body").GetComponent<Renderer_OutlineCom>();
                    // Two ranges run through one progress: raw to golden, then golden to burnt.
                    // Each range is applied to both the body and the outer layer, which makes four
                    // tints.
                    Color raw = new Color(1, 0.9f, 0.7f), golden = new Color(1, 0.7f, 0.3f), burnt = new Color(0.4f, 0.25f, 0.1f);
                    Tint(item, "Logic_SpriteRenderer_ChangeColor_Zha", fried, bodyRenderer, raw, golden);
                    Tint(item, "Logic_SpriteRenderer_ChangeColor_ZhaOutSide", fried, outSideRenderer, raw, golden);
                    // The "_Perfect" tints go from golden to burnt.
                    Tint(item, "Logic_SpriteRenderer_ChangeColor_Zha_Perfect", fried, bodyRenderer, golden, burnt);
                    Tint(item, "Logic_SpriteRenderer_ChangeColor_Zha_PerfectOutSide", fried, outSideRenderer, golden, burnt);
                    Logic<Logic_SortLayerHigh_SortGroup>(item);
                    Logic<Logic_Interaction_Object_JiLiuOrJiPai_Zha>(item, "logic_RendererOutlineOutSideMono", outSideOutline);
                    Add<Logic_ObjectActive_Object_JiPaiOrJiLiu_Zha>(item, "objectType", type, "logic_RendererOutlineOutSideMono", outSideOutline);
                    break;
                case ObjectTypeEnum.JiPai_ShuaJiang:
                case ObjectTypeEnum.JiLiu_ShuaJiang:
                    Progress(item);
                    // The attribute is given the set type rather than a value, the same pattern as
                    // typeof(GameObject) elsewhere.
                    Attr(item, "Attribute_ObjectTypeHashSet_ShuaJiang", typeof(HashSet<ObjectTypeEnum>));
                    Input(item);
                    var take = Make("Take", item, false);
                    var takeOutline = Logic<Logic_RendererOutline>(item, "render_OutlineCom", Add<Renderer_OutlineCom>(take, "rendererCom", take.AddComponent<SpriteRenderer>()));
                    Logic<Logic_SortLayerHigh_SortGroup>(item);
                    Logic<Logic_Container_Object_JiLiuOrJiPai_ShuaJiang>(item);
                    // The two types share every component except the interaction logic chosen
                    // here.
                    if (type == ObjectTypeEnum.JiPai_ShuaJiang) Logic<Logic_Interaction_Object_JiPai_ShuaJiang>(item);
                    else Logic<Logic_Interaction_Object_JiLiu_ShuaJiang>(item);
                    Add<Logic_ObjectActive_Object_JiPaiOrJiLiu_ShuaJiang>(item, "objectType", type, "logic_RendererOutline_TakeMono", takeOutline);
                    break;
                case ObjectTypeEnum.JiPai_DaiZi:
                case ObjectTypeEnum.JiLiu_DaiZi:
                    // The progress is kept here without Progress, so this item has no progress
                    // bar.
                    Attr(item, "Attribute_InteractionProgress", 0f);
                    Attr(item, "Attribute_ObjectTypeHashSet_ShuaJiang", typeof(HashSet<ObjectTypeEnum>));
                    // Four tag slots and four take slots, placed at x = -60, 0, 60 and 120 by
                    // Boxes.
                    Attr(item, "Attribute_ContainerBoxs_Tag", Boxes(item, "Tag", 4));
                    Attr(item, "Attribute_ContainerBoxs_Tag_Take", Boxes(item, "Tag_Take", 4));
                    Input(item);
                    var takeRenderer = Make("TakeRenderer", item, false);
                    var bagTakeOutline = Logic<Logic_RendererOutline>(item, "render_OutlineCom", Add<Renderer_OutlineCom>(takeRenderer, "rendererCom", takeRenderer.AddComponent<SpriteRenderer>()));
                    // Holds alternating field names and pools: "tag_LaJiaoPool", its pool, and so
                    // on, which makes eight entries for four tags. It is passed as name–value
                    // pairs to the container logic.
                    var tags = new List<object>();
                    foreach (var tag in new[] { "LaJiao", "ZiRan", "TianMianJiang", "FanQieJiang" })
                    {
                        // Each tag prefab is built under holder and recycles itself through
                        // ObjectRecycleCom.
                        var tagPrefab = Make("Tag_" + tag, holder);
                        tagPrefab.AddComponent<ObjectRecycleCom>();
                        tags.Add($"tag_{tag}Pool");
                        // These pools are made directly on item, not under a "Pools" child.
                        tags.Add(Pool("Tag_" + tag + "Pool", item, tagPrefab));
                    }
                    // On the root before the reset script, whose OnEnable refreshes it.
                    Add<Logic_Container_Object_JiLiuOrJiPai_DaiZi>(item, tags.ToArray());
                    // The interaction and active scripts come after the container logic.
                    Logic<Logic_Interaction_Object_JiLiuOrJiPai_DaiZi>(item);
                    Add<Logic_ObjectActive_Object_JiPaiOrJiLiu_DaiZi>(item, "objectType", type, "logic_RendererOutline_TakeMono", bagTakeOutline);
                    break;
            }
            return Wire(item);
        }

        /// <summary>Named empty slots under _obj.</summary>
        private static GameObject[] Boxes(GameObject _obj, string _name, int _count)
        {
            // All slots share a parent named with an "s" suffix, such as "Tags" for "Tag".
            var parent = Make(_name + "s", _obj);
            var boxes = new GameObject[_count];
            for (int i = 0; i < _count; i++)
            {
                boxes[i] = Make(_name + i, parent);
                // Slots are spaced 60 apart, starting at -60. For a count of 3 this gives -60, 0
                // and 60; for 5 it gives -60 up to 180.
                boxes[i].transform.localPosition = new Vector3(i * 60 - 60, 0);
            }
            return boxes;
        }

        public GameObject CaiBan(int _level)
        {
            var go = Obj("CaiBan", ObjectTypeEnum.CaiBan, holder, 160);
            Attr(go, "Attribute_Container", typeof(GameObject));
            Attr(go, "Attribute_ContainerType", typeof(Attribute_ContainerType));
            Attr(go, "Attribute_ContainerProgress", 0f);
            Input(go);
            // One pool for each of five items: the raw piece, the two cutting pieces and the two
            // cut results.
            Logic<Logic_Container_Object_CaiBan>(go, "jiRouPool", ItemPool(go, "JiRou"), "jiRouToJiPaiPool", ItemPool(go, "JiRouToJiPai"),
                "jiPaiPool", ItemPool(go, "JiPai"), "jiRouToJiLiuPool", ItemPool(go, "JiRouToJiLiu"), "jiLiuPool", ItemPool(go, "JiLiu"));
            Logic<Logic_Interaction_Object_CaiBan>(go, "level", _level);
            // The fire punishment is found through the "Attribute_Container" added above, so the
            // Attr call must come first. It starts disabled.
            Logic<Logic_BePunish_Fire_Object_CaiBan>(go, "attribute_ContainerBoxMono", Find(go, "Attribute_Container").GetComponent<MonoBehaviour>()).enabled = false;
            return Wire(go);
        }

        /// <summary>The knife: a tap cuts the board's chicken by its Attribute_InteractionSpeed.</summary>
        public GameObject DaoZi(int _level)
        {
            var go = Obj("DaoZi", ObjectTypeEnum.DaoZi, holder);
            // Level 0 gives 0.25, and each level adds 0.25; level 2 gives 0.75.
            Attr(go, "Attribute_InteractionSpeed", 0.25f + 0.25f * _level);
            Attr(go, "Attribute_CanUse", true);
            Attr(go, "Attribute_HitCount", 0);
            Input(go);
            // The interaction effect and the click effect are separate prefabs in one "Pools"
            // child.
            Logic<Logic_Interaction_Object_DaoZi>(go, "effect_InteractionPool", EffectPool(go, "Effect_DaoZi"));
            Logic<Logic_BePunish_Object_DaoZi>(go, "bePunish_ClickPool", EffectPool(go, "Effect_Click"));
            return Wire(go);
        }

        public GameObject RouChui(int _level)
        {
            var go = Obj("RouChui", ObjectTypeEnum.RouChui, holder);
            // Same formula as DaoZi: 0.25 + 0.25 × level.
            Attr(go, "Attribute_InteractionSpeed", 0.25f + 0.25f * _level);
            Input(go);
            Logic<Logic_Interaction_Object_RouChui>(go, "effect_InteractionPool", EffectPool(go, "Effect_RouChui"));
            return Wire(go);
        }

        /// <summary>The coating-powder box; level 2 coats by itself.</summary>
        public GameObject GuoFenHe(int _level)
        {
            var go = Obj("GuoFenHe", ObjectTypeEnum.GuoFenHe, holder, 160);
            Attr(go, "Attribute_PointPosition", Vector3.zero);
            Attr(go, "Attribute_Container", typeof(GameObject));
            Attr(go, "Attribute_Container_ObjectType", typeof(Attribute_Container_ObjectType));
            // 1 at level 0, 1.5 at level 1 and 2 at level 2.
            Attr(go, "Attribute_InteractionEfficiency", 1f + 0.5f * _level);
            Attr(go, "Attribute_Container_InteractionProgress", 0f);
            // A stock of 1 against an expense of 0.05 covers twenty expenses.
            Attr(go, "Attribute_StockCount", 1f);
            Attr(go, "Attribute_UseExpense", 0.05f);
            Input(go);
            Logic<Logic_Container_Object_GuoFenHe>(go, "jiPaiToGuoFenPool", ItemPool(go, "JiPaiToGuoFen"), "jiLiuToGuoFenPool", ItemPool(go, "JiLiuToGuoFen"));
            Logic<Logic_Interaction_Object_GuoFenHe>(go, "levelIndex", _level);
            Logic<Logic_StockCount_Object_GuoFenHe>(go);
            // The refill effect has no linger, so it recycles through ObjectRecycleCom.
            Logic<Logic_Content_Object_GuoFenHe>(go, "guoFenDaiPool", AnimatedPool<Object_GuoFenDai>(go, "GuoFenDai"));
            Logic<Logic_BePunish_Drop_Object_GuoFenHe>(go);
            return Wire(go);
        }

        /// <summary>A meat box of five slots for coated cutlets or strips.</summary>
        public GameObject RouHe(ObjectTypeEnum _type)
        {
            // The object's name is the enum name, so one builder serves both meat-box types.
            var go = Obj(_type.ToString(), _type, holder, 140);
            // Five slots at x = -60, 0, 60, 120 and 180.
            Attr(go, "Attribute_Containers", Boxes(go, "Container", 5));
            Attr(go, "Attribute_TakeContainerParent", typeof(GameObject));
            Attr(go, "Attribute_ContainerParent", typeof(GameObject));
            Input(go);
            // Both pools are attached whichever _type this box has.
            Logic<Logic_Container_RouHe_JiLiuOrJiPai>(go, "jiLiu_HePool", ItemPool(go, "JiLiu_He"), "JiPai_HePool", ItemPool(go, "JiPai_He"));
            Logic<Logic_Interaction_Object_RouHe_JiLiuOrJiPai>(go, "container_ObjectType", _type);
            // The Find runs after the Attr call of the same name; the new child becomes the value
            // of that attribute.
            Find(go, "Attribute_TakeContainerParent").GetComponent<Attribute_GameObject>().Value = Make("TakeContainerParent", go);
            return Wire(go);
        }

        /// <summary>A fryer; its speeds are the seconds to fry and then to burn.</summary>
        public GameObject YouGuo(int _level)
        {
            var go = Obj("YouGuo", ObjectTypeEnum.YouGuo, holder, 140);
            // Level 0 gives 8, level 1 gives 6 and level 2 gives 4. Speed2 stays at 8 for every
            // level.
            var speed = Attr(go, "Attribute_InteractionSpeed", 8f - 2f * _level);
            var speedAdd = Attr(go, "Attribute_InteractionSpeedAdd", 0f);
            var speed2 = Attr(go, "Attribute_InteractionSpeed2", 8f);
            var speed2Add = Attr(go, "Attribute_InteractionSpeed2Add", 0f);
            Attr(go, "Attribute_Container", typeof(GameObject));
            Attr(go, "Attribute_Container_ObjectType", ObjectTypeEnum.None);
            Input(go);
            Logic<Logic_Container_Object_YouGuo>(go, "jiLiu_ZhaPool", ItemPool(go, "JiLiu_Zha"), "jiPai_ZhaPool", ItemPool(go, "JiPai_Zha"));
            Logic<Logic_Interaction_Object_YouGuo>(go);
            // The fire punishment receives all four speed attributes and starts disabled.
            Logic<Logic_BePunish_Fire_Object_YouGuo>(go, "attribute_IntercationSpeedMono", speed, "attribute_IntercationSpeed2Mono", speed2,
                "attribute_IntercationSpeedAddMono", speedAdd, "attribute_IntercationSpeed2AddMono", speed2Add).enabled = false;
            return Wire(go);
        }

        /// <summary>The sauce plate; each level has one more slot.</summary>
        public GameObject ShuaJiangPan(int _level)
        {
            var go = Obj("ShuaJiangPan", ObjectTypeEnum.ShuaJiangPan, holder, 160);
            // Slot count is level + 1. Level 0 gives one slot at x = -60; level 2 gives three
            // slots at -60, 0 and 60.
            var slots = Boxes(go, "ContainerParent", _level + 1);
            Attr(go, "Attribute_ContainerParents", slots);
            Input(go);
            Logic<Logic_Container_Object_ShuaJiangPan>(go, "jiPai_ShuaJiangPool", ItemPool(go, "JiPai_ShuaJiang"), "jiLiu_ShuaJiangPool", ItemPool(go, "JiLiu_ShuaJiang"));
            // Gets the slot-array attribute by name after it was added above.
            Logic<Logic_Interaction_Object_ShuaJiangPan>(go, "attribute_ContainerParentMono", Find(go, "Attribute_ContainerParents").GetComponent<MonoBehaviour>());
            return Wire(go);
        }

        /// <summary>A seasoning shaker (chili or cumin) dragged over a sauced piece.</summary>
        public GameObject TiaoLiao(ObjectTypeEnum _type, int _level)
            => Seasoning<Logic_Container_Object_TiaoLiao, Logic_Interaction_Object_TiaoLiao, Effect_Object_TiaoLiaoMono, Logic_Content_Object_TiaoLiao, Object_LaJiaoDaiMono>(_type, _level, "laJiaoDaiPool");

        /// <summary>A sauce box whose brush is dragged over a sauced cutlet.</summary>
        public GameObject JiangHe(ObjectTypeEnum _type, int _level)
            => Seasoning<Logic_Container_Object_JiangHe, Logic_Interaction_Object_JiangHe, Effect_Object_JiangShuaMono, Logic_Content_Object_JiangHe, Object_AddJiangHeMono>(_type, _level, "jiangHePool");

        /// <summary>A box of stock dragged over a sauced piece, with its effect and the refill it plays.</summary>
        private GameObject Seasoning<TContainer, TInteraction, TEffect, TContent, TRefill>(ObjectTypeEnum _type, int _level, string _refillPool)
            where TContainer : Component where TInteraction : Component where TEffect : MonoBehaviour where TContent : Component where TRefill : MonoBehaviour
        {
            var go = Obj(_type.ToString(), _type, holder);
            Attr(go, "Attribute_StockCount", 1f);
            // Level 0 gives 0.2 and level 1 gives 0.1.
            Attr(go, "Attribute_UseExpense", 0.2f - 0.1f * _level);
            Input(go);
            Logic<Logic_SortLayerHigh_SortGroup>(go);
            Logic<TContainer>(go);
            // Each pool's prefab is named after its component type. The effect lingers 0.3
            // seconds; the refill, in the next call, takes the ObjectRecycleCom path.
            Logic<TInteraction>(go, "effect_TiaoLiaoPool", AnimatedPool<TEffect>(go, typeof(TEffect).Name, 0.3f));
            Logic<TContent>(go, _refillPool, AnimatedPool<TRefill>(go, typeof(TRefill).Name));
            return Wire(go);
        }

        /// <summary>The bag box: a tap takes out a bag to drag onto a sauced piece.</summary>
        public GameObject DaiZiHe()
        {
            var go = Obj("DaiZiHe", ObjectTypeEnum.DaiZiHe, holder);
            Input(go);
            // The bag is a separate root under holder, size 60, used only as this box's pool
            // prefab.
            var bag = Obj("DaiZi", ObjectTypeEnum.DaiZi, holder, 60);
            Attr(bag, "Attribute_ContainterParent", typeof(GameObject));
            bag.AddComponent<ObjectRecycleCom>();
            Logic<Logic_InputDetection>(bag);
            Logic<Logic_Interaction_Object_DaiZi>(bag);
            // The bag prefab's collider starts inactive.
            Find(bag, "Collider").SetActive(false);
            // The bag goes through Wire before it becomes the pool prefab. Its "Pools" child is
            // made directly because it is this object's only pool.
            Logic<Logic_Interaction_Object_DaiZiHe>(go, "Effect_TakeDaiZiPool", Pool("DaiZiPool", Make("Pools", go), Wire(bag)));
            return Wire(go);
        }

        /// <summary>The display table of three boxes where bagged food waits.</summary>
        public GameObject ChenLieZhuo()
        {
            var go = Obj("ChenLieZhuo", ObjectTypeEnum.ChenLieZhuo, holder, 200);
            // Three boxes at x = -60, 0 and 60. This object gets no Input call.
            Attr(go, "Attribute_ContainerBoxs", Boxes(go, "ContainerBox", 3));
            // The bagged items are pooled under field names that differ from the item names.
            Logic<Logic_Container_Object_ChenLieZhuo>(go, "jiLiu_BaoZhuangPool", ItemPool(go, "JiLiu_DaiZi"), "jiPai_BaoZhuangPool", ItemPool(go, "JiPai_DaiZi"));
            Logic<Logic_Interaction_Object_ChenLieZhuo>(go);
            Logic<Logic_BePunish_Drop_Object_ChenLieZhuo>(go);
            return Wire(go);
        }

        /// <summary>The money table where customers' coins land.</summary>
        public GameObject QianZhuo()
        {
            var go = Obj("QianZhuo", ObjectTypeEnum.QianZhuo, holder);
            // A wide, flat hit area of 1600 × 120 across the table.
            Find(go, "Collider").GetComponent<BoxCollider2D>().size = new Vector2(1600, 120);
            Attr(go, "Attribute_ContainerParent", typeof(GameObject));
            var coins = Make("Coins", go);
            // Coins are parented under the "Coins" child, which is set as the container-parent
            // attribute.
            Find(go, "Attribute_ContainerParent").GetComponent<Attribute_GameObject>().Value = coins;
            var coin = Make("Qian", holder);
            coin.AddComponent<Object_QianMono>();
            // The recycler is given an end position of (-800, 500) and starts disabled.
            Add<ObjectRecycle_QianMono>(coin, "endPosition", new Vector3(-800, 500)).enabled = false;
            Logic<Logic_InputDetection>(go);
            // 60 × 60 = 3600 is a squared distance, so it can be compared with squared offsets
            // without a square root.
            Logic<Logic_Interaction_Object_QianZhuo>(go, "qianPool", Pool("QianPool", Make("Pools", go), Wire(coin)), "nearSqrDistance", 60f * 60f);
            return Wire(go);
        }

        /// <summary>鸡排哥, who takes food thrown away and opens his menu when tapped.</summary>
        public GameObject JiPaiGe(int _level)
        {
            var go = Obj("JiPaiGe", ObjectTypeEnum.JiPaiGe, holder, 200);
            // Four named timelines on the root itself.
            Timeline(go, "Idle", "Talk", "KuQi", "FenNu");
            Input(go);
            Logic<Logic_Interaction_Object_JiPaiGe>(go);
            return Wire(go);
        }

        /// <summary>A root that plays the named timelines and Spine animations.</summary>
        public static void Timeline(GameObject _obj, params string[] _names)
        {
            var body = _obj;
            body.AddComponent<PlayableDirector>();
            body.AddComponent<TimeScaleCom>();
            // The skeleton is handed to the timeline control as the body renderer.
            var skeleton = body.AddComponent<SkeletonAnimation>();
            var infos = new TimelineAssetInfo[_names.Length];
            // One info per name, each with a new TimelineAsset of duration 1. With no names the
            // array is empty.
            for (int i = 0; i < _names.Length; i++) infos[i] = new TimelineAssetInfo { name = _names[i], timelineAsset = new TimelineAsset { name = _names[i], duration = 1 } };
            Add<TimelineControlCom>(body, "timelineAssetInfos", infos, "bodyRendererCom", skeleton);
        }

        /// <summary>The table top behind everything, so that a drop on nothing hits an object that takes nothing.</summary>
        public static GameObject ZhuoMian(GameObject _parent)
        {
            // Uses _parent, not holder. Its order argument of 0 is the lowest used in this class.
            var go = Obj("ZhuoMian", ObjectTypeEnum.None, _parent, 0);
            // Inactive while its logic is added, then reactivated so components start only once
            // the object is fully set up.
            go.SetActive(false);
            // z = 10 places it behind the other objects.
            go.transform.position = new Vector3(0, -300, 10);
            Find(go, "Collider").GetComponent<BoxCollider2D>().size = new Vector2(1920, 480);
            Logic<Logic_Interaction_Object_ZhuoMian>(go);
            go.SetActive(true);
            return go;
        }
    
        /// <summary>A shop marker: tapping it offers the next level of its object.</summary>
        public GameObject Marker<T>(string _name, params object[] _fields) where T : Component
        {
            // The root is named with an "_Update" suffix.
            var go = Obj(_name + "_Update", ObjectTypeEnum.None, holder, 160);
            // The "Attribute_YouGuoIndex" key and the value after it become an attribute; that
            // pair is removed before the rest reaches Logic<T>. For example,
            // {"Attribute_YouGuoIndex", 1, "x", 2} sets the index to 1 and passes {"x", 2}. The
            // key must not be the last element, or reading index + 1 throws.
            int index = Array.IndexOf(_fields, "Attribute_YouGuoIndex");
            if (index >= 0) Attr(go, "Attribute_YouGuoIndex", _fields[index + 1]);
            if (index >= 0)
            {
                var rest = new List<object>(_fields);
                rest.RemoveRange(index, 2);
                _fields = rest.ToArray();
            }
            Input(go);
            Logic<T>(go, _fields);
            return Wire(go);
        }

        /// <summary>The markers of one object for levels -1 (not bought) to its top: each buys the next level, the last is at its maximum.</summary>
        public GameObject[] Markers<T>(string _name, int _fromLevel, int _maxLevel, params object[] _fields) where T : Component
        {
            // Length is _maxLevel + 2 so that levels -1 to _maxLevel map to slots 0 up to
            // _maxLevel + 1. Slots below _fromLevel + 1 stay null.
            var markers = new GameObject[_maxLevel + 2];
            for (int level = _fromLevel; level <= _maxLevel; level++)
            {
                // With a top level of 2: level -1 sells level 0 for 100; level 1 sells level 2 for
                // 300; level 2 stays at 2, costs 400 and is max.
                var fields = new List<object>(_fields) { "updatedLevel", Math.Min(level + 1, _maxLevel), "updateMoney", 100 * (level + 2),
                    "isMax", level == _maxLevel, "updateContentText", $"{_name}：升级到{level + 1}级" };
                markers[level + 1] = Marker<T>(_name, fields.ToArray());
            }
            return markers;
        }
    }
}
