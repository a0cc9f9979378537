/*
 * Builds every customer kind and the critter as prefab templates, then pools them under one Units
 * root for the spawner. The critter template is made once and shared: it fills the last pool, and
 * the GuangMou customer also gets its own critter pool from it. Each customer is a walker with an
 * order dialog, a task script, several logic components and one punishment component. The
 * HeiFengDaWang customer also gets a pool of wind effects.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Object.Role;
using MelriRo.Object.Role.GuangMou;
using MelriRo.Object.Role.GuangZhi;
using MelriRo.Object.Role.GuHuYuan;
using MelriRo.Object.Role.HeiFengDaWang;
using MelriRo.Object.Role.HeiXiongJing;
using MelriRo.Object.Role.LingXuZi;
using MelriRo.Object.Role.SheBang;
using MelriRo.Object.Role.YouHun;
using MelriRo.Scene.Battle;
using UnityEngine;
using UnityEngine.UI;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;

namespace MelriRo.Play
{
    /// <summary>
    /// The customers, one kind for each punishment, and the critters, built in code as their prefab
    /// files would hold them, and the spawner that sends them in during the day.
    /// </summary>
    public static class Units
    {
        /// <summary>The customers' kinds: each punishes a failed order its own way.</summary>
        public static readonly Type[] punishments =
        {
            typeof(Logic_TaskFail_Punish_No), typeof(Logic_TaskFail_Punish_Role_YouHun), typeof(Logic_TaskFail_Punish_Role_HeiXiongJing),
            typeof(Logic_TaskFail_Punish_Role_GuangZhi), typeof(Logic_TaskFail_Punish_Role_LingXuZi), typeof(Logic_TaskFail_Punish_Role_GuHuYuan),
            typeof(Logic_TaskFail_Punish_Role_HeiFengDaWang), typeof(Logic_TaskFail_Punish_Role_GuangMou),
        };

        /// <summary>The Units root: a pool for each kind of customer and one for critters, and its spawner.</summary>
        public static GameObject Build(GameObject _prefabs)
        {
            var root = Make("Units", null, false);
            // One pool per punishment plus one for critters: with eight punishment types this
            // makes nine, and the critter pool sits at index 8.
            var pools = new ObjectPoolManager[punishments.Length + 1];
            // Built before the customers because the GuangMou customer needs it as the template
            // for its own critter pool.
            var sheBang = SheBang(_prefabs);
            for (int i = 0; i < punishments.Length; i++) pools[i] = Pool(punishments[i].Name + "Pool", root, Role(_prefabs, punishments[i], sheBang));
            pools[punishments.Length] = Pool("SheBangPool", root, sheBang);
            // The pools go to the spawner in this array order, with the critter pool last.
            Add<SceneObject_Units>(root, "rolePools", pools, "spawnTimeRange", new Vector2(3, 6), "hasTaskRate", 0.8f, "maxRoleCount", 4);
            return root;
        }

        /// <summary>A body that walks on the street above the stall, turning to face its way.</summary>
        private static void Walker(GameObject _obj, params string[] _timelines)
        {
            Stall.Timeline(_obj, _timelines);
            // Sorting runs along -y, so a body lower on the screen sorts differently from one
            // higher up the street.
            Add<Renderer_SortOrderCom>(_obj.transform.Find("Body").gameObject, "sortOrderAxis", new Vector3(0, -1, 0));
            Add<Logic_LookAt>(_obj);
            // Both ends of moveSpeedRange are 600, so every walker moves at 600. Targets are drawn
            // within x -700..700, y 150..300 and z -100..-50.
            Add<Logic_Move>(_obj, "moveSpeedRange", new Vector2(600, 600), "arriveDistance", 1f, "positionXRange", new Vector2(-700, 700),
                "positionYRange", new Vector2(150, 300), "positionZRange", new Vector2(-100, -50), "scaleRange", new Vector2(1, 1));
        }

        /// <summary>A customer whose failed order is punished by _punishment.</summary>
        public static GameObject Role(GameObject _prefabs, Type _punishment, GameObject _sheBang)
        {
            // The name keeps only the text after the type name's last underscore:
            // Logic_TaskFail_Punish_Role_YouHun gives Role_YouHun, and Logic_TaskFail_Punish_No
            // gives Role_No.
            var go = Obj("Role_" + _punishment.Name.Substring(_punishment.Name.LastIndexOf('_') + 1), ObjectTypeEnum.Role, _prefabs, 200);
            Attr(go, "Attribute_RewardPoint", typeof(GameObject));
            // Attr must run first, since this looks up the attribute object it made. The attribute
            // then points at a fresh RewardPoint child.
            Find(go, "Attribute_RewardPoint").GetComponent<Attribute_GameObject>().Value = Make("RewardPoint", go);
            Attr(go, "Attribute_TaskFailTime", 60f);
            Attr(go, "Attribute_TaskFailTimer", 0f);
            Walker(go, "Idle", "Move", "Attack");
            var ui = Make("Ui", go, false);
            var dialog = Make("TaskDialog", ui).AddComponent<Image>();
            // Dialog images are not raycast targets, so UI raycasts pass through them.
            dialog.raycastTarget = false;
            var patience = Make("ProgressSlider", dialog.gameObject).AddComponent<Slider>();
            var patienceFill = Make("Fill", patience.gameObject).AddComponent<Image>();
            patienceFill.raycastTarget = false;
            // The order row is made under _prefabs rather than the customer, so it serves only as
            // the TaskInfoPool template.
            var row = Make("TaskInfo", _prefabs);
            var rowImage = Make("Image", row).AddComponent<Image>();
            rowImage.raycastTarget = false;
            Add<UI_TaskDialog_TaskInfoMono>(row, "mainImage", rowImage);
            Wire(row);
            // The reset script's OnEnable sends the customer in, so what it calls comes first.
            Add<Logic_Task>(go, "taskInfoPool", Pool("TaskInfoPool", go, row), "mainAreaTransform", Make("MainArea", ui).transform,
                "taskRandomCount", new Vector2Int(1, 2), "so_TaskInfoPrefabs", new[] { Task(ObjectTypeEnum.JiPai_DaiZi), Task(ObjectTypeEnum.JiLiu_DaiZi) });
            Add<Logic_ObjectActive_Role>(go);
            go.AddComponent<ObjectRecycleCom>();
            Logic<Logic_InputDetection>(go);
            Logic<Logic_RendererOutline_Spine>(go);
            Logic<Logic_TaskUIRendererOutline>(go, "taskDialogMainImageCom", dialog);
            Logic<Logic_RandomMove>(go, "waitTimeRange", new Vector2(20, 40));
            Logic<Logic_TaskProgress>(go, "progressSliderCom", patience, "progressFillImageCom", patienceFill, "sliderGradient", Shades(Color.red, Color.green));
            Logic<Logic_Interaction_Role>(go);
            // The punishment sits on a child named after its type, under the customer's Logic
            // child, which must already exist.
            var punishment = Make(_punishment.Name, go.transform.Find("Logic").gameObject).AddComponent(_punishment);
            // Only the GuangMou punishment gets a critter pool, built from the shared critter
            // template.
            if (_punishment == typeof(Logic_TaskFail_Punish_Role_GuangMou)) Set(punishment, "sheBangPool", Pool("SheBangPool", go, _sheBang));
            if (_punishment == typeof(Logic_TaskFail_Punish_Role_HeiFengDaWang))
            {
                var effect = Make("Effect_HeiFeng", _prefabs);
                // The effect template also lives under _prefabs. ObjectRecycle_TimeCom is set with
                // a waitTime of 6 so each effect returns to the pool.
                Add<Effect_HeiFeng_Role_HeiFengDaWang>(effect, "maskRendererCom", effect.AddComponent<SpriteRenderer>(), "maskGradient", new Gradient());
                Add<ObjectRecycle_TimeCom>(effect, "waitTime", 6f);
                Set(punishment, "effectHeiFengPool", Pool("EffectHeiFengPool", go, effect));
            }
            return Wire(go);
        }

        /// <summary>An order for a bag of _type seasoned with chili and cumin.</summary>
        private static SO_TaskInfo Task(ObjectTypeEnum _type)
        {
            var task = ScriptableObject.CreateInstance<SO_TaskInfo>();
            // Only the object type is set, and Player.Cook reads it: JiPai_DaiZi gets pounded with
            // the hammer stall, and any other type gets cut with the knife.
            task.taskObjectType = _type;
            return task;
        }

        /// <summary>A critter that pops up near the stall and leaves after three taps.</summary>
        public static GameObject SheBang(GameObject _prefabs)
        {
            var go = Obj("SheBang", ObjectTypeEnum.None, _prefabs, 120);
            // Three hits, matching the three taps after which the critter leaves.
            Attr(go, "Attribute_HitCount", 3);
            // Five timelines, where a customer has three: the critter adds Show, Hurt and Hide for
            // popping up, being tapped and leaving.
            Walker(go, "Show", "Idle", "Hurt", "Hide", "Move");
            Add<Logic_ObjectActive_Role_SheBang>(go);
            go.AddComponent<ObjectRecycleCom>();
            Logic<Logic_InputDetection>(go);
            Logic<Logic_RendererOutline_Spine>(go);
            Logic<Logic_Interaction_Role_SheBang>(go);
            return Wire(go);
        }
    }
}
