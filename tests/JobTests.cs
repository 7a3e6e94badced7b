/*
 * Drives the example game's scenes through a Host by sending it text commands ("click", "wait",
 * "type", "drag", "escape") and checking the active objects, their labels, sprites, clips and
 * button states, and the scene number. Every test instance points PlayerPrefs at its own temporary
 * file through the PLAYERPREFS_FILE variable, clears DeckManager's static fields, and deletes that
 * file in Dispose. A new Host built in the same test stands for a new run that reads the same
 * saved prefs. Tests run one at a time because the environment variable, those static fields and
 * the Resources folder are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the scenes that example/ builds, from a fresh run with PlayerPrefs of its own.
public class JobTests : IDisposable {
    /// <summary>
    /// A new GUID per instance, and xUnit makes an instance per test, so no two tests ever share
    /// saved prefs.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    public JobTests() {
        // The PlayerPrefs stub reads this variable on every call, so this redirects all reads and
        // writes for the test, including those the game makes.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        // Called before any Host exists, so deck state left by an earlier test cannot leak into
        // this one.
        Restart();
    }

    /// <summary>
    /// If the test never saved a pref the file was never written, and File.Delete does nothing for
    /// a missing file.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    // What a new run of the program starts without: the game's static state.
    static void Restart() {
        // Nulls every static field of DeckManager, public or not. The intro test relies on this so
        // that a card file written after the first load shows up in the next AllCards call.
        foreach (FieldInfo f in typeof(DeckManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(null, null);
    }

    /// <summary>
    /// Shown and Count look only at active objects, so hidden panels count as absent, and names can
    /// repeat, as with the Remove buttons.
    /// </summary>
    static bool Shown(Host h, string name) => h.Active().Any(o => o.name == name);
    static int Count(Host h, string name) => h.Active().Count(o => o.name == name);
    /// <summary>
    /// These helpers read a component from whatever Find returns; numbered names such as "Name 1"
    /// or "HistoryDeck 19" pick one object out of a repeated list.
    /// </summary>
    static string Label(Host h, string name) => h.Find(name).GetComponent<Text>().text;
    static string Sprite(Host h, string name) => h.Find(name).GetComponent<Image>().sprite.name;
    static string Clip(Host h, string name) => h.Find(name).GetComponent<Animation>().playedClip;
    static bool Enabled(Host h, string name) => h.Find(name).GetComponent<Button>().interactable;

    /// <summary>
    /// Host(1) opens on the menu scene; clicking a mode button moves to the game, scene 2, with
    /// Basic's 26-card deck by default.
    /// </summary>
    static Host Game(string mode = "Basic") {
        var h = new Host(1);
        h.Run("click " + mode);
        return h;
    }

    /// <summary>
    /// The card only appears once the draw animation ends; 0.4 seconds is enough, as the draw test
    /// shows.
    /// </summary>
    static void Draw(Host h) {
        h.Run("click Deck");
        h.Run("wait 0.4");
    }

    [Fact]
    public void Intro_PlaysTheVideo_LoadsEveryCard_AndOpensTheMenuAfterFiveSeconds() {
        // With no scene number the Host starts on the intro, scene 0.
        var h = new Host();
        Assert.True(h.Find("IntroVideo").GetComponent<VideoPlayer>().isPlaying);
        Assert.Equal(13, DeckManager.cardSprites.Count);
        // The two waits bracket the five-second mark: at 4.9 seconds the intro is still up, and at
        // 5.1 the menu, scene 1, is loaded.
        h.Run("wait 4.9");
        Assert.Equal(0, h.scene);
        h.Run("wait 0.2");
        Assert.Equal(1, h.scene);
        // A card that shares another's picture still loads.
        string twin = Path.Combine(AppContext.BaseDirectory, "Resources", "Cards", "Card14.json");
        // Resources.Load fills a card from the JSON fields, so this adds a fourteenth card that
        // reuses card1's picture. The finally block removes it so later tests still see 13.
        File.WriteAllText(twin, "{\"id\": 14, \"spriteName\": \"card1\"}");
        try {
            Restart();
            Assert.Equal(14, DeckManager.AllCards().Count);
        } finally {
            File.Delete(twin);
        }
    }

    [Fact]
    public void PresetModes_PlayTheirDeckShuffled_WithACrownPerKing() {
        // Each mode has as many kings as crowns, and its deck size is 13 times half the king
        // count: 13×2=26, 13×4=52, 13×6=78.
        foreach (var (mode, cards, kings) in new[] { ("Basic", 26, 2), ("Classic", 52, 4), ("Master", 78, 6) }) {
            Host h = Game(mode);
            Assert.Equal(2, h.scene);
            Assert.Equal(cards.ToString(), Label(h, "Count"));
            Assert.Equal(kings, Count(h, "Crown"));
            var ids = DeckManager.currentDeck.cards.Select(c => c.id).ToList();
            // An id list still in sorted order would mean the deck was never shuffled.
            Assert.NotEqual(ids.OrderBy(id => id), ids);
        }
    }

    [Fact]
    public void Tutorial_ClosesByButtonOrEscape_AndEscapeQuitsOnlyWhenItIsClosed() {
        var h = new Host(1);
        h.Run("click Tutorial");
        Assert.True(Shown(h, "TutorialPanel"));
        // Escape first closes an open tutorial and must not quit; only an escape with nothing open
        // requests the quit.
        h.Run("escape");
        Assert.False(Shown(h, "TutorialPanel"));
        Assert.False(Application.quitRequested);
        h.Run("click Tutorial");
        h.Run("click CloseTutorial");
        Assert.False(Shown(h, "TutorialPanel"));
        h.Run("escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void Sound_SwitchesOffAndOn_AndTheChoiceLastsAcrossRunsAndIntoTheGame() {
        var h = new Host(1);
        h.Run("click Sound");
        Assert.True(Shown(h, "SoundOff"));
        Assert.False(Shown(h, "SoundOn"));
        Assert.Equal(0, h.Find("Music").GetComponent<AudioSource>().volume);
        // The default of 1 would come back only if the key were missing, so 0 proves the choice
        // was saved to this test's file.
        Assert.Equal(0, PlayerPrefs.GetFloat("soundVolume", 1));
        h = Game();
        Assert.Equal(0, h.Find("Game").GetComponent<AudioSource>().volume);
        // A new Host reads the same prefs file, so the saved off state returns; switching on again
        // gives 0.5, not 1.
        h = new Host(1);
        Assert.True(Shown(h, "SoundOff"));
        h.Run("click Sound");
        Assert.True(Shown(h, "SoundOn"));
        Assert.Equal(0.5f, h.Find("Music").GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Navigation_OpensTheCustomAndAllCardsScreens_AndBackOrEscapeReturnsToTheMenu() {
        var h = new Host(1);
        foreach (var (button, back) in new[] { ("Custom", "click Back"), ("Custom", "escape"), ("AllCards", "click Back"), ("AllCards", "escape") }) {
            h.Run("click " + button);
            // Custom is scene 3 and AllCards is scene 4, and both "click Back" and escape return
            // to scene 1.
            Assert.Equal(button == "Custom" ? 3 : 4, h.scene);
            h.Run(back);
            Assert.Equal(1, h.scene);
        }
    }

    [Fact]
    public void Names_AddAndRemoveFieldsAboveThree_MoveToTheNextEmpty_AndConfirmOnlyWhenAllAreFilled() {
        Host h = Game();
        Assert.Equal(3, Count(h, "NameInput"));
        Assert.Equal("player_icon_2", Sprite(h, "Icon 2"));
        Assert.False(Shown(h, "Remove"));
        // Going above three fields gives every field a Remove button: four after one add. Removing
        // back to three hides them all.
        h.Run("click AddName");
        Assert.Equal(4, Count(h, "Remove"));
        Assert.Equal("player_icon_3", Sprite(h, "Icon 3"));
        h.Run("click Remove 3");
        Assert.Equal(3, Count(h, "NameInput"));
        Assert.False(Shown(h, "Remove"));

        h.Run("type 0 Ana");
        // After a name is typed the keyboard opens on the next empty field, here field 1.
        h.Run("wait 0.1");
        Assert.True(h.Find("Field 1").GetComponent<InputField>().touchScreenKeyboard.active);
        h.Run("type 1 Bea");
        // Skip shows while any field is empty and gives way to Confirm once all three are filled.
        Assert.True(Shown(h, "Skip"));
        Assert.False(Shown(h, "Confirm"));
        h.Run("type 2 Carla");
        Assert.True(Shown(h, "Confirm"));
        Assert.False(Shown(h, "Skip"));
        h.Run("click Confirm");
        Assert.False(Shown(h, "NamesPanel"));
        Assert.Equal("Ana", Label(h, "Name"));

        h = Game();
        h.Run("click Skip");
        Assert.False(Shown(h, "NamesPanel"));
        Assert.False(Shown(h, "NameShower"));
    }

    [Fact]
    public void Drag_TheTopCardBobs_AndDrawsOnlyWhenDroppedOnTheCardPanel() {
        Host h = Game();
        h.Run("click Skip");
        // The top card of the pile is the last active DraggableCard, and it plays the bobbing
        // clip.
        Assert.Equal("CardBobbing", h.Active().Last(o => o.name == "DraggableCard").GetComponent<Animation>().playedClip);
        // Dropped back on the Deck, nothing is drawn: the count and the pile's 26 children stay
        // the same. Only a drop on CardPanel draws.
        h.Run("drag Deck");
        h.Run("wait 1");
        Assert.Equal("26", Label(h, "Count"));
        Assert.False(Shown(h, "ShownCard"));
        Assert.Equal(26, h.Find("DrawPile").transform.childCount);
        h.Run("drag CardPanel");
        h.Run("wait 1");
        Assert.Equal("25", Label(h, "Count"));
        Assert.True(Shown(h, "ShownCard"));
        Assert.Equal(25, h.Find("DrawPile").transform.childCount);
    }

    [Fact]
    public void Draw_AnimatesThenShowsTheCard_NoSecondDrawMeanwhile_NamesTheDrawer_AndDescribesTheCard() {
        Host h = Game();
        h.Run("type 0 Ana");
        h.Run("type 1 Bea");
        h.Run("type 2 Carla");
        h.Run("click Confirm");
        h.Run("click Deck");
        Assert.Equal("CardDrawAnimation", Clip(h, "CardDraw"));
        Assert.False(Shown(h, "ShownCard"));
        // A second click during the draw animation is ignored, so the count is 25, not 24.
        h.Run("click Deck");
        Assert.Equal("25", Label(h, "Count"));
        h.Run("wait 0.4");
        Assert.Equal(Sprite(h, "DrawnCard"), Sprite(h, "ShownCard"));
        Assert.Equal("Ana", Label(h, "Name 1"));
        Assert.Equal("Bea", Label(h, "Name 0"));
        h.Run("click ShownCard");
        Assert.Equal(h.Find("ShownCard").GetComponent<CardViz>().card.description, Label(h, "Description"));
    }

    [Fact]
    public void Kings_GrowFromFirstToLast_LightCrownsWithSound_AndTheLastEndsTheGameWithContinue() {
        Host h = Game();
        h.Run("click Skip");
        // Sorting ids in descending order makes the first two draws the kings, as the asserts on
        // king1 and king6 show.
        DeckManager.currentDeck.cards.Sort((a, b) => b.id.CompareTo(a.id));
        Draw(h);
        Assert.Equal("king1", Sprite(h, "ShownCard"));
        Assert.Equal(1, Count(h, "LitCrown"));
        // Screen's text records each sound played, with its source and volume.
        Assert.Contains("Game volume 0.5 plays KingSound", h.Screen());
        Assert.False(Shown(h, "GameOver"));
        Draw(h);
        Assert.Equal("king6", Sprite(h, "ShownCard"));
        Assert.Equal(2, Count(h, "LitCrown"));
        // In Basic the second king is the last, so it ends the game, but Continue stays enabled
        // while cards remain.
        Assert.True(Shown(h, "GameOver"));
        Assert.True(Enabled(h, "Continue"));
        h.Run("wait 1");
        h.Run("click Continue");
        h.Run("wait 1");
        Assert.False(Shown(h, "GameOver"));
    }

    [Fact]
    public void Deck_CountAndStackShrinkWithEachDraw_AndItsEndIsGameOverWithoutContinue() {
        Host h = Game();
        h.Run("click Skip");
        // After the second draw Continue must be clicked to close the game-over panel, so the
        // remaining draws can go on.
        DeckManager.currentDeck.cards.Sort((a, b) => b.id.CompareTo(a.id));
        for (int drawn = 1; drawn <= 26; drawn++) {
            Draw(h);
            if (drawn == 2) {
                h.Run("wait 1");
                h.Run("click Continue");
            }
            // The count label is checked only up to the 25th draw, because after the last draw the
            // badge holding it is hidden.
            if (drawn < 26) Assert.Equal((26 - drawn).ToString(), Label(h, "Count"));
            if (drawn == 3) Assert.Equal(8, h.Active().Count(o => o.name.StartsWith("Stack")));
            if (drawn == 4) Assert.False(Shown(h, "Stack100"));
        }
        Assert.Equal(0, h.Active().Count(o => o.name.StartsWith("Stack")));
        Assert.False(Shown(h, "CountBadge"));
        Assert.True(Shown(h, "GameOver"));
        // When the deck runs out, the game also ends but Continue is disabled, and Exit returns to
        // the menu.
        Assert.False(Enabled(h, "Continue"));
        h.Run("click Exit");
        Assert.Equal(1, h.scene);
    }

    [Fact]
    public void Leave_OpensTheExitOptions_CancelClosesThem_ConfirmOrEscapeGoesToTheMenu() {
        Host h = Game();
        h.Run("click Leave");
        Assert.Equal("OpenIngameOptionsAnimation", Clip(h, "ExitOptions"));
        // Each wait lets the open or close animation finish before the next input.
        h.Run("wait 0.3");
        h.Run("click CancelExit");
        Assert.Equal("CloseIngameOptionsAnimation", Clip(h, "ExitOptions"));
        h.Run("wait 0.3");
        h.Run("escape");
        Assert.Equal("OpenIngameOptionsAnimation", Clip(h, "ExitOptions"));
        // With the exit options open, escape acts as confirm and goes straight to the menu.
        h.Run("escape");
        Assert.Equal(1, h.scene);
        h = Game();
        h.Run("click ConfirmExit");
        Assert.Equal(1, h.scene);
    }

    // The king's 2, each other card twice, and card 1 up to its 6: 30 cards.
    static void BuildDeck(Host h) {
        for (int i = 1; i <= 12; i++) h.Run($"click Add {i}");
        for (int i = 0; i < 4; i++) h.Run("click Add 1");
    }

    [Fact]
    public void CustomDeck_CardsEnterWithTwoUpToSix_TheKingKeepsTwo_AndStartNeedsThirty() {
        var h = new Host(3);
        // The first adder is the king, card13, which starts at 2, and Remove cannot take it below
        // that.
        Assert.Equal(13, Count(h, "CardAdder"));
        Assert.Equal("card13", Sprite(h, "CardAdder"));
        Assert.Equal("( 2 cartas )", Label(h, "CardCount"));
        h.Run("click Remove");
        Assert.Equal("( 2 cartas )", Label(h, "CardCount"));
        BuildDeck(h);
        Assert.Equal("6", Label(h, "Count"));
        Assert.Equal("( 30 cartas )", Label(h, "CardCount"));
        Assert.True(Enabled(h, "StartGame"));
        Assert.Equal("WarningClose", Clip(h, "Personalization"));
        h.Run("click Add 1");
        // Card 1 is already at the cap of 6, so another add leaves it there.
        Assert.Equal("6", Label(h, "Count"));
        // Removing one copy of card 1 drops the deck to 29, below the 30 needed to start, and the
        // warning opens.
        h.Run("click Remove 0");
        Assert.Equal("( 29 cartas )", Label(h, "CardCount"));
        Assert.False(Enabled(h, "StartGame"));
        Assert.Equal("WarningOpen", Clip(h, "Personalization"));
        // Card 2 holds only its two entry copies, so one Remove takes both: 29−2=27, leaving 12 of
        // the 13 compressed entries.
        h.Run("click Remove 1");
        Assert.Equal("( 27 cartas )", Label(h, "CardCount"));
        Assert.Equal(12, Count(h, "CompressedCard"));
        h.Run("click CardAdder 3");
        // An adder's number is one more than its card's index in AllCards.
        Assert.Equal(DeckManager.AllCards()[2].description, Label(h, "Description"));
    }

    [Fact]
    public void CustomDeck_IsPlayed_AndSavedToAHistoryOfTheLastTwentyNewestFirst_ThatADoubleClickLoads() {
        var h = new Host(3);
        BuildDeck(h);
        h.Run("click StartGame");
        Assert.Equal(2, h.scene);
        Assert.Equal(30, DeckManager.currentDeck.cards.Count);
        // Each pass is a new run. It loads the newest saved deck with a double click, adds one
        // copy of a card from 2 to 12, so no card goes past 4 copies, and starts it, saving a deck
        // one card larger. For example, i=1 loads 30 and saves 31.
        for (int i = 1; i <= 20; i++) {
            Restart();
            h = new Host(3);
            Assert.Equal(i, Count(h, "HistoryDeck"));
            Assert.Equal((29 + i).ToString(), Label(h, "HistoryDeck"));
            h.Run("click HistoryDeck");
            h.Run("click HistoryDeck");
            Assert.Equal($"( {29 + i} cartas )", Label(h, "CardCount"));
            h.Run($"click Add {i % 11 + 2}");
            h.Run("click StartGame");
        }
        h = new Host(3);
        // Twenty-one decks were started, from 30 to 50 cards, but only twenty are kept: the
        // newest, 50, comes first, and the oldest left is 31.
        Assert.Equal(20, Count(h, "HistoryDeck"));
        Assert.Equal("50", Label(h, "HistoryDeck"));
        Assert.Equal("31", Label(h, "HistoryDeck 19"));
        // A stored deck under thirty, loaded over one of thirty, cannot be started.
        PlayerPrefs.SetString("history", "{\"intDeckList\": [{\"intDeck\": [1, 1, 13, 13]}]}");
        Restart();
        h = new Host(3);
        // A full 30-card deck is built first, so the disabled StartGame must come from the loaded
        // deck's size.
        BuildDeck(h);
        h.Run("click HistoryDeck");
        h.Run("click HistoryDeck");
        Assert.Equal("( 4 cartas )", Label(h, "CardCount"));
        Assert.False(Enabled(h, "StartGame"));
        Assert.Equal("WarningOpen", Clip(h, "Personalization"));
    }

    [Fact]
    public void AllCards_ListsTheKingFirst_AndSelectingShowsTheCardLargeWithItsDescription() {
        var h = new Host(4);
        Assert.Equal(13, Count(h, "SelectableCard"));
        Assert.Equal("card13", Sprite(h, "SelectableCard"));
        Assert.False(Shown(h, "SelectedCard"));
        h.Run("click SelectableCard 2");
        Assert.Equal("card2", Sprite(h, "SelectedCard"));
        Assert.Equal(DeckManager.AllCards()[1].description, Label(h, "SelectedDescription"));
        h.Run("click SelectableCard 5");
        // Only one Selected marker exists, and selecting another card moves it under that card.
        Assert.Equal(1, Count(h, "Selected"));
        Assert.Same(h.Find("SelectableCard 5").transform, h.Find("Selected").transform.parent);
    }
}
