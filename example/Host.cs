// The host: builds the five scenes that Properties.SceneNumber names, as the engine would load them,
// wires their fields and buttons, steps the frames and takes a user's commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

public class Host {
    /// <summary>
    /// Length of one frame in seconds, used for every Engine.Step the host makes; "wait" turns
    /// seconds into a count of these frames, so 0.5 s becomes 30 steps.
    /// </summary>
    public const float Frame = 1f / 60;
    /// <summary>
    /// Index of the scene built last, set by Build and printed in the header of Screen.
    /// </summary>
    public int scene;
    /// <summary>
    /// Set by Build and cleared by Settle, so each freshly built scene gets one extra frame before
    /// it is shown.
    /// </summary>
    bool built;

    /// <summary>
    /// Engine.Clear wipes any objects left in the static engine by an earlier host. Setting
    /// loadScene lets SceneManager.LoadScene rebuild through this host at the end of a Step.
    /// quitRequested is reset because Application is static.
    /// </summary>
    public Host(int firstScene = 0) {
        Engine.Clear();
        Engine.loadScene = Build;
        Application.quitRequested = false;
        Build(firstScene);
        // Runs one frame so the first scene's Start methods have run before Main prints it.
        Settle();
    }

    public static void Main() {
        var host = new Host();
        Console.WriteLine(host.Screen());
        string line;
        // Reads commands until standard input ends or the game calls Application.Quit, which is
        // checked only before each read.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            try {
                host.Run(line);
            } catch (Exception e) {
                // A failing command prints its message and the loop goes on, so a bad index or a
                // missing name does not end the session.
                Console.WriteLine(e.Message);
            }
            // The screen is printed after every line, even after a failed command.
            Console.WriteLine(host.Screen());
        }
    }

    // click NAME [INDEX] | type INDEX TEXT | escape | drag NAME [INDEX] | wait SECONDS
    public void Run(string line) {
        // The limit of 2 keeps the rest of the line whole: "type 0 Ana María" gives "type" and "0
        // Ana María".
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0]) {
            case "click":
                Button button = Find(rest).GetComponent<Button>();
                // A click on a disabled button is silently ignored, but the frame at the end of
                // Run still passes.
                if (button.interactable) button.onClick.Invoke();
                break;
            case "type":
                string[] field = rest.Split(' ', 2);
                // The index counts only active input fields, in the order Active lists them; an
                // index past the end makes ElementAt throw, and Main prints the message.
                InputField input = Active().Select(o => o.GetComponent<InputField>()).Where(f => f != null).ElementAt(int.Parse(field[0]));
                // The text is set before onEndEdit fires, so handlers that read input.text see the
                // new value.
                input.text = field[1];
                input.onEndEdit.Invoke(field[1]);
                break;
            case "escape":
                // The key stays down only for the frame stepped at the end of Run, because
                // Engine.Step clears it.
                Input.keyDown = KeyCode.Escape;
                break;
            case "drag":
                // The press always goes to the first active InteractableDeck, whatever the named
                // target is.
                Active().Select(o => o.GetComponent<InteractableDeck>()).First(d => d != null).OnPointerDown(new PointerEventData());
                GameObject target = Find(rest);
                RectTransform rect = target.GetComponent<RectTransform>();
                // Aims at the centre of a screen rectangle, or at the transform position when
                // there is none; CardPanel at (100, 100) and sized 200 by 300 gives (200, 250).
                Input.mousePosition = rect == null ? target.transform.position : new Vector3(rect.x + rect.width / 2, rect.y + rect.height / 2, 0);
                // One frame with the button held, so the drag sees the new mouse position before
                // the release.
                Engine.Step(Frame);
                // The release is seen in the frame stepped at the end of Run.
                Input.mouseButtonUp = true;
                break;
            case "wait":
                // Steps one frame fewer than asked, because Run always steps one more: "wait 0.5"
                // rounds to 30 frames, so 29 steps here plus the final one; "wait 0" still passes
                // one frame.
                for (int i = (int)Math.Round(float.Parse(rest, CultureInfo.InvariantCulture) / Frame); i > 1; i--) Engine.Step(Frame);
                break;
            default:
                // Thrown before any step, so an unknown command lets no time pass.
                throw new ArgumentException("unknown command: " + line);
        }
        Engine.Step(Frame);
        // A scene requested during that frame has just been built by Engine.Step, so Settle gives
        // it its starting frame.
        Settle();
    }

    // A scene that was just built starts before it is shown, as in the engine.
    void Settle() {
        // A loop rather than one step: if the settling frame loads yet another scene, Build sets
        // built again and that scene is settled as well.
        while (built) {
            built = false;
            Engine.Step(Frame);
        }
    }

    // The active objects in order, children after their parent.
    public IEnumerable<GameObject> Active() {
        // An inactive object hides its whole subtree, so its children are skipped even if they are
        // active themselves.
        IEnumerable<GameObject> Walk(GameObject go) => go.activeSelf
            ? new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Walk(t.gameObject)))
            : Enumerable.Empty<GameObject>();
        // Roots come in creation order. ToList takes the roots before the walk starts. Prefabs are
        // not in Engine.objects, so they never appear.
        return Engine.objects.Where(o => o.transform.parent == null).ToList().SelectMany(Walk);
    }

    // "NAME" or "NAME INDEX": the index picks one among active objects of that name.
    public GameObject Find(string nameAndIndex) {
        string[] words = nameAndIndex.Split(' ');
        // A last word that parses as a number is taken as the index, so "Basic 1" is the second
        // active Basic. A name made of several words, like "Deck Content", needs no index.
        bool indexed = words.Length > 1 && int.TryParse(words[^1], out _);
        string name = indexed ? string.Join(" ", words[..^1]) : nameAndIndex;
        // An index past the end, or a negative one, gives null and so the exception; without an
        // index the first match is used.
        return Active().Where(o => o.name == name).ElementAtOrDefault(indexed ? int.Parse(words[^1]) : 0)
            ?? throw new ArgumentException("no active object named " + nameAndIndex);
    }

    /// <summary>
    /// Prints one line per active object, indented two spaces per ancestor, followed by the states
    /// the host can read from its components.
    /// </summary>
    public string Screen() {
        var screen = new StringBuilder($"== scene {scene} ==\n");
        foreach (GameObject go in Active()) {
            var parts = new List<string> { go.name };
            // An empty text is left off, so blank labels show only their names.
            if (go.GetComponent<Text>() is Text text && text.text != "") parts.Add($"\"{text.text}\"");
            if (go.GetComponent<Image>()?.sprite is Sprite sprite) parts.Add($"[{sprite.name}]");
            if (go.GetComponent<InputField>() is InputField field) parts.Add($"field \"{field.text}\"" + (field.touchScreenKeyboard?.active == true ? " (keyboard)" : ""));
            if (go.GetComponent<Button>() is Button button) parts.Add(button.interactable ? "(button)" : "(button, disabled)");
            if (go.GetComponent<Animation>()?.playedClip is string clip) parts.Add("anim " + clip);
            if (go.GetComponent<VideoPlayer>() is VideoPlayer video) parts.Add(video.isPlaying ? "video playing" : "video stopped");
            if (go.GetComponent<AudioSource>() is AudioSource audio) {
                parts.Add("volume " + audio.volume.ToString(CultureInfo.InvariantCulture));
                parts.AddRange(audio.played.Select(s => "plays " + s));
                // Played sounds are cleared once printed, so each shows on exactly one screen;
                // calling Screen twice loses them the second time.
                audio.played.Clear();
            }
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            screen.Append(' ', depth * 2).AppendLine(string.Join(" ", parts));
        }
        return screen.ToString();
    }

    void Build(int n) {
        scene = n;
        built = true;
        // The array order gives the scene numbers: 0 Intro, 1 Menu, 2 Game, 3 Custom, 4 AllCards.
        // Any other number throws IndexOutOfRangeException.
        new Action[] { Intro, Menu, Game, Custom, AllCards }[n]();
    }

    static GameObject Obj(string name, Component parent = null, bool active = true) {
        var go = new GameObject(name);
        // Passing false keeps the new object at its parent's position; the GameObject constructor
        // has already registered it with the engine.
        go.transform.SetParent(parent?.transform, false);
        // An object made inactive is left out of Active and does not Start until it is activated.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Component parent = null, bool active = true) where T : Component =>
        Obj(name, parent, active).AddComponent<T>();

    static Button Click(Component on, Action handler) {
        // The button sits on the given object itself, so clicking that object's name triggers it.
        Button button = on.gameObject.AddComponent<Button>();
        button.onClick.AddListener(handler);
        return button;
    }

    /// <summary>
    /// Unlike the other overload, this one makes a new child that carries only the button.
    /// </summary>
    static Button Click(string name, Component parent, Action handler) => Click(Obj(name, parent).transform, handler);

    static Animation Clips(Component on, params (string name, float length)[] clips) {
        Animation animation = on.gameObject.AddComponent<Animation>();
        // Each clip is stored under its own name with its length in seconds.
        foreach (var (name, length) in clips) animation.AddClip(new AnimationClip { name = name, length = length }, name);
        return animation;
    }

    static CardViz Card(GameObject go) {
        CardViz viz = go.AddComponent<CardViz>();
        // The image goes on the same object as the CardViz, which is what Screen reads to show the
        // card's sprite.
        viz.image = go.AddComponent<Image>();
        return viz;
    }

    static DescriptionShower Description() {
        // A root object that starts inactive.
        DescriptionShower shower = Add<DescriptionShower>("Description", null, false);
        shower.description = shower.gameObject.AddComponent<Text>();
        return shower;
    }

    static void Sound(Component parent, AudioSource source) {
        SoundToggler toggler = Add<SoundToggler>("Sound", parent);
        toggler.soundOnImage = Add<Image>("SoundOn", toggler);
        toggler.soundOffImage = Add<Image>("SoundOff", toggler);
        // The menu passes its Music object here, while the game passes the controller's own
        // AudioSource.
        toggler.source = source;
        Click(toggler, toggler.OnClick);
    }

    void Intro() {
        StartGameCanvas intro = Add<StartGameCanvas>("Intro");
        intro.player = Add<VideoPlayer>("IntroVideo", intro);
    }

    void Menu() {
        MainMenu menu = Add<MainMenu>("Menu");
        Clips(menu, ("MenuOpen", 0.5f));
        Click("Basic", menu, menu.OnBasicModeClick);
        Click("Classic", menu, menu.OnClassicModeClick);
        Click("Master", menu, menu.OnMasterModeClick);
        Click("Custom", menu, menu.OnPersonalizedClick);
        Click("AllCards", menu, menu.OnAllCardsButtonClick);
        Click("Tutorial", menu, menu.OnTutorialClick);
        Sound(menu, Add<AudioSource>("Music"));
        // Made after the menu, so that the menu sees Escape while the tutorial is still open.
        menu.tutorialPanel = Add<TutorialPanel>("TutorialPanel", null, false);
        // The panel holds its own object as the one to show or hide.
        menu.tutorialPanel.tutorialPanel = menu.tutorialPanel.gameObject;
        Click("CloseTutorial", menu.tutorialPanel, menu.tutorialPanel.ClosePanel);
    }

    void Game() {
        Camera.main = Add<Camera>("Camera");
        // Placed 10 units back, so ScreenToWorldPoint returns points at z = -10 plus the given z.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        GameController controller = Add<GameController>("Game");
        controller.myCanvas = Add<Canvas>("Canvas");
        controller.kingDrawSound = new AudioClip { name = "KingSound" };
        Sound(controller, controller.gameObject.AddComponent<AudioSource>());

        DeckViz deck = controller.deckViz = Add<DeckViz>("Deck");
        deck.controller = controller;
        Click(deck, deck.OnClick);
        foreach (int size in new[] { 12, 25, 37, 50, 62, 75, 87, 100 }) {
            // Sets the public fields card12 to card100 by name. A size with no matching field
            // makes GetField return null, and SetValue then throws.
            typeof(DeckViz).GetField("card" + size).SetValue(deck, Add<Image>("Stack" + size, deck));
        }
        deck.numberOfCardsText = Add<Text>("Count", Obj("CountBadge", deck).transform);

        InteractableDeck pile = Add<InteractableDeck>("DrawPile", deck);
        pile.controller = controller;
        // A root object, not a child of the deck; the drag command measures its rectangle.
        pile.cardContainer = Obj("CardPanel");
        RectTransform rect = pile.cardContainer.AddComponent<RectTransform>();
        (rect.x, rect.y, rect.width, rect.height) = (100, 100, 200, 300);
        DraggableCard draggable = Add<DraggableCard>("DraggableCard");
        draggable.cardViz = Card(draggable.gameObject);
        draggable.myAnimation = Clips(draggable, ("CardBobbing", 1f), ("CardDrawn", 1f / 6));
        // The card is unregistered at once, so it never starts or shows. Only copies made by
        // Instantiate run.
        pile.draggableCardPrefab = Engine.Prefab(draggable.gameObject);

        // Placed inside CardPanel, so it sits under the card container in the printed tree.
        CardViz shown = controller.activeCardVisualization = Card(Obj("ShownCard", pile.cardContainer.transform));
        shown.descriptionShower = Description();
        Click(shown, shown.OnClick);
        CardDrawAnimator animator = controller.cardDrawAnimator = Add<CardDrawAnimator>("CardDraw");
        Clips(animator, ("CardDrawAnimation", 1f / 3));
        animator.deckVizObject = deck.gameObject;
        // The drawn card starts hidden under the animator.
        animator.cardVizObject = Card(Obj("DrawnCard", animator, false)).gameObject;

        NameShower names = controller.nameShower = Add<NameShower>("NameShower");
        names.controller = controller;
        names.nameText = Add<Text>("Name", names);
        names.icon = Add<Image>("Icon", names);
        // 10/60 s is exactly 10 frames.
        names.myAnimation = Clips(names, ("NextNameShow", 0.25f), ("NextNameFade", 10f / 60));
        CurrentNameShower current = controller.currentNameShower = Add<CurrentNameShower>("CurrentName");
        current.iconL = Add<Image>("IconL", current);
        current.playerName = Add<Text>("Name", current);
        current.iconR = Add<Image>("IconR", current);
        current.myAnimation = Clips(current, ("CurrentNameOpen", 1f / 3), ("CurrentNameClose", 1f / 3));

        NameInputPanel panel = controller.playerNamesInputPanel = Add<NameInputPanel>("NamesPanel");
        panel.inputsContainer = Obj("NameInputs", panel);
        // The AddName button is a child of inputsContainer, so it is listed among the name inputs.
        Click("AddName", panel.inputsContainer.transform, panel.AddNameInput);
        panel.confirmButton = Click("Confirm", panel, panel.ConfirmNames);
        panel.skipButton = Click("Skip", panel, panel.SkipNameInput);
        NameInput input = Add<NameInput>("NameInput");
        input.playerIcon = Add<Image>("Icon", input);
        input.inputField = Add<InputField>("Field", input);
        input.removeButton = Click("Remove", input, input.OnRemoveClicked);
        panel.nameInputPrefab = Engine.Prefab(input.gameObject);

        CrownShowerPanel crowns = controller.crownShowerPanel = Add<CrownShowerPanel>("Crowns");
        CrownShower crown = Add<CrownShower>("Crown");
        Clips(crown, ("CrownAnimator", 0.5f));
        crown.lightedUpCrownImage = Add<Image>("LitCrown", crown, false);
        crowns.crownShowerPrefab = Engine.Prefab(crown.gameObject);

        // Hidden until the game opens it.
        GameOverPanel over = controller.gameOverPanel = Add<GameOverPanel>("GameOver", null, false);
        over.panelAnimation = Clips(over, ("OpenGameOverPanel", 0.5f), ("CloseGameOverPanel", 0.5f), ("OpenShining", 0.25f), ("CloseShining", 0.25f));
        over.currentCardViz = Card(Obj("GameOverCard", over));
        over.keepPlayingText = Add<Text>("KeepPlaying", over);
        over.keepPlayingText.text = "¿Seguir jugando?";
        over.continueButton = Click("Continue", over, over.ClosePanel);
        Click("Exit", over, controller.ExitGame);

        ExitGameButton exit = Add<ExitGameButton>("ExitOptions");
        Clips(exit, ("OpenIngameOptionsAnimation", 0.25f), ("CloseIngameOptionsAnimation", 0.25f));
        Click("Leave", exit, exit.OnExitGameClick);
        Click("CancelExit", exit, exit.OnCancelExitClick);
        Click("ConfirmExit", exit, exit.OnConfirmExitGameClick);
    }

    void Custom() {
        PersonalizationScreen screen = Add<PersonalizationScreen>("Personalization");
        Clips(screen, ("WarningOpen", 0.25f), ("WarningClose", 0.25f));
        Click("Back", screen, screen.OnBackButtonClick);
        DescriptionShower description = Description();

        // The deck starts before AllCardsViz adds the king to it.
        CompressedDeckViz deck = screen.compressedDeck = Add<CompressedDeckViz>("Deck Content");
        deck.personalizationScreen = screen;
        deck.cardDescriptionShower = description;
        deck.cardCountText = Add<Text>("CardCount", screen);
        // The deck keeps the button's GameObject, not the Button component.
        deck.startGameButton = Click("StartGame", screen, screen.OnStartGameClicked).gameObject;
        deck.lowCardNumberWarning = Obj("LowCardWarning", screen);
        CompressedCardViz compressed = Add<CompressedCardViz>("CompressedCard");
        compressed.cardViz = Card(compressed.gameObject);
        Click(compressed, compressed.cardViz.OnClick);
        compressed.countText = Add<Text>("Count", compressed);
        Click("Remove", compressed, compressed.OnCardRemoveClick);
        deck.compressedCardPrefab = Engine.Prefab(compressed.gameObject);

        // Made after the deck, so its Start runs later within the same frame.
        AllCardsViz all = Add<AllCardsViz>("AllCards");
        all.personalizationScreen = screen;
        all.cardDescriptionShower = description;
        CardAdder adder = Add<CardAdder>("CardAdder");
        adder.cardViz = Card(adder.gameObject);
        Click(adder, adder.cardViz.OnClick);
        Click("Add", adder, adder.OnAddCardClicked);
        all.prefabCardAdder = Engine.Prefab(adder.gameObject);

        HistoryViz history = Add<HistoryViz>("History");
        HistoryDeckViz saved = Add<HistoryDeckViz>("HistoryDeck");
        saved.numberOfCards = saved.gameObject.AddComponent<Text>();
        Click(saved, saved.OnHistoryDeckClick);
        history.deckVizPrefab = Engine.Prefab(saved.gameObject);
    }

    void AllCards() {
        AllCardsPanel panel = Add<AllCardsPanel>("AllCardsPanel");
        panel.myAnimation = Clips(panel, ("OpenDescription", 0.25f));
        panel.allCardsGrid = Obj("Grid", panel);
        // Hidden until a card is selected.
        panel.selectedCardViz = Card(Obj("SelectedCard", panel, false));
        Click(panel.selectedCardViz, panel.selectedCardViz.OnClick);
        panel.selectedCardDescription = Add<Text>("SelectedDescription", panel);
        Click("Back", panel, panel.OnBackButtonClicked);
        SelectableCard selectable = Add<SelectableCard>("SelectableCard");
        selectable.cardViz = Card(selectable.gameObject);
        selectable.selectedIndicator = Add<Image>("Selected", selectable, false);
        Click(selectable, selectable.OnClick);
        panel.prefabSelectableCard = Engine.Prefab(selectable.gameObject);
    }
}
