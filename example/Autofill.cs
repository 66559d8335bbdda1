// The start: fills a built scene's empty object references the way the editor scene would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Autofill
{
    static readonly Assembly game = typeof(GameManager).Assembly;
    static readonly HashSet<Type> bases = new HashSet<Type>(game.GetTypes().Select(x => x.BaseType));

    /// <summary>
    /// Every null public or [SerializeField] field of a game script under root (inactive ones too) whose
    /// type is GameObject, Transform or a component gets a child object named after the field, holding
    /// that component, filled in turn. A game script type that has no subclasses and already exists
    /// under root is reused instead. Arrays and lists are left to the scene.
    /// </summary>
    public static void Fill(GameObject root)
    {
        foreach (Component c in root.GetComponentsInChildren<Component>(true))
        {
            FillComponent(c, root, 0);
        }
    }

    static void FillComponent(Component c, GameObject root, int depth)
    {
        if (depth > 8)
        {
            return;
        }
        for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type ft = f.FieldType;
                bool fillable = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract
                    && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour));
                if (!fillable || f.IsInitOnly || (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || (f.GetValue(c) as UnityEngine.Object) != null)
                {
                    continue;
                }
                Component existing = ft.Assembly == game && !bases.Contains(ft)
                    ? root.GetComponentsInChildren<Component>(true).FirstOrDefault(x => x.GetType() == ft) : null;
                if (existing != null)
                {
                    f.SetValue(c, existing);
                    continue;
                }
                GameObject child = new GameObject(f.Name);
                child.transform.SetParent(c.transform, false);
                if (ft == typeof(GameObject))
                {
                    f.SetValue(c, child);
                }
                else if (ft == typeof(Transform))
                {
                    f.SetValue(c, child.transform);
                }
                else
                {
                    Component added = child.AddComponent(ft);
                    f.SetValue(c, added);
                    FillComponent(added, root, depth + 1);
                }
            }
        }
    }
}
