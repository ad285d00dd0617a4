// The game's three scenes and their assets, built in code as Unity would load them from its scene
// files. Each object is named after the field that holds it; values are plain made-up ones and
// sprites and textures are blank placeholders.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Used both as an object's layer and as the mask 1 &lt;&lt; 9 = 512. Raycast in Components.cs
    /// tests (1 &lt;&lt; layer) &amp; mask, so that mask matches only objects put on this layer.
    /// </summary>
    const int WallLayer = 9;

    /// <summary>
    /// The parent is set before the position, so x, y and z are offsets from the parent. An object
    /// made without a parent takes them as world coordinates.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The component is added after the active state is set, so it can land on an object that
    /// starts inactive.
    /// </summary>
    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent = null, bool active = true) { return Make<Text>(name, parent, active); }
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// The Image is a second component on the same object. The two sprites are named after the
    /// button, for example "soundsButtonOn" and "soundsButtonOff".
    /// </summary>
    static ImgButton Toggle(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        ImgButton button = go.AddComponent<ImgButton>();
        button.image = go.AddComponent<Image>();
        button.onSprite = Blank(name + "On");
        button.offSprite = Blank(name + "Off");
        return button;
    }

    /// <summary>
    /// The MainCamera tag is what Camera.main looks for, together with an enabled camera on an
    /// active object. The camera object is never parented.
    /// </summary>
    static Camera MainCamera(float x, float y, float z)
    {
        GameObject go = Make("Main Camera", null, true, x, y, z);
        go.tag = "MainCamera";
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// Returns the object it was given so calls can chain. The size is in local units, and Raycast
    /// scales it by the object's lossyScale.
    /// </summary>
    static GameObject Box(GameObject go, Vector3 size)
    {
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    // A car body with its four wheel colliders and wheel meshes.
    static CarControl Car(GameObject car, float motorMax, float maxSpeed)
    {
        // The body box is 2 by 1.5 by 4, so its front face is 2 units ahead of the car's origin.
        // All eight wheel objects sit at the car's local origin.
        car.AddComponent<Rigidbody>();
        CarControl control = Box(car, new Vector3(2, 1.5f, 4)).AddComponent<CarControl>();
        control.motorMax = motorMax;
        control.maxSpeed = maxSpeed;
        control.wheelFL = Make<WheelCollider>("wheelFL", car);
        control.wheelFR = Make<WheelCollider>("wheelFR", car);
        control.wheelBL = Make<WheelCollider>("wheelBL", car);
        control.wheelBR = Make<WheelCollider>("wheelBR", car);
        control.flWheel = Make("flWheel", car);
        control.frWheel = Make("frWheel", car);
        control.blWheel = Make("blWheel", car);
        control.brWheel = Make("brWheel", car);
        return control;
    }

    public static void Register(string adsUrl, string backscreenUrl)
    {
        // Assets: the player's cars in Resources, and the prefabs that the scenes name.
        for (int i = 0; i < 4; i++)
        {
            // All four cars share the object name "PlayerCar" and are told apart only by the asset
            // name "Player0" to "Player3". Car i gets motorMax 10 + 2i and maxSpeed 80 + 10i: 10
            // and 80 for the first, 16 and 110 for the last.
            GameObject player = Make("PlayerCar");
            player.AddComponent<AudioSource>();
            player.AddComponent<CarSound>();
            Car(player, 10 + 2 * i, 80 + 10 * i).GetComponent<Rigidbody>().isKinematic = true;
            PlayerCar car = player.AddComponent<PlayerCar>();
            car.torqueInput = TorqueInput.Stop;
            car.red = Make<LensFlare>("red", player);
            car.blue = Make<LensFlare>("blue", player);
            // Sits 1 unit up and 0.2 forward inside the body box.
            car.insideCamera = Make("insideCamera", player, true, 0, 1, 0.2f).transform;
            // Same mask as the AI sensors: only the wall in the City scene is on WallLayer.
            car.resetLayer = 1 << WallLayer;
            car.maxDistance = 250;
            Host.Asset(player, "Player" + i);
        }
        // Both banners in this prefab are marked as backscreen, with ids 1 and 2. The lone banner
        // in the Garage scene keeps the component's defaults.
        GameObject preClose = Make("PreCloseWindow");
        preClose.AddComponent<PrecloseActions>();
        for (int id = 1; id <= 2; id++)
        {
            GameObject banner = Make("IASBanner" + id, preClose);
            banner.AddComponent<RawImage>();
            IASBanner ias = banner.AddComponent<IASBanner>();
            ias.IsBackscreen = true;
            ias.Id = id;
        }
        Host.Asset(preClose);
        GameObject bullet = Make("Bullet");
        Box(bullet, new Vector3(0.1f, 0.1f, 0.3f)).AddComponent<Bullet>().speed = 20;
        Host.Asset(bullet);
        // Host.Asset returns the object it was given, so the explosion can still be set up after
        // it is registered.
        GameObject explosion = Host.Asset(Make("Explosion"));
        explosion.AddComponent<Destroy_By_Time>().lifeTime = 1;

        // Each scene builder is a lambda that captures preClose, bullet and explosion. Every build
        // of a scene therefore refers to the same asset objects made once in Register.
        Host.Scene("Start", () =>
        {
            MainCamera(0, 0, -10);
            GameManager manager = Make<GameManager>("GameManager");
            manager.introMessage = "Chief: a robber hides in one of these cars. Pull them over with the siren.";
            manager.BundleId = "com.example.policecar";
            manager.PreCloseWindow = preClose;
            // The ?? keeps the GameManager's own URL when the option was not given on the command
            // line.
            manager.JsonUrl = adsUrl ?? manager.JsonUrl;
            manager.IasStaticAds = backscreenUrl ?? manager.IasStaticAds;
            manager.forAI = new CamDetails { distance = 12, height = 6, farClipPlane = 300 };
            manager.forPlayer = new[] { new CamDetails { distance = 8, height = 3, farClipPlane = 400 } };
            AdMob_Manager ads = Make<AdMob_Manager>("AdMob_Manager");
            ads.bannerID = "banner-unit";
            ads.interstitialID = "interstitial-unit";
            GameObject loading = Make("Loading");
            loading.AddComponent<Canvas>();
            loading.AddComponent<SetCanvasCamera>();
            loading.AddComponent<LoadingScript>();
            GameObject music = Make("MainAudio");
            music.AddComponent<AudioSource>();
            music.AddComponent<MainAudio>();
        });

        Host.Scene("Garage", () =>
        {
            MainCamera(0, 2, -10);
            GarageUIElements ui = Make<GarageUIElements>("GarageUIElements");
            // Only the levels view starts active. The car view and settings view, and everything
            // under them, start hidden.
            ui.lavelsView = Make("lavelsView", ui.gameObject);
            ui.carView = Make("carView", ui.gameObject, false);
            ui.settingsView = Make("settingsView", ui.gameObject, false);
            ui.carLock = Make("carLock", ui.carView);
            ui.carLockText = Label("carLockText", ui.carLock);
            // These bars and the gun label are children of carView, so they are hidden while
            // carView is inactive.
            ui.parameters = new CarParameters
            {
                acceleration = Make<Image>("acceleration", ui.carView),
                topSpeed = Make<Image>("topSpeed", ui.carView),
                handling = Make<Image>("handling", ui.carView),
                armor = Make<Image>("armor", ui.carView),
                gunName = Label("gunName", ui.carView)
            };
            ui.soundsButton = Toggle("soundsButton", ui.settingsView);
            ui.controlButton = Toggle("controlButton", ui.settingsView);

            GarageButtons buttons = Make<GarageButtons>("GarageButtons");
            // Empty marker objects. forCarView is placed exactly where the camera starts, (0, 2,
            // -10), and forLevelsView further back and higher, at (0, 4, -20).
            buttons.forCarView = Make("forCarView", null, true, 0, 2, -10).transform;
            buttons.forLevelsView = Make("forLevelsView", null, true, 0, 4, -20).transform;
            buttons.cars = new List<ViewCar>();
            string[] guns = { "Pistol", "Shotgun", "Rifle", "Minigun" };
            // Every stat stays between 0 and 1: car 0 gets 0.4, 0.5, 0.6 and armor 0, and car 3
            // gets 1.0, 0.95, 0.9 and armor 1.
            for (int i = 0; i < 4; i++)
            {
                ViewCar car = Make<ViewCar>("Car" + i, buttons.gameObject);
                car.acceleration = 0.4f + 0.2f * i;
                car.topSpeed = 0.5f + 0.15f * i;
                car.handling = 0.6f + 0.1f * i;
                car.armor = i / 3f;
                car.gunName = guns[i];
                buttons.cars.Add(car);
            }

            PopUp popUp = Make<PopUp>("PopUp");
            popUp.Title = Label("Title", popUp.gameObject);
            popUp.Message = Label("Message", popUp.gameObject);
            GameObject banner = Make("IASBanner");
            banner.AddComponent<RawImage>();
            banner.AddComponent<IASBanner>();

            // The bullet pool sits at the guns' origin with its muzzle 1 unit ahead. The catcher's
            // 4 by 4 by 1 box starts at z 29.5, about 28.5 units beyond the muzzle, with the
            // explosion prefab for its hits.
            ui.guns = Make("guns");
            GameObject gun = Make("BulletPool", ui.guns);
            gun.AddComponent<Animator>();
            BulletPool pool = gun.AddComponent<BulletPool>();
            pool.bulletPrefab = bullet;
            pool.bulletPos = Make("bulletPos", gun, true, 0, 0, 1).transform;
            pool.bulletCount = 20;
            GameObject catcher = Make("catcher", ui.guns, true, 0, 0, 30);
            Box(catcher, new Vector3(4, 4, 1)).AddComponent<BulletCollision>().explosion = explosion;
            Make<XScaleModifayer>("XScaleModifayer").calulateStartOnly = true;
        });

        Host.Scene("City", () =>
        {
            // The follow script starts disabled and its arrow hidden, so the camera stays at (0,
            // 30, -30) until something turns them on.
            Camera camera = MainCamera(0, 30, -30);
            SmoothFollow follow = camera.gameObject.AddComponent<SmoothFollow>();
            follow.enabled = false;
            follow.arrow = Make("arrow", camera.gameObject, false);

            RaceManager race = Make<RaceManager>("RaceManager");
            // The intro and the button inside it are both inactive. Activating the intro alone
            // therefore leaves the button hidden, because activeInHierarchy needs both.
            race.intro = Make("intro", null, false);
            race.intro.AddComponent<AudioSource>();
            race.introText = Label("introText", race.intro);
            race.introButton = Make("introButton", race.intro, false);
            race.forIntro = Make("forIntro", null, true, 0, 15, -25).transform;
            race.forLoading = Make("forLoading", null, true, 0, 80, -80).transform;
            // Two start spots, 4 units apart on x and 1 unit above the ground's top face.
            race.playerPositions = new List<Transform> { Make("playerPosition1", null, true, 0, 1, 0).transform, Make("playerPosition2", null, true, -4, 1, 0).transform };
            race.timerText = Label("timerText", null, false);

            GamePlayButtons ui = Make<GamePlayButtons>("GamePlayButtons");
            // Every window is a child of this root and starts inactive except gameUi. steerControl
            // and distanceAndLife sit under gameUi and also start inactive themselves.
            GameObject root = ui.gameObject;
            ui.gameUi = Make("gameUi", root);
            ui.pauseWindow = Make("pauseWindow", root, false);
            ui.gameoveeWindow = Make("gameoveeWindow", root, false);
            ui.wonWindow = Make("wonWindow", root, false);
            ui.carUnlocked = Make("carUnlocked", root, false);
            ui.selectControl = Make("selectControl", root, false);
            ui.steerControl = Make("steerControl", ui.gameUi, false);
            ui.tiltTutorial = Make("tiltTutorial", root, false);
            ui.touchTutorial = Make("touchTutorial", root, false);
            ui.ask = Make("ask", root, false);
            ui.answer = Make("answer", root, false);
            ui.noCar = Make("noCar", root, false);
            ui.distanceAndLife = Make("distanceAndLife", ui.gameUi, false);
            ui.firstLevelIntroText = Make("firstLevelIntroText", root, false);
            // AudioSource in Components.cs calls Play from OnEnable while playOnAwake is set.
            // Clearing it keeps the siren silent until it is played.
            ui.siren = Make<AudioSource>("siren", root);
            ui.siren.playOnAwake = false;
            ui.soundButton = Toggle("soundButton", ui.pauseWindow);
            ui.controlButton = Toggle("controlButton", ui.pauseWindow);
            ui.siren_On = Blank("siren_On");
            ui.siren_Off = Blank("siren_Off");
            // The Button's Image is added and assigned by hand, starting on the siren_On sprite.
            ui.sirenButton = Make<Button>("sirenButton", ui.gameUi);
            ui.sirenButton.image = ui.sirenButton.gameObject.AddComponent<Image>();
            ui.sirenButton.image.sprite = ui.siren_On;
            ui.distanceFill = Make<Image>("distanceFill", ui.distanceAndLife);
            ui.thiefLifeFill = Make<Image>("thiefLifeFill", ui.distanceAndLife);
            ui.experiencePoints = Label("experiencePoints", ui.gameUi);
            // The won window gets an empty message array, not null, and the game-over window gets
            // two messages. Each window gets two blank sprites named after it, such as
            // "wonWindow1" and "wonWindow2", and its lastLevel child starts hidden.
            foreach (GameObject window in new[] { ui.wonWindow, ui.gameoveeWindow })
            {
                bool won = window == ui.wonWindow;
                SetWindowImage image = window.AddComponent<SetWindowImage>();
                image.wonWindow = won;
                image.sprites = new[] { Blank(window.name + "1"), Blank(window.name + "2") };
                image.messages = won ? new string[0] : new[] { "The robber got away.", "Too far behind." };
                image.image = Make<Image>("image", window);
                image.messageText = Label("messageText", window);
                image.won = Make("won", window);
                image.lastLevel = Make("lastLevel", window, false);
            }
            Text fps = Label("fps");
            fps.gameObject.AddComponent<FPSDisplay>().fpsLabel = fps;
            Make<PathScript>("PathScript").Interfaces = new List<Spline> { Make<Spline>("path") };

            // A 1-unit-thick box centred at y -0.5, so its top face is at y 0.
            Box(Make("ground", null, true, 0, -0.5f, 0), new Vector3(400, 1, 400));
            // Spans x 11.5 to 12.5 and y 0 to 4. It is the only object on WallLayer, so the
            // player-reset and AI masks can hit nothing else.
            Box(Make("wall", null, true, 12, 2, 0), new Vector3(1, 4, 400)).layer = WallLayer;
            GameObject lamp = Make("lamp", null, true, 3, 2, 8);
            lamp.tag = "Lamp";
            Box(lamp, new Vector3(0.3f, 4, 0.3f)).AddComponent<Rigidbody>().isKinematic = true;

            for (int i = 1; i <= 3; i++)
            {
                // Car i stands at x -8 + 6i and z 20 + 15i: (-2, 35), (4, 50) and (10, 65). The
                // height 0.75 is half the 1.5-unit body, so each box rests on the ground's top
                // face at y 0.
                GameObject car = Make("Ai" + i, null, true, -8 + 6 * i, 0.75f, 20 + 15 * i);
                car.tag = "Ai";
                Car(car, 6, 50);
                AiControl ai = car.AddComponent<AiControl>();
                // The sensor origin is 2.1 units ahead, just past the body's front face at 2,
                // reaching 10 units and masked to the wall layer like the player's reset.
                ai.rayTransform = Make("ray", car, true, 0, 0, 2.1f).transform;
                ai.sensorLength = 10;
                ai.cornerRayOrigin = 0.8f;
                ai.angle = 20;
                ai.avoidSenstivity = 0.5f;
                ai.layer = 1 << WallLayer;
                ai.aim = Make("aim", car);
                // The trigger child carries the same Ai tag as the car. Its 6 by 2 by 8 box
                // encloses the car's 2 by 1.5 by 4 body.
                GameObject trigger = Make("Ai" + i + "Trigger", car);
                trigger.tag = "Ai";
                Box(trigger, new Vector3(6, 2, 8)).AddComponent<HideIfNotRendered>();
            }
        });
    }
}
