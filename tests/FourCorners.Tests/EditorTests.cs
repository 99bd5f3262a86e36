/*
 * Drives the custom map editor by pad presses through Play's script runner and checks the results
 * against the editor's fields and the map files on disk. The partial Play class adds the steps the
 * scripts share: reaching the editor, starting a new map and placing both capitals. It also adds
 * direct XML reads and writes of CustomMap files in the folder the save device uses, so a test can
 * lay out saved maps before the editor lists them and check what the editor wrote. Each save asks
 * for a name through the stub Guide's console keyboard dialog. Play.Run's input string supplies
 * those answer lines, and Run returns what was printed.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Four_Corners.Tests
{
    public partial class Play
    {
        /// <summary>
        /// Read afresh on each call, so after Create New Map it returns the new map object, not the
        /// old one.
        /// </summary>
        public CustomMap CMap { get { return (CustomMap)this["cMap"]; } }
        public string Stage { get { return this["editorStage"].ToString(); } }

        /// <summary>The save folder of this run, as the save device names it.</summary>
        public static string Saves { get { return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Four Corners"); } }

        /// <summary>Writes a map file into the save folder as the editor's Save does.</summary>
        public static void SaveMap(string name, CustomMap map)
        {
            // File.Create overwrites any existing file of that name, as the stub device's Save
            // does.
            using (FileStream stream = File.Create(Path.Combine(Saves, name)))
                new XmlSerializer(typeof(CustomMap)).Serialize(stream, map);
        }

        public static CustomMap LoadMap(string name)
        {
            // File.OpenRead throws if no map was saved under that name.
            using (FileStream stream = File.OpenRead(Path.Combine(Saves, name)))
                return (CustomMap)new XmlSerializer(typeof(CustomMap)).Deserialize(stream);
        }

        /// <summary>From the title with trial turned off to the editor's first screen (Level 6), one-player or with pad Two as player 2.</summary>
        public IEnumerable ToEditor(bool two = false)
        {
            // The trial flag is cleared before the first menu, since the Guide stub otherwise
            // keeps it set.
            Guide.IsTrialMode = false;
            yield return two ? ToMatchOfTwo("Level 6") : ToMatch(level: "Level 6");
            yield return Until(() => State == "Editor" && Stage == "Decision", "the editor");
        }

        /// <summary>From the editor's first screen: Create New Map on the given background.</summary>
        public IEnumerable CreateMap(int level = 1)
        {
            // Each Choose step selects the named entry in the named menu, and the stage check
            // after it catches a menu that did not advance.
            yield return Choose("Create New Map", "editorDecision");
            Assert.Equal("Map", Stage);
            yield return Choose("Level " + level, "customMapBGSelect");
            Assert.Equal("Structures", Stage);
        }

        /// <summary>Places both capitals, the first one here and the second one moved from it.</summary>
        public IEnumerable PlaceCapitals(int pad = 0)
        {
            yield return Press(Buttons.DPadLeft, pad);
            yield return Press(Buttons.A, pad);
            // The cursor is moved away before the second A, so the two capitals cannot land on the
            // same point.
            yield return Hold(1, 0, 20, pad);
            yield return Press(Buttons.DPadRight, pad);
            yield return Press(Buttons.A, pad);
        }
    }

    public class EditorTests
    {
        [Fact]
        public void CreateMapPlacesStructuresWithTheCursorAndLeaveDropsIt()
        {
            Play.Run(Create);
        }

        static IEnumerable Create(Play p)
        {
            yield return p.ToEditor();
            yield return p.CreateMap(level: 2);
            Assert.Equal(2, p.CMap.Level);
            yield return p.PlaceCapitals();
            Assert.NotEqual(Vector2.Zero, p.CMap.CapitolOne);
            Assert.NotEqual(Vector2.Zero, p.CMap.CapitolTwo);
            Assert.NotEqual(p.CMap.CapitolOne, p.CMap.CapitolTwo);
            // No structure stays attached to the cursor once both capitals are down.
            Assert.Null(p["activeStructure"]);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            yield return p.Hold(0, 1, 10);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.DPadUp);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.B);
            yield return p.Press(Buttons.A);
            // The presses above place one quarry and two spires, as these counts check.
            Assert.Equal(2, p.CMap.Spires.Count);
            Assert.Single(p.CMap.Quarries);
            yield return p.Press(Buttons.RightShoulder);
            Assert.False((bool)p["editorShowDPad"]);
            yield return p.Press(Buttons.Start);
            // Start opens the pause menu. Its first entry resumes and its third leaves, which
            // drops the map.
            Assert.Equal("Pause", p.Stage);
            yield return p.Press(Buttons.A);
            Assert.Equal("Structures", p.Stage);
            yield return p.Press(Buttons.Start);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            Assert.Equal("Decision", p.Stage);
            yield return p.CreateMap(level: 5);
            Assert.Empty(p.CMap.Spires);
            Assert.Equal(Vector2.Zero, p.CMap.CapitolOne);
            // The cursor scrolls over the new background (1200 wide), not the first one.
            yield return p.Hold(1, 0, 120);
            Assert.Equal(1024 - 1200, ((Cursor)p["cursor"]).Offset.X);
        }

        [Fact]
        public void SaveWithBothCapitalsWritesTheMapUnderTheFirstFreeNameAndGoesBack()
        {
            // Custom Map 0 is taken, so the offered default is Custom Map 1, printed in brackets.
            // The single empty input line accepts that default.
            string printed = Play.Run(Save, input: "\n");
            Assert.Contains("[Custom Map 1]", printed);
        }

        static IEnumerable Save(Play p)
        {
            yield return p.ToEditor();
            Play.SaveMap("Custom Map 0", new CustomMap());
            yield return p.CreateMap(level: 3);
            yield return p.PlaceCapitals();
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            // Kept for comparison: once the editor leaves, CMap no longer refers to this map.
            CustomMap made = p.CMap;
            yield return p.Press(Buttons.Start);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            // The name dialog answers on a background thread, so the test waits here instead of
            // checking the stage right after the press.
            yield return p.Until(() => p.Stage == "Decision", "the editor's first screen");
            CustomMap saved = Play.LoadMap("Custom Map 1");
            Assert.Equal(3, saved.Level);
            Assert.Equal(made.CapitolOne, saved.CapitolOne);
            Assert.Equal(made.CapitolTwo, saved.CapitolTwo);
            // Spires must survive the XML round trip in the same order.
            Assert.Equal(made.Spires, saved.Spires);
            Assert.Equal("Editor", p.State);
        }

        [Fact]
        public void SaveWithoutBothCapitalsOrWithABadOrTakenNameWarnsAndSavesNothing()
        {
            // One answer line for each save attempt in the loop: a name with a non-letter and a
            // name already on disk.
            Play.Run(SaveRefused, input: "Bad!Map\nOld Map\n");
        }

        static IEnumerable SaveRefused(Play p)
        {
            yield return p.ToEditor();
            Play.SaveMap("Old Map", new CustomMap { Level = 4 });
            yield return p.CreateMap();
            // Only the first capital is placed here, so the save below is refused without asking
            // for a name.
            yield return p.Press(Buttons.DPadLeft);
            yield return p.Press(Buttons.A);
            yield return p.Press(Buttons.Start);
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.A);
            Menu menu = p.Menu("inGameMenu");
            Assert.Equal("Must have both capitols to save", menu[3]);
            Assert.False(Guide.IsVisible);
            foreach (string name in new[] { "Bad!Map", "Old Map" })
            {
                yield return p.Press(Buttons.B);
                yield return p.PlaceCapitals();
                yield return p.Press(Buttons.Start);
                // Reopening the pause menu clears earlier warnings, leaving three entries.
                Assert.Equal(3, menu.Count);
                yield return p.Press(Buttons.A);
                // The warnings come in after the dialog's answer, on another thread, so this waits
                // for the menu to grow to five.
                yield return p.Until(() => menu.Count == 5, "the warnings");
                Assert.Equal("Enter only letters and numbers", menu[3]);
                Assert.Equal("Do not duplicate file names", menu[4]);
                Assert.Equal("Pause", p.Stage);
            }
            // Neither attempt wrote a file, and the old map still has its own Level 4.
            Assert.Equal(new[] { "Old Map" }, Directory.GetFiles(Play.Saves).Select(Path.GetFileName));
            Assert.Equal(4, Play.LoadMap("Old Map").Level);
        }

        [Fact]
        public void LoadListsSavedMapsFiveAtATimeAndAStartsAMatchOnTheChosenOne()
        {
            Play.Run(Load);
        }

        static IEnumerable Load(Play p)
        {
            yield return p.ToEditor();
            for (int i = 0; i < 6; i++)
            {
                // Levels cycle 1 to 5, and each map's coordinates differ by i, so every map is
                // distinct.
                CustomMap map = new CustomMap { Level = 1 + i % 5, CapitolOne = new Vector2(300 + i, 400), CapitolTwo = new Vector2(1500, 900 + i) };
                map.AddSpire(new Vector2(700, 600 + i));
                map.AddQuarry(new Vector2(800 + i, 500));
                Play.SaveMap("Map " + i, map);
            }
            yield return p.Press(Buttons.A);
            Assert.Equal("LoadMap", p.Stage);
            // The game's own list is used instead of the saved names, so the checks do not depend
            // on the order in which files are listed.
            List<string> maps = (List<string>)p["customMaps"];
            Menu list = p.Menu("customMapSelect");
            Assert.Equal(6, maps.Count);
            Assert.Equal(5, list.Count);
            for (int i = 0; i < 5; i++)
                yield return p.Press(Buttons.DPadDown);
            // Five presses down from the top reach index 5, one past the window, so the window
            // shifts to entries 1–5; five presses up restore 0–4.
            Assert.Equal(maps.GetRange(1, 5), Enumerable.Range(0, 5).Select(i => list[i]));
            for (int i = 0; i < 5; i++)
                yield return p.Press(Buttons.DPadUp);
            Assert.Equal(maps.GetRange(0, 5), Enumerable.Range(0, 5).Select(i => list[i]));
            for (int i = 0; i < 5; i++)
                yield return p.Press(Buttons.DPadDown);
            Assert.Equal(maps[5], list.getSelectedName());
            CustomMap chosen = Play.LoadMap(maps[5]);
            yield return p.Press(Buttons.A);
            Assert.Equal("Playing", p.State);
            Map match = (Map)p["curMap"];
            Assert.Equal(chosen.Level, Play.FieldOf(match, "myLevel"));
            Assert.Equal(chosen.CapitolOne, p.Side(0).MyCapital().Location);
            Assert.Equal(chosen.CapitolTwo, p.Side(1).MyCapital().Location);
            // The match's structures come in the order capital one, capital two, spire, quarry.
            Assert.Equal(new[] { chosen.CapitolOne, chosen.CapitolTwo, chosen.Spires[0], chosen.Quarries[0] },
                match.Structures.Select(s => ((Location)s).MyPos()));
            yield return 60;
            Assert.Equal("Playing", p.State);
        }

        [Fact]
        public void XOnAListedMapAsksAndADeletesItWhileBKeepsIt()
        {
            Play.Run(Delete);
        }

        static IEnumerable Delete(Play p)
        {
            yield return p.ToEditor();
            Play.SaveMap("Map A", new CustomMap());
            Play.SaveMap("Map B", new CustomMap());
            yield return p.Press(Buttons.A);
            // Captured before the delete; the later check on this same list shows the editor
            // removes the entry from it in place.
            List<string> maps = (List<string>)p["customMaps"];
            string kept = maps[0], gone = maps[1];
            yield return p.Press(Buttons.DPadDown);
            yield return p.Press(Buttons.X);
            // X only raises the confirmation; B clears it and leaves both the list and the file.
            Assert.True((bool)p["checkDeleteSave"]);
            yield return p.Press(Buttons.B);
            Assert.False((bool)p["checkDeleteSave"]);
            Assert.Equal(2, maps.Count);
            Assert.True(File.Exists(Path.Combine(Play.Saves, gone)));
            yield return p.Press(Buttons.X);
            yield return p.Press(Buttons.A);
            Assert.False((bool)p["checkDeleteSave"]);
            Assert.Equal(new[] { kept }, maps);
            Menu list = p.Menu("customMapSelect");
            Assert.Equal(1, list.Count);
            Assert.Equal(kept, list[0]);
            Assert.Equal(new[] { kept }, Directory.GetFiles(Play.Saves).Select(Path.GetFileName));
            Assert.Equal("LoadMap", p.Stage);
            // With the last map deleted the list is empty and A loads nothing.
            yield return p.Press(Buttons.X);
            yield return p.Press(Buttons.A);
            Assert.Empty(Directory.GetFiles(Play.Saves));
            yield return p.Press(Buttons.A);
            Assert.Equal("Decision", p.Stage);
        }

        [Fact]
        public void PlayerTwosLeaveDropsTheMapAsPlayerOnesDoes()
        {
            Play.Run(LeaveTwo);
        }

        static IEnumerable LeaveTwo(Play p)
        {
            yield return p.ToEditor(two: true);
            yield return p.CreateMap();
            yield return p.PlaceCapitals(pad: 1);
            Assert.NotEqual(Vector2.Zero, p.CMap.CapitolTwo);
            // Pad Two's Start and third pause entry leave just as pad One's do.
            yield return p.Press(Buttons.Start, 1);
            yield return p.Press(Buttons.DPadDown, 1);
            yield return p.Press(Buttons.DPadDown, 1);
            yield return p.Press(Buttons.A, 1);
            Assert.Equal("Decision", p.Stage);
            yield return p.CreateMap();
            // The new map starts with no capitals, so nothing from the left map carried over.
            Assert.Equal(Vector2.Zero, p.CMap.CapitolOne);
            Assert.Equal(Vector2.Zero, p.CMap.CapitolTwo);
        }
    }
}
