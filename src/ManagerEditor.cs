/*
 * Builds a fixed game configuration in memory and saves it as one JSON text file. SetData fills
 * the public fields with hard-coded tables: levels, characters, wands, spells, locations, chests,
 * boosts, ad chests, ad times, shop coin packs, starting unlocks and schools. InitContent then
 * walks those same fields in a fixed order, turns each entry into JSON through its GetJSON call,
 * and writes the whole tree to Assets/Resources/Data/Data.txt. The two methods share state only
 * through the public fields, so the lists must be filled, normally by SetData, before InitContent
 * runs. Awake stores the first instance in a static field that Instance returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.IO;

/// <summary>
/// A MonoBehaviour, so it has to sit on a GameObject for Awake to run and for Instance to return
/// it. Within this class, the data only flows outward: the fields are filled and then serialized,
/// and nothing here reads the written file back.
/// </summary>
public class ManagerEditor : MonoBehaviour {

    /// <summary>
    /// Stays null until the first Awake runs and is never cleared in this class. If that object is
    /// later destroyed, Instance still returns the old reference, which Unity's overloaded == then
    /// reports as null.
    /// </summary>
    static ManagerEditor _instance = null;

    //------------ VARIABLES -------------

    public float version;
    //InGame
    public Chars RateRewardCharId;
    /// <summary>
    /// SetData sets this to 10, and InitContent writes it under the key OneCrystalInCoins as a
    /// plain number.
    /// </summary>
    public int     oneCrystalInCoins;
    /// <summary>
    /// SetData sets this to 85, and InitContent writes it under WandSpeed. Unlike version, it is
    /// written before the game params and levels.
    /// </summary>
    public float    wandSpeed;
    //Levels
    public List<DataLevelEdit> arrayLevels;
    /// <summary>
    /// The first 17 entries pass true as the last argument and the last 8 pass false. Every
    /// character named in a location's AddCharPossibility or AddTaks calls is one of those 8 false
    /// entries.
    /// </summary>
    public List<DataCharEditor> arrayChars;
    public List<DataWandEditor> arrayWands;
    public List<DataSpellEditor> arraySpells;
    public List<DataLocationEditor> arrayLocations;
    /// <summary>
    /// SetData does not replace this object; it only assigns its fields. It therefore has to exist
    /// already when SetData runs, and any of its fields that SetData leaves untouched keep whatever
    /// value they had.
    /// </summary>
    public DataGameParamsEdit dataGameParams;
    public List<DataChestEditor> arrayChests;
    public List<DataBoostEditor> arrayBoosts;
    public List<DataChestsForAdsEditor> arrayChestsForAds;
    /// <summary>
    /// Plain floats with no wrapper type, so InitContent adds them to the JSON array directly
    /// instead of calling GetJSON.
    /// </summary>
    public List<float> arrayAdTimes;
    public List<DataShopCoinsEditor> arrayShopCoins;

    //Game data
    public List<Chars> arrayOpenedChars;
    public List<Spells> arrayOpenedSpells;
    /// <summary>
    /// Holds location strings. SetData stores "Quidditch", which is the fifth argument of the Magic
    /// Arena location and not its display name, so entries must use that fifth-argument string.
    /// </summary>
    public List<string> arrayOpenedLocations;

    //Schools
    public List<DataSchoolEdit> arraySchools;

    //---------- OWN METHODS -------------

    public static ManagerEditor Instance {
        // Read-only. Returns null if no instance has run Awake yet, so callers reached before that
        // point get null.
        get { return _instance;} }


    /// <summary>
    /// Only the first instance to wake assigns itself. A second ManagerEditor in the scene stays
    /// alive and active, but Instance keeps pointing at the first one.
    /// </summary>
    void Awake()
    {
        if(_instance == null)
            _instance = this;
        
    }

    /// <summary>
    /// Takes no input and uses no randomness, so every call produces the same contents. Calling it
    /// twice gives new list objects with identical data rather than doubled lists, because each
    /// list is reassigned before it is filled.
    /// </summary>
    public void SetData()
    {
        // Written first into the root object under Version as a number. For example, 14f is stored
        // in the JSON as 14.
        version = 14f;
        //InGame
        oneCrystalInCoins = 10;
        wandSpeed = 85f;


        // Each level block follows the same order: Create, then zero or more AddChest calls, then
        // Add to the list. Every AddChest must come before the Add of its level for the chests to
        // belong to that level's entry.
        arrayLevels = new List<DataLevelEdit>();
        DataLevelEdit data;

        // Across all 24 blocks, the first argument runs 1 to 24, which is the list index plus one.
        // The second argument never decreases from one level to the next, going from 4 at level 1
        // to 37 at level 24.
        data = DataLevelEdit.Create(1, 4);
        data.AddChest(Chests.SILVER, 45);
        arrayLevels.Add(data);

        // Within every level, the AddChest calls are written with the numeric argument rising in
        // call order. For example, level 4 adds 20 and then 85.
        data = DataLevelEdit.Create(2, 5);
        data.AddChest(Chests.GOLD, 65);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(3, 5);
        data.AddChest(Chests.GOLD, 65);
        arrayLevels.Add(data);  

        data = DataLevelEdit.Create(4, 6);
        data.AddChest(Chests.SILVER, 20);
        data.AddChest(Chests.GOLD, 85);
        arrayLevels.Add(data);  

        data = DataLevelEdit.Create(5, 8);
        data.AddChest(Chests.SILVER, 35);
        data.AddChest(Chests.GOLD, 80);
        arrayLevels.Add(data); 


        data = DataLevelEdit.Create(6, 10);
        data.AddChest(Chests.SILVER, 35);
        data.AddChest(Chests.GOLD, 85);
        arrayLevels.Add(data); 

        data = DataLevelEdit.Create(7, 10);
        data.AddChest(Chests.SILVER, 45);
        data.AddChest(Chests.GOLD, 85);
        arrayLevels.Add(data); 

        // Chest types may repeat inside a level: here two SILVER chests are added, at 30 and 75,
        // before a GOLD chest at 90.
        data = DataLevelEdit.Create(8, 12);
        data.AddChest(Chests.SILVER, 30);
        data.AddChest(Chests.SILVER, 75);
        data.AddChest(Chests.GOLD, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(9, 12);
        data.AddChest(Chests.SILVER, 50);
        data.AddChest(Chests.GOLD, 90);
        arrayLevels.Add(data); 

        data = DataLevelEdit.Create(10, 15);
        data.AddChest(Chests.SILVER, 35);
        // Level 10 is the first level to add a PURPLE chest. Every chest type used across the
        // levels is SILVER, GOLD or PURPLE, and all three are defined later in arrayChests.
        data.AddChest(Chests.PURPLE, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(11, 15);
        data.AddChest(Chests.SILVER, 35);
        data.AddChest(Chests.GOLD, 75);
        data.AddChest(Chests.GOLD, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(12, 16);
        data.AddChest(Chests.GOLD, 75);
        data.AddChest(Chests.PURPLE, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(13, 17);
        data.AddChest(Chests.GOLD, 45);
        data.AddChest(Chests.GOLD, 90);
        arrayLevels.Add(data);

        // This is the only level with four AddChest calls, and its numbers still rise in order:
        // 25, 40, 65, 90.
        data = DataLevelEdit.Create(14, 19);
        data.AddChest(Chests.SILVER, 25);
        data.AddChest(Chests.GOLD, 40);
        data.AddChest(Chests.SILVER, 65);
        data.AddChest(Chests.PURPLE, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(15, 19);
        data.AddChest(Chests.GOLD, 45);
        data.AddChest(Chests.PURPLE, 95);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(16, 20);
        data.AddChest(Chests.SILVER, 30);
        data.AddChest(Chests.GOLD, 75);
        data.AddChest(Chests.PURPLE, 85);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(17, 20);
        data.AddChest(Chests.GOLD, 60);
        data.AddChest(Chests.PURPLE, 95);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(18, 23);
        data.AddChest(Chests.GOLD, 55);
        data.AddChest(Chests.PURPLE, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(19, 24);
        data.AddChest(Chests.GOLD, 40);
        data.AddChest(Chests.PURPLE, 80);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(20, 25);
        data.AddChest(Chests.GOLD, 60);
        data.AddChest(Chests.PURPLE, 95);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(21, 26);
        data.AddChest(Chests.GOLD, 40);
        data.AddChest(Chests.PURPLE, 95);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(22, 27);
        data.AddChest(Chests.GOLD, 35);
        data.AddChest(Chests.GOLD, 75);
        data.AddChest(Chests.PURPLE, 95);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(23, 32);
        // From level 23 onward, only PURPLE chests are added, two per level.
        data.AddChest(Chests.PURPLE, 55);
        data.AddChest(Chests.PURPLE, 90);
        arrayLevels.Add(data);

        data = DataLevelEdit.Create(24, 37);
        data.AddChest(Chests.PURPLE, 70);
        data.AddChest(Chests.PURPLE, 90);
        arrayLevels.Add(data);


        // The first string is not tied to the enum value. In the first group it equals the enum
        // name, but later entries differ from it; for example, "DeathEatter" uses
        // Chars.deatheater, and "Malfoi" uses Chars.malfoi.
        arrayChars = new List<DataCharEditor>();
        arrayChars.Add(DataCharEditor.Create("ron", 1, 125, 10, 
            Chars.ron, Wands.ron, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("luna", 1, 125, 10, 
            Chars.luna, Wands.luna, Spells.s04, Schools.SCHOOL_1, true));
        // The wand value does not have to match the character. Horace uses Wands.fleur, nymphadora
        // uses Wands.quirrell, and harryquidditch shares Wands.harry, so several characters can
        // point at the same wand entry.
        arrayChars.Add(DataCharEditor.Create("horace", 1, 125, 10, 
            Chars.horace, Wands.fleur, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("nymphadora", 1, 125, 10, 
            Chars.nymphadora, Wands.quirrell, Spells.s04, Schools.SCHOOL_1, true));
        // The second argument is not sorted across this group. Dumbledore has 2 and dobby has 3,
        // but minerva and hermione both have 4 with different third and fourth values, so the
        // order of the list is the only ordering the JSON carries.
        arrayChars.Add(DataCharEditor.Create("dumbledore", 2, 200, 15,
            Chars.dumbledore, Wands.dumbledore, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("dobby", 3, 250, 19, 
            Chars.dobby, Wands.dobby, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("minerva", 4, 175, 14, 
            Chars.minerva, Wands.minerva, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("hermione", 4, 300, 23, 
            Chars.hermione, Wands.hermione, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("snape", 5, 300, 23, 
            Chars.snape, Wands.snape, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("tina", 6, 225, 17, 
            Chars.tina, Wands.tina, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("harry", 8, 550, 42, 
            Chars.harry, Wands.harry, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("madeye", 9, 400, 30, 
            Chars.madeye, Wands.madeye, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("newt", 10, 600, 45, 
            Chars.newt, Wands.newt, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("harryquidditch", 12, 975, 74, 
            Chars.harryquidditch, Wands.harry, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("seraphina", 14, 725, 55, 
            Chars.seraphina, Wands.seraphina, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("fleur", 16, 800, 60, 
            Chars.fleur, Wands.fleur, Spells.s04, Schools.SCHOOL_1, true));
        arrayChars.Add(DataCharEditor.Create("hagrid", 18, 950, 72, 
            Chars.hagrid, Wands.hagrid, Spells.s04, Schools.SCHOOL_1, true));


        // The false entries start here. Each of these eight characters appears in at least one
        // location's spawn list further down, and no true entry does.
        arrayChars.Add(DataCharEditor.Create("Grindelwald", 15, 150, 90, 
            Chars.grindelwald, Wands.grindelwald, Spells.s06, Schools.SCHOOL_1, false));
        // This is the only character created with Wands.None. All the other wand values used by
        // characters are defined in arrayWands.
        arrayChars.Add(DataCharEditor.Create("Dementor", 15, 150, 90, 
            Chars.dementor, Wands.None, Spells.s04, Schools.SCHOOL_1, false));
        arrayChars.Add(DataCharEditor.Create("Voldemort", 10, 1000, 60, 
            Chars.voldemort, Wands.voldemort, Spells.s04, Schools.SCHOOL_1, false));
        arrayChars.Add(DataCharEditor.Create("Malfoi", 13, 50000, 50000, 
            Chars.malfoi, Wands.malfoi, Spells.s04, Schools.SCHOOL_1, false));
        arrayChars.Add(DataCharEditor.Create("Umbridge", 15, 150, 90, 
            Chars.umbridge, Wands.umbridge, Spells.s04, Schools.SCHOOL_1, false));

        // Bellatrix, the death eater and quirrell use spells s14 and s15, and grindelwald uses
        // s06. All of these, together with s04, are defined in arraySpells.
        arrayChars.Add(DataCharEditor.Create("Bellatrix", 15, 150, 90, 
            Chars.bellatrix, Wands.bellatrix, Spells.s14, Schools.SCHOOL_1, false));
        arrayChars.Add(DataCharEditor.Create("DeathEatter", 15, 150, 90, 
            Chars.deatheater, Wands.deatheater, Spells.s15, Schools.SCHOOL_1, false));
        arrayChars.Add(DataCharEditor.Create("Quirrell", 15, 150, 90, 
            Chars.quirrell, Wands.quirrell, Spells.s15, Schools.SCHOOL_1, false));
        




        // The second argument never decreases down this list, going from 1 for dumbledore to 23
        // for quirrell. fleurgreen is the only wand here that no character references.
        arrayWands = new List<DataWandEditor>();
        arrayWands.Add(DataWandEditor.Create("dumbledore", 1, 25, 2, Wands.dumbledore));
        arrayWands.Add(DataWandEditor.Create("hermione", 2, 50, 4, Wands.hermione));
        arrayWands.Add(DataWandEditor.Create("fleurgreen", 3, 50, 4, Wands.fleurgreen));
        arrayWands.Add(DataWandEditor.Create("ron", 5, 75, 6, Wands.ron));
        arrayWands.Add(DataWandEditor.Create("hagrid", 6, 100, 8, Wands.hagrid));
        arrayWands.Add(DataWandEditor.Create("harry", 6, 100, 8, Wands.harry));
        arrayWands.Add(DataWandEditor.Create("luna", 7, 125, 10, Wands.luna));
        arrayWands.Add(DataWandEditor.Create("dobby", 8, 125, 10, Wands.dobby));
        arrayWands.Add(DataWandEditor.Create("newt", 10, 150, 12, Wands.newt));
        arrayWands.Add(DataWandEditor.Create("madeye", 11, 175, 14, Wands.madeye));
        arrayWands.Add(DataWandEditor.Create("snape", 11, 175, 14, Wands.snape));
        arrayWands.Add(DataWandEditor.Create("fleur", 12, 200, 15, Wands.fleur));
        arrayWands.Add(DataWandEditor.Create("minerva", 13, 225, 17, Wands.minerva));
        arrayWands.Add(DataWandEditor.Create("tina", 15, 275, 21, Wands.tina));
        arrayWands.Add(DataWandEditor.Create("seraphina", 15, 275, 21, Wands.seraphina));
        arrayWands.Add(DataWandEditor.Create("grindelwald", 16, 275, 21, Wands.grindelwald));
        arrayWands.Add(DataWandEditor.Create("voldemort", 18, 250, 19, Wands.voldemort));
        arrayWands.Add(DataWandEditor.Create("malfoi", 19, 300, 23, Wands.malfoi));
        arrayWands.Add(DataWandEditor.Create("umbridge", 20, 400, 30, Wands.umbridge));

         arrayWands.Add(DataWandEditor.Create("bellatrix", 21, 550, 42, Wands.bellatrix));
         arrayWands.Add(DataWandEditor.Create("deatheater", 22, 575, 44, Wands.deatheater));
         arrayWands.Add(DataWandEditor.Create("quirrell", 23, 950, 72, Wands.quirrell));


        // The list is sorted by the second argument (1, 1, 2, 4, ... 20), not by enum order; for
        // example, s16 comes third. The JSON keeps this order.
        arraySpells = new List<DataSpellEditor>();
        // s04 is the spell given to most characters and the one placed in arrayOpenedSpells, so it
        // should stay defined here.
        arraySpells.Add(DataSpellEditor.Create("Viper Fang", 1, 75, 6, Spells.s04));
        arraySpells.Add(DataSpellEditor.Create("Verdant Star", 1, 75, 6, Spells.s05));

        arraySpells.Add(DataSpellEditor.Create("Fairy Ward", 2, 125, 10, Spells.s16));

        arraySpells.Add(DataSpellEditor.Create("Cold Death", 4, 100, 8, Spells.s06));

        arraySpells.Add(DataSpellEditor.Create("Frost Eye", 6, 175, 14, Spells.s07));

        arraySpells.Add(DataSpellEditor.Create("Green Spirit", 6, 175, 14, Spells.s08));

        arraySpells.Add(DataSpellEditor.Create("Snow Storm", 7, 200, 15, Spells.s09));
        arraySpells.Add(DataSpellEditor.Create("Death Sting", 8, 325, 25, Spells.s17));

        arraySpells.Add(DataSpellEditor.Create("Flame Wraith", 10, 250, 19, Spells.s10));

        arraySpells.Add(DataSpellEditor.Create("Twin Spirits", 13, 400, 30, Spells.s12));
        arraySpells.Add(DataSpellEditor.Create("Star Breath", 15, 625, 47, Spells.s18));

        arraySpells.Add(DataSpellEditor.Create("Blasing Stone", 17, 450, 34, Spells.s13));
        arraySpells.Add(DataSpellEditor.Create("Solar Thorns", 18, 450, 34, Spells.s14));
        arraySpells.Add(DataSpellEditor.Create("Endless Wortex", 20, 725, 55, Spells.s15));





        // Each location block calls Create, then AddCharPossibility for each spawnable character,
        // then AddTaks entries, and finally Add. The second argument of Create rises across the
        // ten locations: 1, 1, 3, 5, 7, 9, 11, 14, 17, 19. Every location passes WandState.LIGHT.
        arrayLocations = new List<DataLocationEditor>();
        DataLocationEditor element;

        element = DataLocationEditor.Create("Magic Arena", 1, 150, 12, "Quidditch", WandState.LIGHT);
        // In every location, the AddCharPossibility values add up to 100. Here that is 50 + 30 +
        // 20.
        element.AddCharPossibility(Chars.dementor, 50);
        element.AddCharPossibility(Chars.deatheater, 30);
        element.AddCharPossibility(Chars.malfoi, 20);

        // Each AddTaks call names one character and one chest type. In every location, that
        // character is also one of the location's AddCharPossibility entries.
        element.AddTaks(1, 4, 5, Chars.dementor, Chests.SILVER);
        element.AddTaks(3, 6, 5, Chars.dementor, Chests.SILVER);
        element.AddTaks(1, 6, 5, Chars.deatheater, Chests.SILVER);

        element.AddTaks(5, 25, 15, Chars.deatheater, Chests.GOLD);
        element.AddTaks(7, 25, 20, Chars.dementor, Chests.GOLD);

        element.AddTaks(18, 50, 45, Chars.dementor, Chests.PURPLE);

        element.AddTaks(4, 10, 5, Chars.malfoi, Chests.SILVER);
        element.AddTaks(8, 25, 10, Chars.malfoi, Chests.GOLD);

        element.AddTaks(14, 50, 17, Chars.malfoi, Chests.PURPLE);

        arrayLocations.Add(element);

        // Several locations can share the same first argument of Create: both this location and
        // Magic Arena use 1. The fifth argument, "Evil", is the string form used for locations in
        // opened-location lists.
        element = DataLocationEditor.Create("Cursed Forest", 1, 125, 10, "Evil", WandState.LIGHT);
        element.AddCharPossibility(Chars.dementor, 20);
        element.AddCharPossibility(Chars.deatheater, 50);
        element.AddCharPossibility(Chars.malfoi, 10);
        element.AddCharPossibility(Chars.umbridge, 20);

        element.AddTaks(1, 4, 5, Chars.deatheater, Chests.SILVER);
        element.AddTaks(3, 6, 8, Chars.deatheater, Chests.SILVER);
        element.AddTaks(4, 15, 5, Chars.dementor, Chests.SILVER);

        element.AddTaks(5, 30, 10, Chars.dementor, Chests.GOLD);
        element.AddTaks(10, 50, 25, Chars.deatheater, Chests.GOLD);

        element.AddTaks(8, 50, 10, Chars.malfoi, Chests.PURPLE);

        element.AddTaks(4, 15, 7, Chars.umbridge, Chests.SILVER);
        element.AddTaks(7, 20, 12, Chars.umbridge, Chests.GOLD);

        element.AddTaks(12, 50, 20, Chars.umbridge, Chests.PURPLE);
        

        arrayLocations.Add(element);

        // Five spawnable characters here, with weights 20 + 20 + 40 + 10 + 10 = 100. It is the
        // first location that can spawn grindelwald.
        element = DataLocationEditor.Create("Misty Swamp", 3, 225, 17, "Jungle", WandState.LIGHT);
        element.AddCharPossibility(Chars.dementor, 20);
        element.AddCharPossibility(Chars.deatheater, 20);
        element.AddCharPossibility(Chars.malfoi, 40);
        element.AddCharPossibility(Chars.umbridge, 10);
        element.AddCharPossibility(Chars.grindelwald, 10);

        element.AddTaks(1, 8, 5, Chars.deatheater, Chests.SILVER);
        element.AddTaks(3, 6, 8, Chars.deatheater, Chests.GOLD);
        element.AddTaks(4, 15, 5, Chars.dementor, Chests.SILVER);

        element.AddTaks(10, 50, 18, Chars.deatheater, Chests.PURPLE);

        element.AddTaks(2, 10, 10, Chars.malfoi, Chests.SILVER);
        element.AddTaks(4, 15, 7, Chars.umbridge, Chests.GOLD);
        element.AddTaks(7, 20, 6, Chars.grindelwald, Chests.GOLD);

        element.AddTaks(12, 50, 10, Chars.umbridge, Chests.PURPLE);
        
        arrayLocations.Add(element);

        // Weights are 15 + 10 + 50 + 15 + 10 = 100. bellatrix and quirrell first appear here.
        element = DataLocationEditor.Create("Station to Dreams", 5, 375, 29, "Station", WandState.LIGHT);
        element.AddCharPossibility(Chars.dementor, 15);
        element.AddCharPossibility(Chars.deatheater, 10);
        element.AddCharPossibility(Chars.umbridge, 50);
        element.AddCharPossibility(Chars.bellatrix, 15);
        element.AddCharPossibility(Chars.quirrell, 10);

        element.AddTaks(1, 8, 5, Chars.deatheater, Chests.GOLD);
        element.AddTaks(13, 50, 10, Chars.quirrell, Chests.PURPLE);

        element.AddTaks(2, 10, 4, Chars.dementor, Chests.SILVER);
        element.AddTaks(3, 15, 4, Chars.bellatrix, Chests.SILVER);

        element.AddTaks(8, 30, 5, Chars.deatheater, Chests.GOLD);
        element.AddTaks(4, 50, 15, Chars.bellatrix, Chests.PURPLE);

        element.AddTaks(4, 15, 7, Chars.umbridge, Chests.SILVER);

        element.AddTaks(13, 50, 10, Chars.quirrell, Chests.PURPLE);
        element.AddTaks(2, 20, 25, Chars.umbridge, Chests.GOLD);
        
        arrayLocations.Add(element);

        // Weights are 40 + 10 + 20 + 20 + 10 = 100. It is the first location that spawns
        // voldemort.
        element = DataLocationEditor.Create("Abandoned Forest", 7, 425, 32, "Swamp", WandState.LIGHT);
        element.AddCharPossibility(Chars.dementor, 40);
        element.AddCharPossibility(Chars.grindelwald, 10);
        element.AddCharPossibility(Chars.bellatrix, 20);
        element.AddCharPossibility(Chars.quirrell, 20);
        element.AddCharPossibility(Chars.voldemort, 10);

        element.AddTaks(1, 13, 5, Chars.voldemort, Chests.GOLD);
        element.AddTaks(13, 50, 10, Chars.quirrell, Chests.GOLD);

        element.AddTaks(2, 13, 18, Chars.dementor, Chests.GOLD);
        element.AddTaks(3, 18, 4, Chars.bellatrix, Chests.SILVER);
        element.AddTaks(7, 20, 6, Chars.grindelwald, Chests.GOLD);

        element.AddTaks(4, 50, 15, Chars.bellatrix, Chests.GOLD);


        element.AddTaks(7, 20, 6, Chars.quirrell, Chests.SILVER);
        element.AddTaks(13, 50, 18, Chars.quirrell, Chests.PURPLE);
        element.AddTaks(7, 50, 20, Chars.bellatrix, Chests.PURPLE);

        arrayLocations.Add(element);
        // MAGIC ACADEMY
        element = DataLocationEditor.Create("Magic Academy", 9, 600, 45, "School", WandState.LIGHT);
        element.AddCharPossibility(Chars.dementor, 10);
        element.AddCharPossibility(Chars.malfoi, 50);
        element.AddCharPossibility(Chars.umbridge, 30);
        element.AddCharPossibility(Chars.grindelwald, 10);

        element.AddTaks(9, 50, 10, Chars.umbridge, Chests.SILVER);
        element.AddTaks(10, 50, 9, Chars.dementor, Chests.PURPLE);

        element.AddTaks(4, 15, 5, Chars.dementor, Chests.GOLD);
        element.AddTaks(2, 21, 25, Chars.malfoi, Chests.GOLD);
        element.AddTaks(2, 18, 15, Chars.malfoi, Chests.SILVER);

        element.AddTaks(4, 50, 26, Chars.umbridge, Chests.PURPLE);
        
        element.AddTaks(7, 25, 6, Chars.grindelwald, Chests.GOLD);
        element.AddTaks(12, 50, 20, Chars.umbridge, Chests.GOLD);

        arrayLocations.Add(element);
       
        // Weights are 20 + 10 + 60 + 10 = 100.
        element = DataLocationEditor.Create("Prison", 11, 725, 55, "Sea", WandState.LIGHT);
        element.AddCharPossibility(Chars.deatheater, 20);
        element.AddCharPossibility(Chars.grindelwald, 10);
        element.AddCharPossibility(Chars.bellatrix, 60);
        element.AddCharPossibility(Chars.voldemort, 10);

        element.AddTaks(7, 50, 10, Chars.voldemort, Chests.PURPLE);

        element.AddTaks(7, 23, 4, Chars.grindelwald, Chests.GOLD);
        element.AddTaks(12, 30, 5, Chars.deatheater, Chests.SILVER);
        element.AddTaks(3, 18, 25, Chars.bellatrix, Chests.GOLD);

        element.AddTaks(12, 20, 6, Chars.grindelwald, Chests.GOLD);
        element.AddTaks(4, 50, 15, Chars.bellatrix, Chests.SILVER);

        // This is the first task rewarding Chests.characters1, which is a SPECIAL chest defined
        // later in arrayChests. Task rewards are not limited to the three SIMPLE chest types used
        // by levels.
        element.AddTaks(16, 30, 27, Chars.deatheater, Chests.characters1);
        element.AddTaks(10, 50, 20, Chars.bellatrix, Chests.SILVER);
        arrayLocations.Add(element);

        // Weights are 10 + 20 + 10 + 50 + 10 = 100, with grindelwald the most heavily weighted.
        element = DataLocationEditor.Create("Snow Village", 14, 850, 64, "Snow", WandState.LIGHT);
        element.AddCharPossibility(Chars.dementor, 10);
        element.AddCharPossibility(Chars.malfoi, 20);
        element.AddCharPossibility(Chars.umbridge, 10);
        element.AddCharPossibility(Chars.grindelwald, 50);
        element.AddCharPossibility(Chars.quirrell, 10);

        element.AddTaks(13, 50, 6, Chars.quirrell, Chests.GOLD);
        element.AddTaks(17, 30, 3, Chars.dementor, Chests.SILVER);

        element.AddTaks(4, 22, 5, Chars.dementor, Chests.GOLD);
        element.AddTaks(2, 21, 20, Chars.malfoi, Chests.PURPLE);
        element.AddTaks(15, 18, 15, Chars.malfoi, Chests.GOLD);
        
        element.AddTaks(7, 35, 20, Chars.grindelwald, Chests.GOLD);
        element.AddTaks(20, 50, 13, Chars.umbridge, Chests.characters1);
        arrayLocations.Add(element);
  
        // Weights are 20 + 20 + 50 + 10 = 100. Three of its tasks reward characters1.
        element = DataLocationEditor.Create("Nightmare Valley", 17, 825, 62, "YardNight", WandState.LIGHT);
        element.AddCharPossibility(Chars.deatheater, 20);
        element.AddCharPossibility(Chars.bellatrix, 20);
        element.AddCharPossibility(Chars.quirrell, 50);
        element.AddCharPossibility(Chars.voldemort, 10);

        element.AddTaks(1, 50, 14, Chars.voldemort, Chests.characters1);

        element.AddTaks(17, 50, 20, Chars.quirrell, Chests.GOLD);
        element.AddTaks(19, 30, 12, Chars.deatheater, Chests.GOLD);

        element.AddTaks(3, 50, 25, Chars.bellatrix, Chests.characters1);
        element.AddTaks(13, 50, 43, Chars.quirrell, Chests.PURPLE);
        
        element.AddTaks(4, 50, 15, Chars.bellatrix, Chests.GOLD);
        element.AddTaks(18, 30, 27, Chars.deatheater, Chests.characters1);
        element.AddTaks(10, 50, 20, Chars.bellatrix, Chests.PURPLE);

        arrayLocations.Add(element);

        // Only three spawnable characters, with weights 20 + 30 + 50 = 100. Here the fifth
        // argument, "Halloween", is the same as the display name.
        element = DataLocationEditor.Create("Halloween", 19, 1175, 89, "Halloween", WandState.LIGHT);
        element.AddCharPossibility(Chars.grindelwald, 20);
        element.AddCharPossibility(Chars.quirrell, 30);
        element.AddCharPossibility(Chars.voldemort, 50);

        element.AddTaks(4, 50, 50, Chars.voldemort, Chests.PURPLE);

        element.AddTaks(20, 50, 20, Chars.quirrell, Chests.GOLD);

        element.AddTaks(4, 50, 60, Chars.voldemort, Chests.characters1);
        
        element.AddTaks(7, 50, 28, Chars.grindelwald, Chests.characters1);
        element.AddTaks(22, 50, 30, Chars.quirrell, Chests.PURPLE);


        arrayLocations.Add(element);

      


        //--- GAME PARAMS
        dataGameParams.winCoinsMinHeadShot = 7;
        // In each pair, the Min value is set no higher than its Max: 7 to 9 for head shots and 4
        // to 6 for body shots.
        dataGameParams.winCoinsMaxHeadShot = 9;

        dataGameParams.winCoinsMinBodyShot = 4;
        dataGameParams.winCoinsMaxBodyShot = 6;

        // The start value is an int and the multiplier a float. Both are stored as given and
        // written inside the GameParams object by dataGameParams.GetJSON.
        dataGameParams.winCoinsBonusStartAt = 3;
        dataGameParams.winCoinsBonusMult = 1.3f;

        dataGameParams.reviveCoins = 50;

        // Set after the game params, although InitContent writes it before them; the order of
        // assignment here does not affect the output. Dobby is one of the first (true) group of
        // characters, and the value is written by its enum name.
        RateRewardCharId = Chars.dobby;

        //Chests
        arrayChests = new List<DataChestEditor>();
        DataChestEditor chest;

        chest = DataChestEditor.Create("SILVER", 1, 65,5, Chests.SILVER, 
            ChestType.SIMPLE);

        // Rewards are listed one AddDataReward call at a time, and the chest keeps them in call
        // order. For the coin and crystal tiers here, each range starts where the previous one
        // ends and doubles: 20–40, 40–80, 80–160.
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 20, 40, 15);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold2, 40, 80, 8);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold3, 80, 160, 4);

        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal1, 2, 4, 15);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal2, 4, 8, 8);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 8, 16, 4);

        // The four boost reward types map one to one onto the RewardValues of the same name, with
        // the range 30–45 for each of them except X2, which uses 25–40.
        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 30, 45, 10);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 30, 45, 12);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 30, 45, 12);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 25, 40, 12);  
        arrayChests.Add(chest);

        chest = DataChestEditor.Create("GOLD", 1, 110, 9, Chests.GOLD, 
            ChestType.SIMPLE);

        // GOLD repeats SILVER's tier layout with larger ranges. The coin tiers are 50–100, 100–200
        // and 200–400, and the last argument halves from tier to tier: 20, 10, 5.
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 50, 100, 20);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold2, 100, 200, 10);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold3, 200, 400, 5);

        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal1, 5, 10, 20);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal2, 10, 20, 10);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 20, 40, 5);
        
        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 30, 45, 5);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 30, 45, 10);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 30, 45, 5);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 25, 40, 5);  

        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, -4, 1, 7);  
        arrayChests.Add(chest);

        chest = DataChestEditor.Create("PURPLE", 1, 220, 17, Chests.PURPLE, 
            ChestType.SIMPLE);
        // In PURPLE, the coin and crystal tiers no longer double cleanly. For example, the coin
        // tiers are 130–260, 195–390 and 254–507.
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 130, 260, 8);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold2, 195, 390, 5);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold3, 254, 507, 4);

        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal1, 13, 26, 8);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal2, 20, 39, 6);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 25, 51, 5);

        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 60, 120, 5);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 60, 120, 10);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 60, 120, 5);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 45, 120, 5);  

        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, -4, 1, 20);  
        // PURPLE is the only SIMPLE chest with both a RandWand and a RandSpell row.
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, -4, 2, 19);  
        arrayChests.Add(chest);

        // This chest has the enum value charactersspells but is still SIMPLE. It is the only
        // SIMPLE chest with a RandChar row.
        chest = DataChestEditor.Create("charactersspells", 1, 250, 19, Chests.charactersspells, 
            ChestType.SIMPLE);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 150, 300, 10);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold2, 180, 360, 8);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold3, 216, 432, 7);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal1, 15, 30, 8);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal2, 18, 36, 4);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 22, 43, 2);

        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 30, 45, 5);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 30, 45, 5);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 30, 45, 5);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 25, 40, 5); 

        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, -4, 6, 21);  
        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, -4, 6, 20);  
        arrayChests.Add(chest);

        chest = DataChestEditor.Create("characters1", 1, 450, 34, Chests.characters1, 
            ChestType.SPECIAL);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 180, 360, 16);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 216, 432, 13);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 259, 518, 11);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, -4, 3, 5);
        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 3, 10, 15);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, -4, 3, 5);
        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 3, 10, 15);
        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, -4, 3, 5);
        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 3, 10, 15);
        arrayChests.Add(chest);

        // This chest contains only coin and crystal rows. There are no boost or item rows.
        chest = DataChestEditor.Create("characters2", 1, 790, 74, Chests.characters2, 
            ChestType.SPECIAL);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold1, 500, 650, 35);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold2, 650, 1000, 10);
        chest.AddDataReward(RewardTypes.RandCoins, RewardValues.Gold3, 1000, 3000, 5);

        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal1, 50, 65, 35);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal2, 65, 100, 10);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 100, 300, 5);
        arrayChests.Add(chest);

        // This chest contains only boost rows, arranged in three bands of the four boost types:
        // 180–270, 275–450 and 455–600.
        chest = DataChestEditor.Create("characterswands", 1, 500, 38, Chests.characterswands, 
            ChestType.SPECIAL);
        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 180, 270, 8);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 180, 270, 8);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 180, 270, 8);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 180, 270, 8); 


        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 275, 450, 10);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 275, 450, 10);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 275, 450, 10);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 275, 450, 10); 

        chest.AddDataReward(RewardTypes.Boost_BIGWAND, RewardValues.BIGWAND, 455, 600, 7);
        chest.AddDataReward(RewardTypes.Boost_SHIELD, RewardValues.SHIELD, 455, 600, 7);
        chest.AddDataReward(RewardTypes.Boost_POWERSHOT, RewardValues.POWERSHOT, 455, 600, 7);
        chest.AddDataReward(RewardTypes.Boost_X2, RewardValues.X2, 455, 600, 7);
        arrayChests.Add(chest);

        // The last arguments add up to 100: one crystal row with 1, six character rows with 14
        // each, and harry with 15. ItemChar rows pass a 0–0 range and name a specific character
        // through RewardValues.
        chest = DataChestEditor.Create("spells2", 1, 490, 37, Chests.spells2, 
            ChestType.SPECIAL);
        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 36, 38, 1);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.ron, 0, 0, 14);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.dumbledore, 0, 0, 14);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.minerva, 0, 0, 14);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.hermione, 0, 0, 14);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.harry, 0, 0, 15);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.harryquidditch, 0, 0, 14);
        chest.AddDataReward(RewardTypes.ItemChar, RewardValues.hagrid, 0, 0, 14);
        arrayChests.Add(chest);


        // The last argument of each row is much larger here than in the other chests, with values
        // of 5, 150 and 1500, and each block of three rows covers the char, wand and spell types.
        chest = DataChestEditor.Create("spells1", 1, 590, 45, Chests.spells1, 
            ChestType.SPECIAL);

        chest.AddDataReward(RewardTypes.RandCrystals, RewardValues.Crystal3, 44, 46, 1);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, -10, 50, 5);
        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, -10, 50, 5);
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, -10, 50, 5);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 4, 50, 150);
        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, 4, 50, 150);
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, 4, 50, 150);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 9, 50, 1500);
        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, 9, 50, 1500);
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, 9, 50, 1500);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, -10, 50, 5);
        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, -10, 50, 5);
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, -10, 50, 5);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 4, 50, 150);
        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, 4, 50, 150);
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, 4, 50, 150);

        chest.AddDataReward(RewardTypes.RandChar, RewardValues.NONE, 9, 50, 1500);
        chest.AddDataReward(RewardTypes.RandWand, RewardValues.NONE, 9, 50, 1500);
        chest.AddDataReward(RewardTypes.RandSpell, RewardValues.NONE, 9, 50, 1500);
    
        arrayChests.Add(chest);


        //Boosts
        arrayBoosts = new List<DataBoostEditor>();
        DataBoostEditor boost;

        boost = DataBoostEditor.Create(Boosts.X2, "Double Coins", 110);
        arrayBoosts.Add(boost);

        boost = DataBoostEditor.Create(Boosts.BIGWAND, "Focused Target", 60);
        arrayBoosts.Add(boost);

        boost = DataBoostEditor.Create(Boosts.SHIELD, "Shield", 100);
        arrayBoosts.Add(boost);

        boost = DataBoostEditor.Create(Boosts.POWERSHOT, "Powershot", 70);
        arrayBoosts.Add(boost);


        // Both chest types referenced here, GOLD and PURPLE, are defined in arrayChests above.
        arrayChestsForAds = new List<DataChestsForAdsEditor>();

        arrayChestsForAds.Add(DataChestsForAdsEditor.Create(Chests.GOLD, 10));
        arrayChestsForAds.Add(DataChestsForAdsEditor.Create(Chests.PURPLE, 10));


        // Stored in ascending order, from 40 up to 18000, and written to AdTimes in that same
        // order.
        arrayAdTimes = new List<float>();

        arrayAdTimes.Add(40);
        arrayAdTimes.Add(130);
        arrayAdTimes.Add(600);
        arrayAdTimes.Add(3600);
        arrayAdTimes.Add(7200);
        arrayAdTimes.Add(18000);


        arrayShopCoins = new List<DataShopCoinsEditor>();

        // Both numbers rise with the pack: 500/50, 5000/450 and 20000/1670.
        arrayShopCoins.Add(DataShopCoinsEditor.Create(ShopCoins.COINS1, 500, 50));
        arrayShopCoins.Add(DataShopCoinsEditor.Create(ShopCoins.COINS2, 5000, 450));
        arrayShopCoins.Add(DataShopCoinsEditor.Create(ShopCoins.COINS3, 20000, 1670));

        // These three lists make up the starting unlocks that InitContent writes under Main.
        arrayOpenedChars = new List<Chars>();
        arrayOpenedSpells = new List<Spells>();
        arrayOpenedLocations = new List<string>();

        // Only dumbledore, spell s04 and the location key "Quidditch" start unlocked.
        arrayOpenedChars.Add(Chars.dumbledore);
        arrayOpenedSpells.Add(Spells.s04);
        arrayOpenedLocations.Add("Quidditch");

        // Four schools, each paired with a character from the first group and a motto. All
        // characters above pass Schools.SCHOOL_1, so the other three schools are referenced only
        // here.
        arraySchools = new List<DataSchoolEdit>();

        arraySchools.Add(DataSchoolEdit.Create(Schools.SCHOOL_1, Chars.ron, "Brave and chivalrious!"));
        arraySchools.Add(DataSchoolEdit.Create(Schools.SCHOOL_2, Chars.luna, "Wits and wisdom!"));
        arraySchools.Add(DataSchoolEdit.Create(Schools.SCHOOL_3, Chars.nymphadora, "Loyal, honest, just!"));
        arraySchools.Add(DataSchoolEdit.Create(Schools.SCHOOL_4, Chars.horace, "Reach for the top!"));

    }

    /// <summary>
    /// Serializes the current field values, whatever they hold at the time of the call. Every list
    /// must be non-null, because each loop reads Count; after SetData that holds. Top-level keys
    /// are written in this order: Version, WandSpeed, OneCrystalInCoins, RateRewardCharId,
    /// GameParams, Levels, Chars, Wands, Spells, Locations, Chests, Boosts, Schools, AdTimes,
    /// ShopCoins, ChestsForAds, Main.
    /// </summary>
    public void InitContent()
    {
        // Parsing "{}" gives an empty JSON object node, so string keys can be assigned on it.
        // Assigning to a key that does not exist yet adds that key.
        JSONNode root = JSON.Parse("{}");

        // SimpleJSON turns the float into a numeric node when it is assigned, so no explicit
        // conversion is needed.
        root["Version"] = version;

        //InGame
        root["WandSpeed"] = wandSpeed;
        root["OneCrystalInCoins"] = oneCrystalInCoins;
        // The enum is written by name, not by number. For example, Chars.dobby becomes "dobby".
        root["RateRewardCharId"] = RateRewardCharId.ToString();
        // The game params become a nested object built by dataGameParams.GetJSON, rather than
        // separate top-level keys.
        root["GameParams"] = dataGameParams.GetJSON();

        //Levels
        JSONArray arrayl = new JSONArray();
        // Each loop keeps the list order, so array index i in the file is element i of the list.
        // An empty list produces an empty JSON array rather than a missing key.
        for(int i = 0; i < arrayLevels.Count; i++) {
            arrayl.Add(arrayLevels[i].GetJSON());
        }
        root["Levels"] = arrayl;

        //Chars
        JSONArray arrayc = new JSONArray();
        for(int i = 0; i < arrayChars.Count; i++) {
            arrayc.Add(arrayChars[i].GetJSON());
        }
        root["Chars"] = arrayc;

        //Wands
        JSONArray arraywa = new JSONArray();
        for(int i = 0; i < arrayWands.Count; i++) {
            arraywa.Add(arrayWands[i].GetJSON());
        }
        root["Wands"] = arraywa;

        //Spells
        JSONArray arrays = new JSONArray();
        for(int i = 0; i < arraySpells.Count; i++) {
            arrays.Add(arraySpells[i].GetJSON());
        }
        root["Spells"] = arrays;

        //Locations
        JSONArray arrayloc = new JSONArray();
        for(int i = 0; i < arrayLocations.Count; i++) {
            arrayloc.Add(arrayLocations[i].GetJSON());
        }
        root["Locations"] = arrayloc;


        //Chests
        JSONArray arraych = new JSONArray();
        for(int i = 0; i < arrayChests.Count; i++) {
            arraych.Add(arrayChests[i].GetJSON());
        }
        root["Chests"] = arraych;


        //Boosts
        JSONArray arrayb = new JSONArray();
        for(int i = 0; i < arrayBoosts.Count; i++) {
            arrayb.Add(arrayBoosts[i].GetJSON());
        }
        root["Boosts"] = arrayb;


        //Schools
        JSONArray arraysch = new JSONArray();
        for(int i = 0; i < arraySchools.Count; i++) {
            arraysch.Add(arraySchools[i].GetJSON());
        }
        root["Schools"] = arraysch;

        //AdTimes
        JSONArray adtimes = new JSONArray();
        for(int i = 0; i < arrayAdTimes.Count; i++) {
            // The floats are added as numbers directly, with no GetJSON wrapper. For example, 3600
            // is written as 3600.
            adtimes.Add(arrayAdTimes[i]);
        }
        root["AdTimes"] = adtimes;

        //ShopCoins
        JSONArray shopcoins = new JSONArray();
        for(int i = 0; i < arrayShopCoins.Count; i++) {
            shopcoins.Add(arrayShopCoins[i].GetJSON());
        }
        root["ShopCoins"] = shopcoins;

        //ChestsForAds
        JSONArray arrayCA = new JSONArray();
        for(int i = 0; i < arrayChestsForAds.Count; i++) {
            arrayCA.Add(arrayChestsForAds[i].GetJSON());
        }
        root["ChestsForAds"] = arrayCA;


        //Main
        JSONNode main = JSON.Parse("{}");

        JSONArray oc = new JSONArray();
        for(int i = 0; i < arrayOpenedChars.Count; i++) {
            // Enum values are turned into their names, matching how RateRewardCharId is written.
            oc.Add(arrayOpenedChars[i].ToString());
        }
        main["OpenedChars"] =oc;

        JSONArray os = new JSONArray();
        for(int i = 0; i < arrayOpenedSpells.Count; i++) {
            os.Add(arrayOpenedSpells[i].ToString());
        }
        main["OpenedSpells"] =os;

        JSONArray ol = new JSONArray();
        for(int i = 0; i < arrayOpenedLocations.Count; i++) {
            // These are already strings and are copied unchanged, for example "Quidditch".
            ol.Add(arrayOpenedLocations[i]);
        }
        main["OpenedLocations"] =ol;

        root["Main"] = main;

        // This is a relative path, so it resolves against the process's working directory, which
        // in the Unity editor is the project folder. File.CreateText throws
        // DirectoryNotFoundException if the Data folder does not exist.
        string path = "Assets/Resources/Data/Data.txt";
        // File.CreateText creates the file, or truncates it if it already exists, and writes
        // UTF-8. Each run therefore fully replaces the previous contents.
        StreamWriter writer = File.CreateText(path);
        // ToString produces the JSON text of the whole tree built above in a single string.
        writer.Write(root.ToString());
        // Closing the writer flushes the buffered text to disk and releases the file handle.
        writer.Close();
    }

}
