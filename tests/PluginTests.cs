/*
 * Each test rebuilds the example scene, deletes any settings file and sends console output to a
 * buffer before the ship is built. It then attaches Plugin to a new GameObject and drives it with
 * Escena.Cuadro calls, checking the captured log, the settings file and the enabled flags of named
 * renderers.
 */
using System;
using System.IO;
using CuerdaMod;
using UnityEngine;
using Xunit;

public class PluginTests
{
    /// <summary>
    /// This matches the stub's path of BepInEx/config/ plus the plugin GUID, so Plugin.ID must be
    /// the GUID in its BepInPlugin attribute.
    /// </summary>
    private const string Ajustes = "BepInEx/config/" + Plugin.ID + ".cfg";
    private readonly StringWriter salida = new StringWriter();

    // Cada prueba: la escena del ejemplo, sin archivo de ajustes.
    public PluginTests()
    {
        Escena.Nueva();
        // Removing the folder makes Bind find no file and append its default, which
        // CargaYGuardaElAjuste checks.
        if (Directory.Exists("BepInEx")) Directory.Delete("BepInEx", true);
        Console.SetOut(salida);
        Programa.Barco();
    }

    private static Renderer Pieza(string nombre) =>
        Array.Find(UnityEngine.Object.FindObjectsOfType<Renderer>(), r => r.name == nombre);

    private static void Cargar() => new GameObject("BepInEx").AddComponent<Plugin>();

    [Fact]
    public void CargaYGuardaElAjuste()
    {
        Cargar();
        Assert.Contains("[Info   :PELLANIA Invisible Chip Log Rope] PELLANIA Invisible Chip Log Rope cargado",
            salida.ToString());
        Assert.Contains("Invisible = true", File.ReadAllText(Ajustes));
    }

    [Fact]
    public void EscondeLaCuerdaYDejaLoDemas()
    {
        Cargar();
        Escena.Cuadro(0.1f);
        Assert.False(Pieza("Log").enabled || Pieza("Rope").enabled || Pieza("Line").enabled);
        Assert.True(Pieza("Reel").enabled && Pieza("Stray").enabled);
    }

    [Fact]
    public void ConInvisibleFalseLaMuestra()
    {
        Directory.CreateDirectory("BepInEx/config");
        File.WriteAllText(Ajustes, "[Rope]\nInvisible = false\n");
        // Starting disabled means a true result shows the plugin turned the Log renderer on, not
        // that it just left it alone.
        Pieza("Log").enabled = false;
        Cargar();
        Escena.Cuadro(0.1f);
        Assert.True(Pieza("Log").enabled);
    }

    [Fact]
    public void VuelcaUnaSolaVez()
    {
        Cargar();
        Escena.Cuadro(0.1f);
        string volcado = salida.ToString();
        Assert.Contains("CUERDA: pieza 'Ship/Log' activa=True [Transform ShipItemChipLog LineRenderer ]", volcado);
        Assert.Contains("CUERDA: pieza 'Ship/Log2' activa=True [Transform ShipItemChipLog ]", volcado);
        Assert.Contains("CUERDA: campo ShipItemChipLog.rope (ClothRope)", volcado);
        Escena.Cuadro(0.6f);
        // Comparing the whole output after a later frame proves the dump is not repeated.
        Assert.Equal(volcado, salida.ToString());
    }

    [Fact]
    public void EscaneaCadaMedioSegundo()
    {
        Cargar();
        Escena.Cuadro(0.1f);
        LineRenderer nueva = Programa.Hijo("New", Pieza("Log").transform).AddComponent<LineRenderer>();
        Escena.Cuadro(0.25f);
        Assert.True(nueva.enabled);
        Escena.Cuadro(0.5f);
        Assert.False(nueva.enabled);
    }
}
