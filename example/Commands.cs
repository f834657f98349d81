// Los comandos que el jugador escribe: tap, hold, tilt, key, answer, wait, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Each command turns into simulated input followed by calls to Player.frame. Every frame loop
/// checks Player.hasQuit and stops early once it is true.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Seconds given in commands become frames at this rate. For example, "wait 1.5" runs (int)(1.5
    /// * 60) = 90 frames, and the cast truncates, so 0.01 s becomes 0 frames.
    /// </summary>
    public const int FramesPerSecond = 60;

    // Devuelve false cuando el juego termino (quit)
    public static bool run(string line)
    {
        // Empty entries are removed, so runs of spaces between words are accepted. A blank or
        // all-space line yields no words and does nothing.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        float seconds;
        switch (words[0])
        {
            case "tap":
                // A tap is a hold of one frame: Began on the first frame, Ended on the next. The
                // extra second of frames runs only when touch found every named box; otherwise
                // touch has already printed the missing name.
                if (words.Length == 2 && touch(words[1], 1))
                    frames(FramesPerSecond);
                break;
            case "hold":
                if (words.Length == 3 && number(words[2], out seconds))
                    touch(words[1], Math.Max(1, (int)(seconds * FramesPerSecond)));
                else
                    Console.WriteLine("no " + line.Trim());
                break;
            case "tilt":
                float x;
                if (words.Length == 3 && number(words[1], out x) && number(words[2], out seconds))
                {
                    // The tilt lasts only for the given seconds and is then reset to zero, so
                    // later commands run level. For example, "tilt -0.5 2" holds x = -0.5 for 120
                    // frames.
                    Input.setAcceleration(new Vector3(x, 0, 0));
                    frames((int)(seconds * FramesPerSecond));
                    Input.setAcceleration(Vector3.zero);
                }
                else
                    Console.WriteLine("no " + line.Trim());
                break;
            case "key":
                KeyCode key;
                // Enum.TryParse matches KeyCode names case-sensitively and also accepts numeric
                // strings. None is refused, so "key None" prints an error instead of pressing
                // nothing.
                if (words.Length == 2 && Enum.TryParse(words[1], out key) && key != KeyCode.None)
                {
                    Input.setKeyDown(key);
                    frames(1 + FramesPerSecond);
                }
                else
                    Console.WriteLine("no " + (words.Length > 1 ? words[1] : line.Trim()));
                break;
            case "wait":
                if (words.Length == 2 && number(words[1], out seconds))
                    frames((int)(seconds * FramesPerSecond));
                else
                    Console.WriteLine("no " + line.Trim());
                break;
            case "answer":
                if (words.Length == 2 && (words[1] == "yes" || words[1] == "no"))
                {
                    // The boolean that answerPrompt returns decides the outcome: true runs a
                    // second of frames, false prints "no question" and runs none.
                    if (BxAds.GetInstance().answerPrompt(words[1] == "yes"))
                        frames(FramesPerSecond);
                    else
                        Console.WriteLine("no question");
                }
                else
                    Console.WriteLine("no " + line.Trim());
                break;
            case "show":
                show();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("no " + words[0]);
                break;
        }
        // Any command other than quit also ends the session when one of its frames caused a quit.
        // Main then stops reading lines.
        return !Player.hasQuit();
    }

    /// <summary>
    /// A count of zero or less runs no frames.
    /// </summary>
    public static void frames(int count)
    {
        for (int i = 0; i < count && !Player.hasQuit(); i++)
            Player.frame();
    }

    private static bool number(string text, out float value)
    {
        // InvariantCulture fixes the decimal separator to '.', so "1.5" parses the same under
        // every system locale. NumberStyles.Float allows no thousands separator, so "1,5" fails.
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    public static Camera guiCamera()
    {
        // The first camera named "GUI Camera" wins. With none, touch prints the first name and
        // fails, and reachable returns an empty list.
        foreach (Camera c in Camera.allCameras)
            if (c.name == "GUI Camera")
                return c;
        return null;
    }

    // Toques sobre los objetos nombrados: empiezan, se mantienen y terminan despues de 'held' frames
    private static bool touch(string names, int held)
    {
        // Every name is resolved before any frame runs. A missing name or camera returns false
        // without sending a single touch.
        Camera cam = guiCamera();
        List<Vector2> points = new List<Vector2>();
        foreach (string name in names.Split(','))
        {
            BoxCollider box = findBox(name);
            if (box == null || cam == null)
            {
                Console.WriteLine("no " + name);
                return false;
            }
            // The touch point is the box centre in world space, projected by the GUI camera. Only
            // screen x and y are kept.
            Vector3 p = cam.WorldToScreenPoint(box.transform.TransformPoint(box.center));
            points.Add(new Vector2(p.x, p.y));
        }
        // This runs held + 1 frames. With held 3 the phases are Began, Stationary, Stationary,
        // Ended. Each name keeps its list index as its finger id on every frame.
        for (int frame = 0; frame <= held && !Player.hasQuit(); frame++)
        {
            TouchPhase phase = frame == 0 ? TouchPhase.Began : frame == held ? TouchPhase.Ended : TouchPhase.Stationary;
            Touch[] touches = new Touch[points.Count];
            for (int i = 0; i < points.Count; i++)
                touches[i] = new Touch(i, points[i], phase);
            Input.setTouches(touches);
            Player.frame();
        }
        Input.setTouches();
        return true;
    }

    private static BoxCollider findBox(string name)
    {
        // Returns the first match in Player.objects order whose BoxCollider is enabled. Objects
        // with the same name but a disabled box or no box are skipped.
        foreach (GameObject go in Player.objects())
            if (go.name == name && go.GetComponent<BoxCollider>() != null && go.GetComponent<BoxCollider>().enabled)
                return go.GetComponent<BoxCollider>();
        return null;
    }

    private static void show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        List<GameObject> objects = Player.objects();
        foreach (GameObject go in objects)
        {
            TextMesh text = go.GetComponent<TextMesh>();
            if (text != null)
                Console.WriteLine(go.name + ": " + text.text);
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            // Only enabled renderers that hold a sprite are listed; hidden sprites stay out of the
            // output.
            if (sprite != null && sprite.sprite != null && sprite.enabled)
                Console.WriteLine(go.name + ": sprite " + sprite.sprite.name);
        }
        // Buttons are listed only when a ray from the GUI camera actually reaches them, which is
        // narrower than every enabled box.
        Console.WriteLine("buttons: " + string.Join(", ", reachable(objects)));
        foreach (GameObject go in objects)
        {
            if (go.tag == "PlayerCar")
            {
                // GetComponentsInChildren includes the object itself, so the first renderer found
                // may be on the bike's root or on a child. Its material name is reported as the
                // paint.
                MeshRenderer paint = go.GetComponentsInChildren<MeshRenderer>().Length > 0 ? go.GetComponentsInChildren<MeshRenderer>()[0] : null;
                Console.WriteLine("bike: " + go.name + (paint != null && paint.sharedMaterial != null ? " paint " + paint.sharedMaterial.name : ""));
            }
            if (go.tag == "Conductor")
                Console.WriteLine("rider: " + go.name);
        }
        GameObject music = GameObject.Find("MusicSource");
        AudioSource source = music == null ? null : music.audio;
        // Volumes are printed with InvariantCulture, so the output reads the same on any machine.
        // Music details are added only when a MusicSource object with an AudioSource exists.
        Console.WriteLine("sound: listener " + AudioListener.volume.ToString(CultureInfo.InvariantCulture)
            + (source == null ? "" : ", music " + source.volume.ToString(CultureInfo.InvariantCulture) + " " + (source.clip == null ? "none" : source.clip.name)));
    }

    // Las cajas activas que un toque alcanza: las primeras que ve la camara del GUI en su punto
    private static List<string> reachable(List<GameObject> objects)
    {
        List<string> names = new List<string>();
        Camera cam = guiCamera();
        if (cam == null)
            return names;
        foreach (GameObject go in objects)
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (box == null || !box.enabled)
                continue;
            Vector3 p = cam.WorldToScreenPoint(box.transform.TransformPoint(box.center));
            // A z of zero or less is behind the camera. Points outside the screen rectangle cannot
            // be touched, so they are skipped before any raycast.
            if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height)
                continue;
            RaycastHit hit;
            // A box counts only when the ray through its own centre hits it first within 20 units.
            // A box hidden behind another collider is left out, and a repeated name is listed
            // once.
            if (Physics.Raycast(cam.ScreenPointToRay(p), out hit, 20) && hit.collider == box && !names.Contains(go.name))
                names.Add(go.name);
        }
        return names;
    }
}
