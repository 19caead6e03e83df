// Stand-in for the HOTween tween library: a tweener easing named properties or fields of any target, found by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : Tween
    {
        internal enum Mode
        {
            To,
            From,
            Shake
        }

        class Prop
        {
            public PropertyInfo property;
            public FieldInfo field;
            public Type type;
            public object value;
            public bool relative;
            public float[] start, change;
        }

        readonly object target;
        readonly Mode mode;
        readonly float amplitude, period;
        readonly List<Prop> props = new List<Prop>();

        public EaseType easeType;
        public AnimationCurve easeAnimationCurve;

        internal Tweener(object target, float duration, TweenParms parms, Mode mode, float amplitude, float period)
        {
            this.target = target;
            this.duration = duration;
            this.mode = mode;
            this.amplitude = amplitude;
            this.period = period;
            easeType = parms.easeType;
            easeAnimationCurve = parms.curve;
            delay = parms.delay;
            autoKill = parms.autoKill;
            loops = parms.loops;
            loopType = parms.loopType;
            updateType = parms.updateType;
            onComplete = parms.onComplete;
            onUpdate = parms.onUpdate;
            onStepComplete = parms.onStepComplete;
            foreach (TweenParms.PropSpec spec in parms.props)
            {
                Prop prop = Find(spec.name);
                if (prop == null)
                {
                    Debug.LogWarning("HOTween: no property or field " + spec.name + " on " + (target == null ? "null" : target.GetType().Name));
                    continue;
                }
                prop.value = spec.value;
                prop.relative = spec.relative;
                props.Add(prop);
            }
            if (mode == Mode.From)
            {
                // The given values become the start, the current ones the end; it shows the start now.
                foreach (Prop p in props)
                {
                    float[] current = ToArray(Get(p));
                    float[] value = ToArray(p.value);
                    p.start = new float[current.Length];
                    for (int i = 0; i < current.Length; i++)
                        p.start[i] = p.relative ? current[i] + value[i] : value[i];
                    p.change = Change(p, p.start, current);
                }
                started = true;
                Render(0, 0);
            }
            HOTween.Add(this);
        }

        Prop Find(string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target == null ? null : target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null)
                    return new Prop { property = property, type = property.PropertyType };
                FieldInfo field = t.GetField(name, flags);
                if (field != null)
                    return new Prop { field = field, type = field.FieldType };
            }
            return null;
        }

        object Get(Prop p)
        {
            return p.property != null ? p.property.GetValue(target, null) : p.field.GetValue(target);
        }

        void Set(Prop p, object value)
        {
            if (p.property != null)
                p.property.SetValue(target, value, null);
            else
                p.field.SetValue(target, value);
        }

        // A rotation given as absolute Euler angles turns the short way on each axis.
        static float[] Change(Prop p, float[] from, float[] to)
        {
            float[] change = new float[from.Length];
            for (int i = 0; i < from.Length && i < to.Length; i++)
            {
                change[i] = to[i] - from[i];
                if (p.type == typeof(Quaternion) && !p.relative)
                    change[i] = ((change[i] % 360) + 540) % 360 - 180;
            }
            return change;
        }

        static float[] ToArray(object value)
        {
            if (value is Vector3)
            {
                Vector3 v = (Vector3)value;
                return new[] { v.x, v.y, v.z };
            }
            if (value is Color)
            {
                Color c = (Color)value;
                return new[] { c.r, c.g, c.b, c.a };
            }
            if (value is Quaternion)
            {
                Vector3 e = ((Quaternion)value).eulerAngles;
                return new[] { e.x, e.y, e.z };
            }
            // Every other type is read through Convert.ToSingle and written back as a float.
            // HOTween instead picks a plug-in for each type and also tweens values such as
            // Vector2, Rect and string.
            return new[] { Convert.ToSingle(value) };
        }

        static object FromArray(Type type, float[] a)
        {
            if (type == typeof(Vector3))
                return new Vector3(a[0], a[1], a[2]);
            if (type == typeof(Color))
                return new Color(a[0], a[1], a[2], a[3]);
            if (type == typeof(Quaternion))
                return Quaternion.Euler(a[0], a[1], a[2]);
            return a[0];
        }

        internal override bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object unityObject = target as UnityEngine.Object;
                return !ReferenceEquals(unityObject, null) && unityObject == null;
            }
        }

        // To and Shake read their start values here, when they first run.
        internal override void Startup()
        {
            started = true;
            foreach (Prop p in props)
            {
                p.start = ToArray(Get(p));
                float[] value = ToArray(p.value);
                if (mode == Mode.Shake)
                {
                    p.change = value;
                }
                else
                {
                    float[] end = new float[p.start.Length];
                    for (int i = 0; i < end.Length && i < value.Length; i++)
                        end[i] = p.relative ? p.start[i] + value[i] : value[i];
                    p.change = Change(p, p.start, end);
                }
            }
        }

        internal override void Render(int loop, float t)
        {
            if (TargetDestroyed)
                return;
            float fraction = duration > 0 ? t / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                fraction = 1 - fraction;
            float eased = mode == Mode.Shake
                ? Easing.Shake(fraction, duration, amplitude, period)
                : Easing.Evaluate(easeType, easeAnimationCurve, fraction);
            if (loopType == LoopType.Incremental)
                eased += loop;
            foreach (Prop p in props)
            {
                float[] value = new float[p.start.Length];
                for (int i = 0; i < value.Length; i++)
                    value[i] = p.start[i] + p.change[i] * eased;
                Set(p, FromArray(p.type, value));
            }
        }
    }
}
