// Hace la parte del anfitrion: arma una escena, carga el plug-in como el cargador y corre cuadros.
using CuerdaMod;
using UnityEngine;

public static class Programa
{
    // Un barco con su chip log, la cuerda y la boya; un segundo log sin ellas y una linea suelta.
    public static void Barco()
    {
        Transform barco = new GameObject("Ship").transform;
        ShipItemChipLog chip = Hijo("Log", barco).AddComponent<ShipItemChipLog>();
        chip.gameObject.AddComponent<LineRenderer>();
        Hijo("Reel", chip.transform).AddComponent<Renderer>();
        chip.rope = new GameObject("Rope").AddComponent<ClothRope>();
        chip.rope.gameObject.AddComponent<Renderer>();
        chip.bobberBody = Hijo("Bobber", barco).AddComponent<Rigidbody>();
        Hijo("Line", chip.bobberBody.transform).AddComponent<LineRenderer>();
        Hijo("Log2", barco).AddComponent<ShipItemChipLog>();
        new GameObject("Stray").AddComponent<LineRenderer>();
    }

    public static GameObject Hijo(string nombre, Transform padre)
    {
        GameObject g = new GameObject(nombre);
        g.transform.parent = padre;
        return g;
    }

    public static void Main()
    {
        Barco();
        new GameObject("BepInEx").AddComponent<Plugin>();
        for (int i = 0; i < 3; i++) Escena.Cuadro(0.3f);
        foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
            System.Console.WriteLine(r.name + (r.enabled ? " on" : " off"));
    }
}
