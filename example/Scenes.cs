/*
 * Builds the objects of one scene when the engine's level load calls Build with a build index,
 * after the objects not kept have been removed. Each scene method is made of the small helpers at
 * the end: Make creates a tagged object at a position, Sprite adds scale and colour, Solid adds a
 * box collider, Hub adds a Delegator and Child sets a parent. The blip and the growing line become
 * prefabs, out of the scene, and are handed to components as fields; the other objects are wired
 * to each other through fields and next lists. After Build returns, the engine plays each new
 * in-scene source that is set to play on awake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes by build index, built from the game's classes and wired as the scene files would
/// wire them: 0 the menu, 1 a level, 2 an alt level. Art is blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>World length of one unit of a line's x scale, and a line's thickness.</summary>
    const float Unit = 10.0002f, Thick = 0.2f;
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f), Red = new Color(1, 0, 0), Gold = new Color(1, 0.8f, 0);

    public static void Build(int index)
    {
        // Any index other than 0 and 1, a negative one included, builds the alt level.
        if (index == 0)
            Menu();
        else if (index == 1)
            Level();
        else
            AltLevel();
    }

    static void Menu()
    {
        var blip = Blip();
        Camera(Color.black);
        var selector = Hub(Sprite("Selector", 0, 0, 0, 1, Color.white));
        var menu = selector.AddComponent<MenuSelector>();
        // The two positions have the same y values as the Continue and Music labels made below,
        // and both lists follow the order of the selections list.
        menu.pos = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, -2, 0) };
        menu.maxScale = new List<float> { 6, 4 };
        menu.sounds = blip;
        var entry = Hub(Label("Continue", 0, 0, "Continue"));
        entry.AddComponent<Continue>();
        var music = Hub(Label("Music", 0, -2, "Music"));
        // The music source holds a 600-second clip, starts at volume 0 and is not set to play on
        // awake, so the engine does not start it when the scene loads.
        Source(music, 600, false).volume = 0;
        music.AddComponent<FadeMusic>();
        menu.selections = new List<GameObject> { entry, music };
        Label("HighScore", 0, -5, "").AddComponent<HighScore>();
        // The title's next is the selector and the intro wipe's next is the title, which links
        // wipe, title and selector in that order; only the wipe is made alive, and its width runs
        // from 40 to 0.
        var title = Typed("Title", "MENU", 0, 4, false, selector);
        Wipe("Intro Wipe", 40, 0, 1, true, title.gameObject);
    }

    /// <summary>
    /// The field is closed by immovable lines, with walls beyond them on the left, right and
    /// bottom. A line from the start point (-14, 6) going right collects the ring, stops on A and
    /// continues from V; turned down it closes the tile on H, continues from H2 and, turned right,
    /// reaches the exit.
    /// </summary>
    static void Level()
    {
        var blip = Blip();
        var line = LinePrefab(blip);
        Camera(Color.white);
        Field();
        // Turned 90 degrees, a line's x axis points up: A covers x = -6 from y 4 to 8, which the
        // start point's row at y = 6 crosses, and V and H both begin at (4, 2).
        FixedLine("A", "Player", -6, 4, 90, 4);
        FixedLine("V", "Player", 4, 2, 90, 6);
        FixedLine("H", "Player", 4, 2, 0, 10);
        FixedLine("H2", "Player", 4, -2, 0, 10);
        FixedLine("Red Line", "RedLine", -16, -6, 0, 8);
        Solid(Sprite("Wall", -14, 0, 2, 1, Red, "Walls"));
        var start = Hub(Sprite("Start", -14, 6, 0.5f, 0.5f, Color.black));
        start.AddComponent<StartPoint>().line = line;
        Typed("Title", "LEVEL 1", 0, 11, true, start);
        Tile(7, 4, blip);
        Ring(-10, 6, blip, false);
        var score = Label("Score", -12, 11, "Score 0");
        score.AddComponent<Score>();
        var pellet = Hub(Solid(Sprite("Pellet", -14, 3, 0.6f, 0.6f, Gold, "Snake")));
        var food = pellet.AddComponent<Pellet>();
        food.score = score;
        food.maxX = 3;
        food.maxY = 3;
        food.sounds = blip;
        // The sweeper is the only trigger box built for this level, so trigger messages here come
        // only from pairs that include it, and Physics.Raycast passes through it.
        var sweeper = Solid(Sprite("Deletor", 0, 10, 1, 1, Red), true);
        sweeper.AddComponent<Deletor>();
        Exit(13, -8, false, 1, 1, blip);
        Respawn();
    }

    /// <summary>
    /// The first line (-10, 0) waits for a direction; going right it hits the alt exit (10, 0)
    /// once. After the delay the alt start point (10, -8) spawns a line that can hit it again.
    /// </summary>
    static void AltLevel()
    {
        var blip = Blip();
        var line = LinePrefab(blip);
        Camera(Color.white).AddComponent<LevelManager>();
        // At 32 by 24 and centred on the origin, the background covers the field inside the lines
        // that Field places at x = ±16 and y = ±12.
        Sprite("Background", 0, 0, 32, 24, Color.white).AddComponent<Background>().altColor = new Color(0.1f, 0.1f, 0.3f);
        Field();
        var first = MovableLine("First Line", -10, 0, blip);
        // The first line is a scene object that points at the prefab line, whose own otherline
        // LinePrefab sets to itself.
        first.GetComponent<Line>().otherline = line;
        first.GetComponent<Line>().first = true;
        var start = Hub(Sprite("Alt Start", 10, -8, 0.5f, 0.5f, Color.black));
        var point = start.AddComponent<StartPoint>();
        point.line = line;
        point.altStart = true;
        point.altColor = Gold;
        Typed("Title", "LEVEL 2", 0, 11, true, start);
        Ring(-10, -8, blip, true);
        Exit(10, 0, true, 0, 0, blip);
        Respawn();
    }

    static void Field()
    {
        FixedLine("Left", "Player", -16, -12, 90, 24);
        FixedLine("Right", "Player", 16, -12, 90, 24);
        FixedLine("Bottom", "Player", -16, -12, 0, 32);
        FixedLine("Top", "Player", -16, 12, 0, 32);
        // Each wall is 1 thick with its centre 0.6 past its line, so its inner edge at 16.1 (or
        // -12.1 for the bottom wall) meets the outer edge of the line's box, which is 0.2 thick
        // and centred on the line; no wall is placed above the top line.
        Solid(Sprite("Outer Wall", -16.6f, 0, 1, 26, Red, "Walls"));
        Solid(Sprite("Outer Wall", 16.6f, 0, 1, 26, Red, "Walls"));
        Solid(Sprite("Outer Wall", 0, -12.6f, 34, 1, Red, "Walls"));
    }

    /// <summary>Respawn restarts the level at the end of the Finish wipe.</summary>
    static void Respawn()
    {
        var respawn = Hub(Make("Respawn", 0, 0, "Respawn"));
        respawn.AddComponent<RestartLevel>();
        // Wipe creates its rectangle Untagged, so the Finish tag is set on the returned object;
        // this wipe grows from width 0 to 40, and its next is the respawn hub, whose Delegator
        // RestartLevel subscribes to.
        Wipe("Finish", 0, 40, 1, false, respawn).gameObject.tag = "Finish";
    }

    static void Exit(float x, float y, bool alt, int amountLeft, int pickupLeft, GameObject blip)
    {
        var wipe = Wipe("Exit Wipe", 0, 40, 2, false);
        var message = Typed("Message", "CLEAR", 0, 0, false);
        // The box is 2 by 2 on a sprite of scale 1, so it reaches one unit on each side of (x, y),
        // twice the sprite's size, and it is solid rather than a trigger.
        var exit = Solid(Sprite("Exit", x, y, 1, 1, Color.white, "End"), false, 2, 2);
        var hole = exit.AddComponent<WURMHOLE>();
        hole.alt = alt;
        hole.amountLeft = amountLeft;
        hole.pickupLeft = pickupLeft;
        hole.activators = new List<GameObject> { wipe.gameObject, message.gameObject };
        hole.sounds = blip;
        var centre = Child(exit, Sprite("Exit Centre", x, y, 0.5f, 0.5f, Color.clear));
        var shift = centre.AddComponent<ColShift>();
        shift.pallete = new List<Color> { Red, Gold, new Color(0, 0.6f, 1), new Color(0.6f, 0, 1) };
        // For i = 1 and 2 the rings get scales 1.5 and 2; they are created at (x, y) and then
        // parented, and they keep that place and size because the exit has scale 1 and no turn.
        for (int i = 1; i <= 2; i++)
            shift.rings.Add(Child(exit, Sprite("Exit Ring " + i, x, y, 1 + i * 0.5f, 1 + i * 0.5f, Color.clear)));
    }

    internal static Surround Tile(float x, float y, GameObject blip)
    {
        var tile = Sprite("Tile", x, y, 1, 1, Color.white);
        var surround = tile.AddComponent<Surround>();
        surround.stopColor = new Color(0, 0.6f, 1);
        surround.fadeSpeed = 10;
        surround.sounds = blip;
        for (int i = 0; i < 4; i++)
        {
            // Each filler starts with zero width and height at the tile's centre, in the same blue
            // as the tile's stopColor.
            var side = Child(tile, Sprite("Filler " + i, x, y, 0, 0, new Color(0, 0.6f, 1)));
            side.AddComponent<Filler>().moveSpeed = 10;
            surround.sides.Add(side);
        }
        return surround;
    }

    static void Ring(float x, float y, GameObject blip, bool alt)
    {
        // The ring's box is solid, not a trigger, and its tag is Pick whichever name alt chooses.
        var ring = Hub(Solid(Sprite(alt ? "Alt Ring" : "Ring", x, y, 1, 1, Color.black, "Pick")));
        ring.AddComponent<StartingRotation>().rotationSpeed = 90;
        var pair = Child(ring, Sprite("Ring Pair", x, y, 0.7f, 0.7f, Color.black));
        pair.AddComponent<StartingRotation>().rotationSpeed = -120;
        var pickup = ring.AddComponent<pickup>();
        pickup.otherRing = pair;
        pickup.sub = Child(ring, Sprite("Ring Dot", x, y, 0.3f, 0.3f, Gold));
        pickup.stopColor = Gold;
        pickup.fadeSpeed = 10;
        pickup.sounds = blip;
        pickup.alt = alt;
        pickup.startColor = Grey;
        pickup.altColor = Gold;
    }

    /// <summary>A line that never grows: part of the field.</summary>
    internal static GameObject FixedLine(string name, string tag, float x, float y, float angle, float length)
    {
        var go = LineBody(name, tag, x, y);
        go.transform.rotation = Quaternion.Euler(0, 0, angle);
        go.transform.localScale = new Vector3(length / Unit, 1, 1);
        go.GetComponent<SpriteRenderer>().color = tag == "RedLine" ? Red : Grey;
        go.AddComponent<Line>().movable = false;
        return go;
    }

    /// <summary>A growing line, its checker child at the tip pointing along it.</summary>
    static GameObject MovableLine(string name, float x, float y, GameObject blip)
    {
        var go = LineBody(name, "Player", x, y);
        var checker = Make("Checker", x + Unit, y);
        // Turned -90 degrees, the checker's up vector (0, 1) becomes (1, 0), which is the body's
        // own x direction.
        checker.transform.rotation = Quaternion.Euler(0, 0, -90);
        // Parented while the body still has scale 1, the checker keeps a local x of Unit; once the
        // body's x scale is set to s, the checker sits at x + Unit * s, the far end of the box (at
        // s = 0, on (x, y)). Parenting after the scale is set to 0 would divide by zero and pin it
        // to local x 0.
        checker.transform.parent = go.transform;
        go.transform.localScale = new Vector3(0, 1, 1);
        var line = go.AddComponent<Line>();
        line.checker = checker;
        line.sounds = blip;
        return go;
    }

    static GameObject LinePrefab(GameObject blip)
    {
        var line = MovableLine("Line", 0, 0, blip);
        // MakePrefab takes the body and its checker child out of the scene, so it has to come
        // after the checker is parented.
        line.GetComponent<Line>().otherline = line;
        Engine.MakePrefab(line);
        return line;
    }

    static GameObject LineBody(string name, string tag, float x, float y)
    {
        var go = Sprite(name, x, y, 1, 1, Color.black, tag);
        var box = go.AddComponent<BoxCollider>();
        // Centred at Unit / 2 and Unit long, the box runs from the object's origin along its x
        // axis instead of being centred on it, and it is Thick across.
        box.center = new Vector3(Unit / 2, 0, 0);
        box.size = new Vector3(Unit, Thick, 1);
        return go;
    }

    /// <summary>The one-shot sound prefab.</summary>
    static GameObject Blip()
    {
        var blip = Make("Blip", 0, 0);
        Source(blip, 0.2f, true);
        blip.AddComponent<DestroyAfterPlay>();
        // As a prefab the blip is out of the scene, so the engine's load pass does not play it,
        // even though it is set to play on awake.
        Engine.MakePrefab(blip);
        return blip;
    }

    static Typing Typed(string name, string words, float x, float y, bool alive, params GameObject[] next)
    {
        // The label starts with empty text; the click sound is a separate object at the same
        // place, 0.05 seconds long and not played on awake.
        var typing = Hub(Label(name, x, y, "")).AddComponent<Typing>();
        typing.words = words;
        typing.typingSpeed = 5;
        typing.delay = 0.2f;
        typing.alive = alive;
        typing.sound = Make(name + " Click", x, y);
        Source(typing.sound, 0.05f, false);
        typing.next.AddRange(next);
        return typing;
    }

    /// <summary>A black rectangle that scales its width from one value to another.</summary>
    static RectangleMovement Wipe(string name, float from, float to, int form, bool alive, params GameObject[] next)
    {
        // A height of 30 is more than the field's 24; the width starts at from and target holds
        // to, so the intro wipe starts 40 wide with a target width of 0.
        var wipe = Hub(Sprite(name, 0, 0, from, 30, Color.black)).AddComponent<RectangleMovement>();
        wipe.target = new Vector3(to, 30, 1);
        wipe.form = form;
        wipe.alive = alive;
        wipe.next.AddRange(next);
        return wipe;
    }

    static GameObject Camera(Color background)
    {
        var camera = Make("Main Camera", 0, 0, "MainCamera");
        camera.AddComponent<Camera>().backgroundColor = background;
        return camera;
    }

    static AudioSource Source(GameObject go, float length, bool onAwake)
    {
        var source = go.AddComponent<AudioSource>();
        source.clipLength = length;
        source.playOnAwake = onAwake;
        return source;
    }

    static GameObject Label(string name, float x, float y, string text)
    {
        var go = Make(name, x, y);
        go.AddComponent<Text>().text = text;
        return go;
    }

    static GameObject Sprite(string name, float x, float y, float width, float height, Color color, string tag = "Untagged")
    {
        var go = Make(name, x, y, tag);
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<SpriteRenderer>().color = color;
        return go;
    }

    static GameObject Solid(GameObject go, bool trigger = false, float width = 1, float height = 1)
    {
        // Physics.Raycast can hit only non-trigger boxes, and the engine sends trigger messages
        // only for overlapping pairs in which at least one box is a trigger.
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Hub(GameObject go)
    {
        // RestartLevel reads the Delegator in its Start, so the respawn object has to be built
        // through Hub.
        go.AddComponent<Delegator>();
        return go;
    }

    static GameObject Child(GameObject parent, GameObject child)
    {
        // Setting parent keeps the child's world position, angle and scale, so children can be
        // created in world coordinates first.
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
}
