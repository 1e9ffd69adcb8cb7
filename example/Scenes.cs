// The host's part: builds the scenes Menu and GameScene as the Unity editor would have them,
// with their objects, components, inspector values and prefabs. Sounds and textures are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly string[] SoundNames = { "spear", "boulder", "boulder-break", "cry1", "cry2", "cry3", "cry4", "cry5", "cry6", "gameover", "block", "recruit", "blade", "blade-break", "whoosh", "click", "hover", "impact" };

    public static void Register()
    {
        // The array index is the layer number: Default 0, CapturedPlayer 1, UncapturedPlayer 2. It
        // must be set before any scene is built, because Unit looks layers up and an unknown name
        // gives -1.
        LayerMask.Names = new[] { "Default", "CapturedPlayer", "UncapturedPlayer" };
        // The builders run when Engine loads a scene of that name, so these keys are the names
        // SceneManager.LoadScene accepts.
        Engine.Scenes["Menu"] = Menu;
        Engine.Scenes["GameScene"] = GameScene;
    }

    static void Menu()
    {
        Camera();
        MusicController music = Add<MusicController>("MusicController");
        // All five audio sources sit on the music object: a 2 s intro, a looping 90 s track, and
        // sources with no clip, whose Play prints nothing.
        music.MusicIntro = Source(music.gameObject, "intro", 2, false);
        music.Music = Source(music.gameObject, "music", 90, true);
        music.Sounds = Source(music.gameObject, null, 0, false);
        music.sounds = SoundNames.Select(n => Clip(n, 1)).ToArray();
        music.LoopSounds = Enumerable.Range(0, 3).Select(i => Source(music.gameObject, null, 0, true)).ToArray();
        CursorController cursor = Add<CursorController>("CursorController");
        cursor.DefaultCursor = new Texture2D(64, 64) { name = "default" };
        cursor.PressedCursor = new Texture2D(64, 64) { name = "pressed" };

        Canvas settingsCanvas = Canvas("SettingsCanvas", null, true);
        SettingsController settings = settingsCanvas.gameObject.AddComponent<SettingsController>();
        settings.SettingsButton = Button("Settings", settingsCanvas.transform, settings.OpenSettings).gameObject;
        settings.SettingsPanel = Make("SettingsPanel", settingsCanvas.transform);
        // The panel starts inactive, so Find and Click can't reach its buttons and sliders until
        // something activates it.
        settings.SettingsPanel.SetActive(false);
        Transform panel = settings.SettingsPanel.transform;
        settings.BackToMenu = Button("BackToMenu", panel, settings.MainMenu);
        Button("Quit", panel, settings.QuitGame);
        VolumeController volume = settingsCanvas.gameObject.AddComponent<VolumeController>();
        // The wrapper drops the slider's value, and the handler is called with none.
        volume.SoundSlider = Slider("SoundSlider", panel, volume.UpdateVolume);
        volume.SoundText = Text("SoundText", panel);
        volume.MusicSlider = Slider("MusicSlider", panel, volume.UpdateMusicVolume);
        volume.MusicText = Text("MusicText", panel);

        GUI gui = Add<GUI>("GUI");
        gui.SettingsCanvas = settingsCanvas;
        gui.StartUI = Canvas("StartUI", gui.transform, true);
        // The title is text with TitleButtonSound but no Button, so show lists it as text, and
        // click on it invokes no onClick.
        Text("Title", gui.StartUI.transform, "Chain").gameObject.AddComponent<TitleButtonSound>();
        Button("Start", gui.StartUI.transform, gui.StartGame);
        Button("Credits", gui.StartUI.transform, gui.OpenCredits);
        Button("Tutorial", gui.StartUI.transform, gui.OpenTutorial);
        // The credits and tutorial canvases start disabled: show prints them as off with nothing
        // under them, and click refuses their buttons.
        gui.CreditsCanvas = Canvas("CreditsCanvas", gui.transform, false);
        Text("CreditsText", gui.CreditsCanvas.transform, "Made with Unity");
        Button("Link", gui.CreditsCanvas.transform, () => gui.OpenLink("https://example.com/"));
        Button("CloseCredits", gui.CreditsCanvas.transform, gui.CloseCredits);
        gui.TutorialCanvas = Canvas("TutorialCanvas", gui.transform, false);
        Transform tutorial = gui.TutorialCanvas.transform;
        GameObject pages = Make("TutorialPages", tutorial);
        pages.AddComponent<Animator>();
        TutorialAnimation animation = pages.AddComponent<TutorialAnimation>();
        // Five SpriteRenderer children, Page0 to Page4, sit under the pages object; AllImages
        // holds their transforms in that order.
        pages.AddComponent<TutorialSwitcher>().AllImages = Enumerable.Range(0, 5).Select(i => Add<SpriteRenderer>("Page" + i, pages.transform).transform).ToArray();
        Button("Next", tutorial, animation.IncreaseTutorialPicture);
        Button("Previous", tutorial, animation.DecreaseTutorialPicture);
        Button("CloseTutorial", tutorial, gui.CloseTutorial);
    }

    static void GameScene()
    {
        Camera().AddComponent<CameraShake>();
        Transform root = Make("Game").transform;
        PlayerController players = Add<PlayerController>("Players", root);
        players.Speed = 0.1f;
        Transform spawners = Make("Spawners", root).transform;
        PlayerSpawner playerSpawner = Add<PlayerSpawner>("PlayerSpawner", spawners);
        ObstacleSpawner obstacleSpawner = Add<ObstacleSpawner>("ObstacleSpawner", spawners);
        // The level's edge lies beyond the screen, where moving obstacles are first warned of; the screen is where they enter.
        foreach ((string tag, float width, float height) in new[] { ("LevelTrigger", 26f, 18f), ("ExclamationMarkTrigger", 17.8f, 10f) })
        {
            BoxCollider2D trigger = Add<BoxCollider2D>(tag);
            trigger.size = new Vector2(width, height);
            trigger.gameObject.tag = tag;
        }
        ScoreController score = Add<ScoreController>("ScoreController");
        // The game-over canvas starts disabled, so Retry, Score and HighScore are hidden and can't
        // be clicked until it is enabled.
        Canvas over = Canvas("GameOverCanvas", null, false);
        GameOverCanvas gameOver = over.gameObject.AddComponent<GameOverCanvas>();
        gameOver.GameOCanvas = over;
        gameOver.spawner = spawners.gameObject;
        score.Score = Text("Score", over.transform);
        score.HighScore = Text("HighScore", over.transform);
        Button("Retry", over.transform, () => gameOver.OpenGameOverCanvas(false));
        players.GC = gameOver;
        players.PS = playerSpawner;
        // Two captured units start the chain, at x 0 and -2; both are named Unit, so Find reaches
        // only the first active one.
        players.Players = new List<GameObject> { Unit("Unit", players.transform, 0, true), Unit("Unit", players.transform, -2, true) };

        Transform prefabs = Make("Prefabs").transform;
        // Everything under Prefabs is inactive in the hierarchy, so it neither wakes, ticks nor
        // collides. Clone detaches each copy's root, so a copy can be live even though its
        // template is not.
        prefabs.gameObject.SetActive(false);
        GameObject knight = Unit("Knight", prefabs, 0, false);
        // Child 0 of a fresh unit is its Body, its only child so far.
        Transform armor = Make("Armor", knight.transform.GetChild(0)).transform;
        // Armor ends up with 12 children: Plate0 to Plate10, then Shield at index 11.
        for (int i = 0; i < 11; i++)
        {
            Make("Plate" + i, armor);
        }
        Add<SpriteRenderer>("Shield", armor);
        knight.AddComponent<ProtectsAgainstHit>();
        GameObject scout = Unit("Scout", prefabs, 0, false);
        scout.AddComponent<IncreasesSpeedOnCapture>();
        // The three recruitable templates are all uncaptured, so each has a Rigidbody2D and no
        // CanCapturePlayers.
        playerSpawner.PossiblePlayers = new List<GameObject> { Unit("Unit", prefabs, 0, false), knight, scout };

        FallingObstacle meteor = Add<FallingObstacle>("Meteor", prefabs);
        meteor.TimeToAppear = 6;
        (meteor.ChildObject, meteor.Crater, meteor.Meteor) = Fall(meteor.transform);
        FallingEnemy enemy = Add<FallingEnemy>("FallingEnemy", prefabs);
        enemy.transform.localPosition = new Vector3(4, 2, 0);
        enemy.TimeToAppear = 2;
        (enemy.ChildObject, enemy.Crater, enemy.Meteor) = Fall(enemy.transform);
        obstacleSpawner.PossibleObstacles = new List<GameObject> { meteor.gameObject, Moving("Blade", prefabs), Moving("Boulder", prefabs), Moving("Spear", prefabs), enemy.gameObject };
        // Registered so that Resources.Load of this path returns the template object itself, which
        // stays under the inactive Prefabs.
        Resources.Assets["Prefabs/ExclamationMark"] = Add<SpriteRenderer>("ExclamationMark", prefabs).gameObject;
    }

    static GameObject Camera()
    {
        GameObject camera = Make("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }

    // A unit: a sprite and a box, with its body at child 0; captured ones are in the chain, the others wait to be recruited.
    static GameObject Unit(string name, Transform parent, float x, bool captured)
    {
        GameObject unit = Make(name, parent, x);
        unit.layer = LayerMask.NameToLayer(captured ? "CapturedPlayer" : "UncapturedPlayer");
        unit.AddComponent<SpriteRenderer>();
        unit.AddComponent<BoxCollider2D>();
        // Captured units can capture others. Uncaptured ones get a Rigidbody2D instead, which the
        // stub physics moves by its velocity, zero unless a script sets it.
        if (captured)
        {
            unit.AddComponent<CanCapturePlayers>();
        }
        else
        {
            unit.AddComponent<Rigidbody2D>();
        }
        // Made after all components and before any other child, so Body is child 0.
        Make("Body", unit.transform);
        return unit;
    }

    // What falls: a holder shown when it falls, with the rock and the crater it leaves.
    static (GameObject, GameObject, GameObject) Fall(Transform parent)
    {
        GameObject fall = Make("Fall", parent);
        // The holder starts inactive, and so does the crater inside it, so both show only when a
        // script activates them; the rock is active within the holder.
        fall.SetActive(false);
        GameObject crater = Hazard("Crater", fall.transform, 1.5f);
        crater.SetActive(false);
        return (fall, crater, Add<SpriteRenderer>("Rock", fall.transform).gameObject);
    }

    static GameObject Moving(string name, Transform prefabs)
    {
        MovingObstacleSpawner spawner = Add<MovingObstacleSpawner>(name, prefabs);
        // Mover is a 1 × 1 killing hazard, inactive in the template, and gets its own Rigidbody2D
        // as rb and a Speed of 1.
        spawner.Child = Hazard("Mover", spawner.transform, 1);
        spawner.Child.SetActive(false);
        ObstacleMovement movement = spawner.Child.AddComponent<ObstacleMovement>();
        movement.Speed = 1;
        movement.rb = spawner.Child.GetComponent<Rigidbody2D>();
        GameObject look = Make(name + "Look", spawner.Child.transform);
        // Only the blade's look spins, at Zvalue 360, and only the spear's look is handed to the
        // spawner; the boulder's look gets neither.
        if (name == "Blade")
        {
            look.AddComponent<rotate>().Zvalue = 360;
        }
        if (name == "Spear")
        {
            spawner.SpearObject = look;
        }
        return spawner.gameObject;
    }

    static GameObject Hazard(string name, Transform parent, float size)
    {
        GameObject hazard = Make(name, parent);
        hazard.AddComponent<SpriteRenderer>();
        hazard.AddComponent<Rigidbody2D>();
        // The box is size × size: 1.5 for craters and 1 for movers. Every hazard carries
        // CanKillPlayer.
        hazard.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        hazard.AddComponent<CanKillPlayer>();
        return hazard;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0)
    {
        GameObject g = new GameObject(name);
        // The parent is set first, then the local position, so x is measured from the parent; a
        // null parent makes a root.
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, 0, 0);
        return g;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static Canvas Canvas(string name, Transform parent, bool enabled)
    {
        Canvas canvas = Add<Canvas>(name, parent);
        canvas.enabled = enabled;
        return canvas;
    }

    static Button Button(string name, Transform parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        button.onClick = onClick;
        button.gameObject.AddComponent<ButtonSounds>();
        return button;
    }

    static Slider Slider(string name, Transform parent, Action onChange)
    {
        Slider slider = Add<Slider>(name, parent);
        slider.onValueChanged = value => onChange();
        return slider;
    }

    static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    static AudioSource Source(GameObject g, string clip, float seconds, bool loop)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        // A null name leaves the source without a clip.
        source.clip = clip == null ? null : Clip(clip, seconds);
        source.loop = loop;
        return source;
    }

    /// <summary>
    /// Clips are mono at 44100 Hz, so a clip of s seconds has s × 44100 samples, and
    /// AudioClip.Create gives back a length of s: 90 s becomes 3,969,000 samples and a length of
    /// 90.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
}
