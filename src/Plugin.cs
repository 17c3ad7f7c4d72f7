using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace CuerdaMod
{
    // Esconde la cuerda de la corredera (chip log): los LineRenderer y los
    // renderers de los ClothRope que cuelgan de la maderita, de su campo rope
    // y de su bobberBody.
    [BepInPlugin(ID, "PELLANIA Invisible Chip Log Rope", "1.0.0")]
    public class Plugin : BaseUnityPlugin
    {
        public const string ID = "selvavel.invisiblechiplogrope";
        private ConfigEntry<bool> invisible;
        private float proxima;

        private readonly HashSet<int> vistos = new HashSet<int>();
        private static readonly FieldInfo campoCuerda =
            AccessTools.Field(typeof(ShipItemChipLog), "rope");
        private static readonly FieldInfo campoMadera =
            AccessTools.Field(typeof(ShipItemChipLog), "bobberBody");

        // La jerarquia solo se vuelca una vez, con el primer log encontrado.
        private bool volcado;
        private void Awake()
        {
            invisible = Config.Bind("Rope", "Invisible", true, "Hide the chip log rope");
            Logger.LogInfo("PELLANIA Invisible Chip Log Rope cargado");
        }

        private void Update()
        {
            if (Time.time < proxima) return;
            // Half-second throttle: FindObjectsOfType scans the whole scene, so it runs at most
            // twice a second. Since proxima starts at zero, the first frame always scans.
            proxima = Time.time + 0.5f;

            foreach (ShipItemChipLog log in Object.FindObjectsOfType<ShipItemChipLog>())
            {
                if (!volcado)
                {
                    // Set before the dump, so the dump runs only once even if it throws.
                    volcado = true;
                    // The dump starts at the root, so it lists every chip log under that root, not
                    // just this one.
                    Volcar(log.transform.root);
                }
                Esconder(log.transform);
                // If the field lookup failed, the field is treated as absent and the log's own
                // hierarchy is still hidden.
                Component cuerda = campoCuerda != null ? campoCuerda.GetValue(log) as Component : null;
                if (cuerda != null) Esconder(cuerda.transform);
                // bobberBody es el Rigidbody de la maderita: se esconde tambien
                // todo lo que cuelga de el.
                Rigidbody madera = campoMadera != null
                    ? campoMadera.GetValue(log) as Rigidbody : null;
                if (madera != null) Esconder(madera.transform);
            }
        }

        // Ajusta la visibilidad de los LineRenderer bajo raiz y de los renderers
        // de cada ClothRope, segun la opcion Invisible.
        private void Esconder(Transform raiz)
        {
            // Los ClothRope se buscan por nombre de tipo.
            foreach (LineRenderer linea in raiz.GetComponentsInChildren<LineRenderer>(true))
                if (linea.enabled == invisible.Value) linea.enabled = !invisible.Value;
            foreach (Component cuerda in raiz.GetComponentsInChildren<Component>(true))
            {
                // The array can hold null entries for components whose script is missing; GetType
                // on them would throw.
                if (cuerda == null) continue;
                // Only the exact type name matches, so a subclass with another name is not
                // touched.
                if (cuerda.GetType().Name != "ClothRope") continue;
                foreach (Renderer r in cuerda.GetComponentsInChildren<Renderer>(true))
                    if (r.enabled == invisible.Value) r.enabled = !invisible.Value;
            }
        }

        // OBSERVACION (no oculta nada): lista cada pieza de los chip logs bajo raiz,
        // sus componentes y si estan activas, y los campos de ShipItemChipLog.
        private void Volcar(Transform raiz)
        {
            foreach (ShipItemChipLog log in raiz.GetComponentsInChildren<ShipItemChipLog>(true))
                foreach (Transform t in log.GetComponentsInChildren<Transform>(true))
                {
                    string comps = "";
                    foreach (Component c in t.GetComponents<Component>())
                        if (c != null) comps += c.GetType().Name + " ";
                    Logger.LogInfo("CUERDA: pieza '" + Ruta(t) + "' activa=" +
                        t.gameObject.activeInHierarchy + " [" + comps + "]");
                }
            // Campos declarados en ShipItemChipLog, publicos y privados.
            BindingFlags todo = BindingFlags.Instance | BindingFlags.Public |
                BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (FieldInfo f in typeof(ShipItemChipLog).GetFields(todo))
                Logger.LogInfo("CUERDA: campo ShipItemChipLog." + f.Name +
                    " (" + f.FieldType.Name + ")");
        }

        // OBSERVACION (no oculta nada): imprime cada pieza bajo raiz con sus
        // componentes y si esta activa.
        private void Piezas(string que, Transform raiz)
        {
            foreach (Transform t in raiz.GetComponentsInChildren<Transform>(true))
            {
                string comps = "";
                foreach (Component c in t.GetComponents<Component>())
                    if (c != null) comps += c.GetType().Name + " ";
                Logger.LogInfo("CUERDA: " + que + " '" + Ruta(t) + "' activa=" +
                    t.gameObject.activeInHierarchy + " [" + comps + "]");
            }
        }

        /// <summary>
        /// Builds the path from the root down, for example a piece Rope under Log under Ship gives
        /// "Ship/Log/Rope".
        /// </summary>
        private static string Ruta(Transform t)
        {
            string r = t.name;
            for (Transform p = t.parent; p != null; p = p.parent)
                r = p.name + "/" + r;
            return r;
        }
    }
}
