using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, laid out in code as a scene file would lay them out: only the objects that
/// the scripts look up or are wired to, and blank placeholders for the art.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Register(0, "mainMenu", Menu);
        Engine.Register(2, "freeFlyMode", () => Level(0));
        for (int level = 1; level <= 20; level++)
        {
            int n = level;
            Engine.Register(n + 2, "level " + n, () => Level(n));
        }
    }

    static void Menu()
    {
        var menu = new GameObject("menu").AddComponent<menuController>();
        Wire(menu, "loadingImage settingDg helpDg quitDg soundOn soundOff levelSelectionDg menuBtns check playBtn lockText noVideoText modeSelectionDg videoButton");
        Wire(menu, string.Join(" ", Enumerable.Range(2, 19).Select(n => "lockButton" + n)));
        menu.soundOn.AddComponent<Image>();
        menu.soundOff.AddComponent<Image>();
        menu.loadingImage.SetActive(false);
        menu.cars = Enumerable.Range(0, 4).Select(n => new GameObject("car" + n)).ToArray();
        foreach (var car in menu.cars.Skip(1)) car.SetActive(false);
    }

    /// <summary>Level 0 is free flight. Level n has 20 + 10n seconds and n % 10 targets.</summary>
    static void Level(int level)
    {
        var play = new GameObject("play").AddComponent<myPlayController>();
        Wire(play, "Controls controllerDg levelCompleteDg timerText gameOverDg playercar airPlane noOfCarsText levelCompBtn");
        Wire(play, "steeringControls buttonControls pauseDg").ForEach(o => o.SetActive(false));
        Wire(play, "simpleCar0 flyingCar0 simpleCar1 flyingCar1 simpleCar2 flyingCar2 simpleCar3 flyingCar3").ForEach(o => o.SetActive(false));
        play.levelTime = 20 + 10 * level;
        play.carToBeDestroy = level % 10;
        foreach (var name in "race brake muzzle Flight instruction door".Split(' ')) new GameObject(name);

        var car = play.playercar;
        car.tag = play.airPlane.tag = "Player";
        car.transform.eulerAngles = new Vector3(0, 90, 0);
        car.AddComponent<AudioSource>();
        var gun = car.AddComponent<EVP.myCar>();
        gun.bullet = new GameObject("bullet");
        gun.fireSound = new AudioClip { name = "fire" };
        car.AddComponent<test>().GameOverReason = new GameObject("GameOverReason");
        new GameObject("Base", typeof(Collider));

        new GameObject("finish", typeof(Collider));
        var speedUp = new GameObject("speedUp", typeof(Collider)) { tag = "speedUp" };
        speedUp.transform.position = new Vector3(0, 0, 20);
        new GameObject("fly", typeof(Collider), typeof(flyInstructions)) { tag = "fly" }.GetComponent<flyInstructions>().enabled = false;

        new GameObject("needle", typeof(RectTransform), typeof(Image));
        new GameObject("minimap", typeof(MapCanvasController));

        var mover = new GameObject("mover", typeof(Animator), typeof(myTest)).GetComponent<myTest>();
        mover.speed = 2;
        mover.target = new GameObject("target").transform;
        mover.target.position = new Vector3(0, 0, 10);

        // The follower keeps to the speed-up pickup, which the car destroys on touching it.
        new GameObject("follower", typeof(CubeFollower)).GetComponent<CubeFollower>().cube = speedUp.transform;
    }

    /// <summary>Makes an object for each named field of the script, named as the field, and wires it.</summary>
    static List<GameObject> Wire(object script, string fields)
    {
        var made = new List<GameObject>();
        foreach (var name in fields.Split(' '))
        {
            var field = script.GetType().GetField(name);
            var type = field.FieldType;
            var gameObject = type == typeof(GameObject) ? new GameObject(name) : new GameObject(name, typeof(RectTransform), type);
            field.SetValue(script, type == typeof(GameObject) ? gameObject : gameObject.components.First(type.IsInstanceOfType));
            made.Add(gameObject);
        }
        return made;
    }
}
