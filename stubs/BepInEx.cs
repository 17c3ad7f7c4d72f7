// Stand-in for the BepInEx 5 loader: the plug-in attribute, its log and its settings file.
using System;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using UnityEngine;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public readonly string GUID, Name;

        /// <summary>
        /// The version argument is dropped here, while BepInEx keeps it as the plugin's Version.
        /// </summary>
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
            Name = name;
        }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected readonly ManualLogSource Logger;
        protected readonly ConfigFile Config;

        protected BaseUnityPlugin()
        {
            BepInPlugin datos = GetType().GetCustomAttribute<BepInPlugin>();
            Logger = new ManualLogSource { nombre = datos.Name };
            Config = new ConfigFile { ruta = "BepInEx/config/" + datos.GUID + ".cfg" };
        }
    }

    public class ManualLogSource
    {
        internal string nombre;

        public void LogInfo(object texto) => Console.WriteLine("[Info   :" + nombre + "] " + texto);
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        internal string ruta;

        // El valor guardado como "key = valor" bajo [section]; si falta, escribe el default.
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            string seccion = null;
            foreach (string l in File.Exists(ruta) ? File.ReadAllLines(ruta) : new string[0])
            {
                string[] partes = l.Split('=', 2, StringSplitOptions.TrimEntries);
                if (l.StartsWith("[")) seccion = l.Trim();
                else if (seccion == "[" + section + "]" && partes[0] == key)
                    return new ConfigEntry<T> { Value = (T)Convert.ChangeType(partes[1], typeof(T)) };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(ruta));
            // This appends a new section header for every missing key, while BepInEx rewrites the
            // whole file with each section written once.
            File.AppendAllLines(ruta, new[] { "[" + section + "]", "# " + description,
                key + " = " + defaultValue.ToString().ToLower() });
            return new ConfigEntry<T> { Value = defaultValue };
        }
    }

    public class ConfigEntry<T>
    {
        public T Value;
    }
}
