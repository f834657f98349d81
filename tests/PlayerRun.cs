using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Corre el ejemplo como lo haria un jugador nuevo y devuelve lo que imprime
public static class PlayerRun
{
    private static StringWriter _output;

    // Arranca el juego de cero (sin partida guardada) y lo lleva hasta el menu principal
    public static string start(params string[] commands)
    {
        Player.reset();
        // Every start drops these singletons so no test sees state left by an earlier one; each
        // type needs a static non-public g_instance field, or SetValue throws.
        foreach (Type t in new[] { typeof(Configuration), typeof(Market.Store), typeof(BxAds) })
            t.GetField("g_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        _output = new StringWriter();
        Console.SetOut(_output);
        Program.boot();
        return run(commands);
    }

    // Escribe los comandos y devuelve lo impreso por ellos
    public static string run(params string[] commands)
    {
        int from = _output.GetStringBuilder().Length;
        // The first command for which Commands.run gives false stops the list, and the rest never
        // run.
        foreach (string command in commands)
            if (!Commands.run(command))
                break;
        return _output.ToString().Substring(from);
    }

    // Lo impreso desde el arranque
    public static string all()
    {
        return _output.ToString();
    }
}
