// Stand-in for the Unity engine: only what the plug-in calls. Escena does the
// engine's part: a new empty scene, and frames that call Update.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Escena.objetos.SelectMany(g => g.componentes).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> componentes = new List<Component>();
        public readonly Transform transform;
        public bool activeInHierarchy => true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Escena.objetos.Add(this);
        }

        // Como el motor: llama Awake del componente nuevo.
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this, name = name };
            componentes.Add(c);
            Escena.Llamar(c, "Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T[] GetComponents<T>() => gameObject.componentes.OfType<T>().ToArray();

        // Los del propio GameObject primero, luego los de los hijos, en profundidad.
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponents<T>()
            .Concat(transform.hijos.SelectMany(h => h.GetComponentsInChildren<T>(true))).ToArray();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> hijos = new List<Transform>();
        private Transform padre;

        public Transform parent
        {
            get => padre;
            set
            {
                padre?.hijos.Remove(this);
                padre = value;
                padre.hijos.Add(this);
            }
        }

        public Transform root => padre == null ? this : padre.root;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class LineRenderer : Renderer { }

    public class Rigidbody : Component { }

    public class MonoBehaviour : Component { }

    public static class Time
    {
        public static float time;
    }

    // Solo del stand-in.
    public static class Escena
    {
        internal static readonly List<GameObject> objetos = new List<GameObject>();

        public static void Nueva()
        {
            objetos.Clear();
            Time.time = 0;
        }

        // Un cuadro: avanza Time.time en paso y llama Update de cada MonoBehaviour.
        public static void Cuadro(float paso)
        {
            Time.time += paso;
            foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
                Llamar(m, "Update");
        }

        internal static void Llamar(object o, string metodo) =>
            o.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(o, null);
    }
}
