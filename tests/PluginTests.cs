using System;
using System.IO;
using CuerdaMod;
using UnityEngine;
using Xunit;

public class PluginTests
{
    private const string Ajustes = "BepInEx/config/" + Plugin.ID + ".cfg";
    private readonly StringWriter salida = new StringWriter();
    private readonly ShipItemChipLog chip;
    private readonly Renderer propio, cuerda, lineaLog, lineaBoya, suelta;

    // Cada prueba: un barco con su chip log, la cuerda y la boya, un segundo log sin
    // ellas y una linea suelta; sin archivo de ajustes.
    public PluginTests()
    {
        Escena.Nueva();
        if (Directory.Exists("BepInEx")) Directory.Delete("BepInEx", true);
        Console.SetOut(salida);
        Transform barco = new GameObject("Ship").transform;
        chip = Hijo("Log", barco).AddComponent<ShipItemChipLog>();
        lineaLog = chip.gameObject.AddComponent<LineRenderer>();
        propio = Hijo("Reel", chip.transform).AddComponent<Renderer>();
        chip.rope = new GameObject("Rope").AddComponent<ClothRope>();
        cuerda = chip.rope.gameObject.AddComponent<Renderer>();
        chip.bobberBody = Hijo("Bobber", barco).AddComponent<Rigidbody>();
        lineaBoya = Hijo("Line", chip.bobberBody.transform).AddComponent<LineRenderer>();
        Hijo("Log2", barco).AddComponent<ShipItemChipLog>();
        suelta = new GameObject("Stray").AddComponent<LineRenderer>();
    }

    private static GameObject Hijo(string nombre, Transform padre)
    {
        GameObject g = new GameObject(nombre);
        g.transform.parent = padre;
        return g;
    }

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
        Assert.False(lineaLog.enabled || cuerda.enabled || lineaBoya.enabled);
        Assert.True(propio.enabled && suelta.enabled);
    }

    [Fact]
    public void ConInvisibleFalseLaMuestra()
    {
        Directory.CreateDirectory("BepInEx/config");
        File.WriteAllText(Ajustes, "[Rope]\nInvisible = false\n");
        lineaLog.enabled = false;
        Cargar();
        Escena.Cuadro(0.1f);
        Assert.True(lineaLog.enabled);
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
        Assert.Equal(volcado, salida.ToString());
    }

    [Fact]
    public void EscaneaCadaMedioSegundo()
    {
        Cargar();
        Escena.Cuadro(0.1f);
        LineRenderer nueva = Hijo("New", chip.transform).AddComponent<LineRenderer>();
        Escena.Cuadro(0.25f);
        Assert.True(nueva.enabled);
        Escena.Cuadro(0.5f);
        Assert.False(nueva.enabled);
    }
}
