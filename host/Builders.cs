// The host's scene and prefab builders: a static method marked [Scene("Name")] builds a scene
// (the objects Unity would load for it), one marked [Prefab("Resources/path")] (once per path it
// stands for) returns a prefab's root. RegisterAll hands them to the engine stand-in, with the scene
// ids from the game's SceneData.
using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class SceneAttribute : Attribute
    {
        public readonly string Name;

        public SceneAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class PrefabAttribute : Attribute
    {
        public readonly string Path;

        public PrefabAttribute(string path)
        {
            Path = path;
        }
    }

    public static class Builders
    {
        public static void RegisterAll()
        {
            SceneData scenes = Resources.Load<SceneData>("Data/Scene/SceneData");
            foreach (Type type in typeof(Builders).Assembly.GetTypes())
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    SceneAttribute scene = method.GetCustomAttribute<SceneAttribute>();
                    if (scene != null)
                    {
                        SceneDatabase entry = scenes.sceneDatabase.Find(s => s.name == scene.Name);
                        Action build = (Action)method.CreateDelegate(typeof(Action));
                        Engine.RegisterScene(scene.Name, entry == null ? -1 : entry.ID, build);
                    }
                    foreach (PrefabAttribute prefab in method.GetCustomAttributes<PrefabAttribute>())
                    {
                        Engine.RegisterPrefab(prefab.Path, (Func<GameObject>)method.CreateDelegate(typeof(Func<GameObject>)));
                    }
                }
            }
        }
    }
}
