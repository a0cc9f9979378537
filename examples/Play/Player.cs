using System;
using MelriRo.Logic.Attribute;
using MelriRo.Scene.Battle;
using UnityEngine;
using UnityEngine.SceneManagement;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;

namespace MelriRo.Play
{
    /// <summary>
    /// A player's hands on the engine stand-in: touches on the screen over world points (the scenes'
    /// camera shows one unit a pixel), and the host's part of letting an animation reach its events.
    /// </summary>
    public static class Player
    {
        public static Vector2 Screen(float _worldX, float _worldY) => new Vector2(960 + _worldX, 540 + _worldY);

        public static Vector2 Screen(Vector3 _world) => Screen(_world.x, _world.y);

        public static void Frames(int _count = 1)
        {
            for (int i = 0; i < _count; i++) Engine.Step();
        }

        /// <summary>One finger's touch in the next frame.</summary>
        public static void Touch(int _finger, TouchPhase _phase, Vector2 _screen)
        {
            Input.SetTouches(new UnityEngine.Touch { fingerId = _finger, phase = _phase, position = _screen });
            Engine.Step();
        }

        public static void Tap(GameObject _obj)
        {
            Touch(0, TouchPhase.Began, Screen(_obj.transform.position));
            Touch(0, TouchPhase.Ended, Screen(_obj.transform.position));
        }

        /// <summary>Presses at _from, moves to _to in _steps and releases there.</summary>
        public static void Drag(Vector3 _from, Vector3 _to, int _steps = 3)
        {
            Touch(0, TouchPhase.Began, Screen(_from));
            for (int i = 1; i <= _steps; i++) Touch(0, TouchPhase.Moved, Screen(Vector3.Lerp(_from, _to, (float)i / _steps)));
            Touch(0, TouchPhase.Ended, Screen(_to));
        }

        public static void Drag(GameObject _from, GameObject _to) => Drag(_from.transform.position, _to.transform.position);

        /// <summary>The clip playing on _obj's body reaches the named event.</summary>
        public static void Reach(GameObject _obj, string _event) => _obj.GetComponentInChildren<Animator>().ReachEvent("AnimationEvent", _event);

        public static GameObject Root(string _name) => Array.Find(SceneManager.GetActiveScene().GetRootGameObjects(), root => root.name == _name);

        /// <summary>The live stall object of that type.</summary>
        public static GameObject Stall(ObjectTypeEnum _type) => SceneObject_Objects.Instance.GetObjectByAttribute_ObjectType(_type);

        /// <summary>
        /// Cooks a bag of cutlet or strips seasoned with chili and cumin, as a player does: tap the
        /// board, pound or cut, coat, fry, sauce, season and bag. It stands on the display table.
        /// </summary>
        public static GameObject Cook(ObjectTypeEnum _bag)
        {
            var board = Stall(ObjectTypeEnum.CaiBan);
            Tap(board);
            Reach(Build.Find(board, "ContainerParent").transform.GetChild(0).gameObject, "Finish");
            for (int i = 0; i < 4; i++) Tap(Stall(_bag == ObjectTypeEnum.JiPai_DaiZi ? ObjectTypeEnum.RouChui : ObjectTypeEnum.DaoZi));
            var box = Stall(ObjectTypeEnum.GuoFenHe);
            Drag(Held(board), box);
            Drag(Held(box).transform.position, Held(box).transform.position + new Vector3(60, 0), 70);
            Drag(Held(box), Stall(ObjectTypeEnum.YouGuo));
            Frames(600);
            var plate = Stall(ObjectTypeEnum.ShuaJiangPan);
            Drag(Held(Stall(ObjectTypeEnum.YouGuo)), plate);
            var piece = Build.Find(plate, "ContainerParent0").transform.GetChild(0).gameObject;
            Drag(Stall(ObjectTypeEnum.TiaoLiao_LaJiao), piece);
            Drag(Stall(ObjectTypeEnum.TiaoLiao_ZiRan), piece);
            Drag(piece, Stall(ObjectTypeEnum.DaiZiHe));
            foreach (var slot in Stall(ObjectTypeEnum.ChenLieZhuo).GetComponent<AttributeCom>().GetAttribute<IAttribute_GameObjects>("Attribute_ContainerBoxs").Value)
            {
                if (slot.transform.childCount > 0 && slot.transform.GetChild(0).gameObject.activeSelf) return slot.transform.GetChild(0).gameObject;
            }
            return null;
        }

        /// <summary>What a container attribute holds.</summary>
        public static GameObject Held(GameObject _obj, string _attribute = "Attribute_Container") => _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_GameObject>(_attribute).Value;
    }
}
