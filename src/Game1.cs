/*
 * Sets up the game's shared state: the graphics device, a save device, the screen layout, and
 * every font, texture, sound and menu that the rest of this partial class uses. The constructor
 * creates the graphics manager, registers gamer services, reads the trial flag and starts the
 * EasyStorage device prompt. XNA then calls Initialize, which fixes a 1280x720 back buffer and
 * cuts it into viewports. Initialize calls base.Initialize, which runs LoadContent. LoadContent
 * fills the texture fields, builds the menus and, in trial mode, locks some menu items. It also
 * stores the sound effects in static Unit fields, so every unit shares them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using System.Xml.Serialization;


namespace Four_Corners
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont mainFont,bigFont,creditFont;

        /// <summary>
        /// All four are filled in Initialize: player1VP and player2VP are the left and right halves
        /// of the bordered play area, screen is the whole bordered area and worldScreen is the full
        /// 1280x720 back buffer.
        /// </summary>
        Viewport player1VP, player2VP, screen, worldScreen;
        Texture2D gameOverOrb, gameOverScreen, victoryGraphic, blockSheet;
        Texture2D selectArrowSheet;
        Texture2D barBegin, barMid, barEnd, barBack;
        Texture2D divider;
        Texture2D worldBorder;
        CustomMap cMap;
        /// <summary>
        /// These four values start at zero; SELECT_ARROW_SPEED sits beside them as an ordinary
        /// float field rather than a constant.
        /// </summary>
        float selectArrowTimer = 0, SELECT_ARROW_SPEED = 1f, blockTimer = 0, orbTimer = 0;
        int mapChoice = 0;
        /// <summary>
        /// One serializer for the CustomMap type is created with the game and kept for the life of
        /// this instance.
        /// </summary>
        XmlSerializer serializer = new XmlSerializer(typeof(CustomMap));
        int customMapTopIndex = 0;
        Cursor cursor;
        MapTexture mapBG;
        bool checkDeleteSave = false; // for determining if the program should bring up the delete save dialog box
        bool editorShowDPad = true;
        Texture2D editorBorder, editorDPad;
        Texture2D upArrow, downArrow;
        List<string> customMaps;
        Texture2D customMini;
        Texture2D activeStructure;
        Texture2D Xbutton, Bbutton;
        SpriteFont editorFont;
        Menu inGameMenu;
        Texture2D inGameMenuBG;
        Texture2D RB;

        float unitAnimationTimer = 0;
        int instructionScreenIndex = 0;
        List<Texture2D> instructions;

        Texture2D golemButton;
        Texture2D capitol1Button;
        Texture2D capitol2Button;
        Texture2D spireButton;

        //Mini Maps
        Texture2D miniMap1Bare, miniMap2Bare,miniMap3Bare, miniMap4Bare, miniMap5Bare;
        Texture2D mainMenuBack, raceSelectionBack, levelSelectionBack, optionsBack;

        //Textures for Controls!
        Texture2D Abutton;

        //Textures for the Mini Maps
        Texture2D miniMap1, miniMap2, miniMap3, miniMap4, miniMap5;
        Texture2D winterOne, winterTwo, winterThree;
        Texture2D autumnOne, autumnTwo, autumnThree;
        Texture2D springOne, springTwo, springThree;
        Texture2D summerOne, summerTwo, summerThree;

        Player player1, player2;           // the two players playing the game
        Interface playerInterface;     // the interface which contains both player interfaces
        /// <summary>
        /// These lists are created empty when the game object is built, so they are never null,
        /// even before a match starts.
        /// </summary>
        List<Entity> Entities = new List<Entity>();
        List<Quary> Quaries = new List<Quary>();
        List<Projectile> projectiles = new List<Projectile>();
        Player.Controller winner;

        bool trial = false; //checks if the game is in trial or full mode!

        int level = 1;

        public GameType gameType;

        /// <summary>
        /// Nullable values start as null, so a controller index or race that has not been assigned
        /// is null rather than a default player or race.
        /// </summary>
        PlayerIndex? Player1ControllerIndex = null;
        PlayerIndex? Player2ControllerIndex = null;
        Player.Race? Player1Race = null;
        Player.Race? Player2Race = null;

        Map curMap;

        string difficulty;

        Texture2D titleScreen, splashScreen;
        GameState beforeGuide = GameState.MainMenu;

        Texture2D miniController;

        Texture2D optionsOn, optionsOff;

        int? exitConfirmationResult;

        /// <summary>
        /// Menu items are stacked downward from this point, one menuItemSeparation apart, so an
        /// item at offset n sits at Y = 232 + 50n.
        /// </summary>
        Vector2 menuStartPosition = new Vector2(368, 232);
        Menu mainMenu, levelSelect, raceSelect, difficultySelect, typeSelect, options;

        float menuItemSeparation = 50;

        /// <summary>
        /// Background music, sound effects and golems all start switched on.
        /// </summary>
        bool sound = true, soundEffects = true, golems = true;

        //Credits
        float creditsOffset = 0;



        //Splash Screen
        Texture2D splashFront, splashBack, splashWinter, splashAutumn, splashSpring, splashSummer;
        /// <summary>
        /// Each season image gets a start position and a speed vector in LoadContent.
        /// </summary>
        Vector2 splashWinterPos, splashAutumnPos, splashSpringPos, splashSummerPos, splashWinterSpeed, splashAutumnSpeed, splashSpringSpeed, splashSummerSpeed;

        Menu customMapBGSelect, editorDecision, customMapSelect;
        /// <summary>
        /// The game starts in the Title state.
        /// </summary>
        GameState gameState = GameState.Title;

        //Input
        GamePadState player1NewState, player1OldState, player2NewState, player2OldState;

        //Audio Stuff
        SoundEffect menuClick, errorClick;

        //Weather Effects
        WeatherEffect snow;
        Texture2D snowFlake;
        WeatherEffect fallingLeaves;
        Texture2D fallingLeaf;

        //Easy Storage
        readonly ISaveDevice saveDevice;
        /// <summary>
        /// The editor starts at the Decision stage.
        /// </summary>
        public EditorStage editorStage = EditorStage.Decision;

        /// <summary>
        /// One Random is created per game instance and reused, instead of creating a new generator
        /// for each draw.
        /// </summary>
        Random randGen = new Random();
        int randomNum = 0;

        /// <summary>
        /// The minutes and seconds counters both start at zero.
        /// </summary>
        int minutes = 0;
        float seconds = 0;

        public Game1()
        {
            // The GraphicsDeviceManager is created in the constructor, so the preferred sizes set
            // in Initialize can still be applied before content loads.
            graphics = new GraphicsDeviceManager(this);
            // Every Content.Load path in LoadContent is relative to this "Content" root.
            Content.RootDirectory = "Content";
            // The gamer services component joins the component list here, before the Guide is
            // queried on the next lines.
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));

            // Trial mode is first read at construction; the menu locks added in LoadContent depend
            // on this flag, and Update lifts them once Guide.IsTrialMode turns false.
            if (Guide.IsTrialMode) trial = true; // declares whether the player in trial or full mode!!!


            #region Easy Storage Setup
            // EasyStorage is told to use English before any save device is created.
            EasyStorageSettings.SetSupportedLanguages(EasyStorage.Language.English);
            // A shared device is one storage selection used by the whole game, identified by the
            // game's name.
            SharedSaveDevice sharedSaveDevice = new SharedSaveDevice("Four Corners");

            // As a component, the save device is updated alongside the game loop and can show and
            // track its selector.
            Components.Add(sharedSaveDevice);
            // Answering Force to a cancelled selector or a removed device brings the selector
            // back, instead of leaving the game with no storage device.
            sharedSaveDevice.DeviceSelectorCanceled += (sender, e) => e.Response = SaveDeviceEventResponse.Force;
            sharedSaveDevice.DeviceDisconnected += (sender, e) => e.Response = SaveDeviceEventResponse.Force;
            // The prompt is requested at construction, and the device is stored through the
            // ISaveDevice interface so later code depends only on that interface.
            sharedSaveDevice.PromptForDevice();
            saveDevice = sharedSaveDevice;
            #endregion

        }

        protected override void Initialize()
        {
            // The viewport sizes below come from these preferred values, not from the device, so
            // they match 1280x720 even before ApplyChanges runs.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;


            // Player 1 gets a 128-pixel left border and a 72-pixel top border: width 1280/2 - 128
            // = 512 and height 720 - 144 = 576, covering x 128 to 640.
            player1VP.X = 128;
            player1VP.Y = 72;
            player1VP.Width = graphics.PreferredBackBufferWidth / 2 - 128;
            player1VP.Height = graphics.PreferredBackBufferHeight - 144;

            // Player 2 starts at the screen's midpoint (x 640) with the same 512x576 size, so the
            // two halves meet exactly and leave a 128-pixel right border (640 + 512 = 1152).
            player2VP.X = graphics.PreferredBackBufferWidth / 2;
            player2VP.Y = 72;
            player2VP.Width = graphics.PreferredBackBufferWidth / 2 - 128;
            player2VP.Height = graphics.PreferredBackBufferHeight - 144;

            screen.X = 128;
            screen.Y = 72;
            // The combined play area is 1280 - 256 = 1024 wide, exactly the two player viewports
            // placed side by side.
            screen.Width = graphics.PreferredBackBufferWidth - 256;
            screen.Height = graphics.PreferredBackBufferHeight - 144;

            worldScreen.X = 0;
            worldScreen.Y = 0;
            worldScreen.Width = graphics.PreferredBackBufferWidth;
            worldScreen.Height = graphics.PreferredBackBufferHeight;

            // The interface gets a reference to the game when it is created, before
            // base.Initialize loads any content.
            playerInterface = new Interface(this);

            // ApplyChanges commits the preferred 1280x720 buffer size to the device; the next line
            // makes the same request again.
            graphics.ApplyChanges();  
            graphics.ApplyChanges();
            // base.Initialize initializes the registered components and then calls LoadContent, so
            // every field below is loaded only after the viewports exist.
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            //load the interface font
            mainFont = Content.Load<SpriteFont>("Fonts/InterfaceFont");
            // Four separate fonts are loaded; editorFont comes from the asset named confirmFont.
            bigFont = Content.Load<SpriteFont>("Fonts/BigFont");
            creditFont = Content.Load<SpriteFont>("Fonts/CreditFont");
            editorFont = Content.Load<SpriteFont>("Fonts/confirmFont");
            

            //Victory content load

            gameOverScreen = Content.Load<Texture2D>("Victory/GameOverScreen");
            // Victory textures and the bar pieces (begin, middle, end, back) are loaded as
            // separate textures.
            gameOverOrb = Content.Load<Texture2D>("Victory/GameOverOrb");
            victoryGraphic = Content.Load<Texture2D>("Victory/Victory");
            blockSheet = Content.Load<Texture2D>("Victory/BlockSheet");
            divider = Content.Load<Texture2D>("Interface/Divider");
            worldBorder = Content.Load<Texture2D>("WorldBorder");
            barBegin = Content.Load<Texture2D>("Interface/BarBegin");
            barMid= Content.Load<Texture2D> ("Interface/Bar");
            barEnd = Content.Load<Texture2D>("Interface/BarEnd");
            barBack = Content.Load<Texture2D>("Interface/BarBack");
            selectArrowSheet = Content.Load<Texture2D>("Interface/SelectArrowSheet");

            //Weather effect content load
            snowFlake = Content.Load<Texture2D>("Weather/SnowFlake");
            // The snow and leaf effects differ only in texture and numeric arguments (100, 0.2, 1
            // versus 30, 0.5, 2). Both start at the origin and receive the game instance.
            snow = new WeatherEffect(snowFlake, 100, new Vector2(0, 0), this, 0.2f, 1f);
            fallingLeaf = Content.Load<Texture2D>("Weather/FallingLeaf");
            fallingLeaves = new WeatherEffect(fallingLeaf, 30, new Vector2(0, 0), this, 0.5f, 2f);

            //Editor buttons load

            golemButton = Content.Load<Texture2D>("Editor/MiniGolemButton");
            // The two capitol buttons load assets whose names differ in case (MiniP1Button and
            // Minip2Button); the paths are used exactly as written.
            capitol1Button = Content.Load<Texture2D>("Editor/MiniP1Button");
            capitol2Button = Content.Load<Texture2D>("Editor/Minip2Button");
            spireButton = Content.Load<Texture2D>("Editor/MiniSpireButton");
            editorBorder = Content.Load<Texture2D>("Editor/EditorBorder");
            editorDPad = Content.Load<Texture2D>("Editor/DPadEditor");
            upArrow = Content.Load<Texture2D>("Editor/ArrowUp");
            downArrow = Content.Load<Texture2D>("Editor/ArrowDown");
            customMini = Content.Load<Texture2D>("Editor/MiniMapCustom");
            Xbutton = Content.Load<Texture2D>("Interface/Buttons/ButtonX");
            Bbutton = Content.Load<Texture2D>("Interface/Buttons/ButtonB");

            // pausemenu load
            inGameMenuBG = Content.Load<Texture2D>("Interface/PauseMenu");

            RB = Content.Load<Texture2D>("Interface/Buttons/ButtonRB");

            titleScreen = Content.Load<Texture2D>("Menu/title");
            splashScreen = Content.Load<Texture2D>("Menu/splash");
            
            //Control Images Load
            Abutton = Content.Load<Texture2D>("Interface/Buttons/ButtonA");

            miniController = Content.Load<Texture2D>("Menu/MainMenu/MiniController");

            optionsOn = Content.Load<Texture2D>("Menu/Options/On");
            optionsOff = Content.Load<Texture2D>("Menu/Options/Off");

            //Instructions
            instructions = new List<Texture2D>();
            // Pages are added in order, so list index 0 holds Instructions1 and index 7 holds
            // Instructions8.
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions1"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions2"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions3"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions4"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions5"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions6"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions7"));
            instructions.Add(Content.Load<Texture2D>("Menu/Instructions/Instructions8"));

            //Splash
            splashFront = Content.Load<Texture2D>("Menu/Splash/SplashFront");
            splashBack = Content.Load<Texture2D>("Menu/Splash/SplashBack");
            splashSummer = Content.Load<Texture2D>("Menu/Splash/SplashSummer");
            splashWinter = Content.Load<Texture2D>("Menu/Splash/SplashWinter");
            splashAutumn = Content.Load<Texture2D>("Menu/Splash/SplashAutumn");
            splashSpring = Content.Load<Texture2D>("Menu/Splash/SplashSpring");

            //Defining Positions 
            splashSummerPos = new Vector2(350, 200);
            // The four season images start at separate points spread across the 1280x720 screen.
            splashWinterPos = new Vector2(1000, 300);
            splashSpringPos = new Vector2(500, 550);
            splashAutumnPos = new Vector2(1050, 600);

            // The speed vectors have mixed signs, so the four images start out heading in
            // different directions.
            splashSummerSpeed = new Vector2(2, 3);
            splashWinterSpeed = new Vector2(3, -2);
            splashSpringSpeed = new Vector2(-3, -2);
            splashAutumnSpeed = new Vector2(2, -3);

            mainMenuBack = Content.Load<Texture2D>("Menu/MainMenu/MainMenuBack");
            raceSelectionBack = Content.Load<Texture2D>("Menu/Race/RaceSelectionBack");
            levelSelectionBack = Content.Load<Texture2D>("Menu/Level/LevelSelectionBack");
            optionsBack = Content.Load<Texture2D>("Menu/Options/OptionsBack");

            // Five maps each get a full mini map and a Bare variant, loaded in matching order.
            miniMap1 = Content.Load<Texture2D>("Maps/MiniMap1");
            miniMap2 = Content.Load<Texture2D>("Maps/MiniMap2");
            miniMap3 = Content.Load<Texture2D>("Maps/MiniMap3");
            miniMap4 = Content.Load<Texture2D>("Maps/MiniMap4");
            miniMap5 = Content.Load<Texture2D>("Maps/MiniMap5");
            //Minimaps Bare 
            miniMap1Bare = Content.Load<Texture2D>("Maps/MiniMap1Bare");
            miniMap2Bare = Content.Load<Texture2D>("Maps/MiniMap2Bare");
            miniMap3Bare = Content.Load<Texture2D>("Maps/MiniMap3Bare");
            miniMap4Bare = Content.Load<Texture2D>("Maps/MiniMap4Bare");
            miniMap5Bare = Content.Load<Texture2D>("Maps/MiniMap5Bare");

            // Each season has three unit sheets; some asset names end in StillSheet and some do
            // not, so the paths must stay exactly as written.
            winterOne = Content.Load<Texture2D>("Units/WinterProto1StillSheet");
            winterTwo = Content.Load<Texture2D>("Units/WinterProto2StillSheet");
            winterThree = Content.Load<Texture2D>("Units/WinterProto3StillSheet");

            autumnOne = Content.Load<Texture2D>("Units/AutumnProto1");
            autumnTwo = Content.Load<Texture2D>("Units/AutumnProto2StillSheet");
            autumnThree = Content.Load<Texture2D>("Units/AutumnProto3StillSheet");

            springOne = Content.Load<Texture2D>("Units/SpringProto1");
            springTwo = Content.Load<Texture2D>("Units/SpringProto2");
            springThree = Content.Load<Texture2D>("Units/SpringProto3");

            summerOne = Content.Load<Texture2D>("Units/SummerProto1StillSheet");
            summerTwo = Content.Load<Texture2D>("Units/SummerProto2StillSheet");
            summerThree = Content.Load<Texture2D>("Units/SummerProto3StillSheet");

            
            // Main menu items start at offset 1, not 0, so New Game sits at Y = 282 and Quit at Y
            // = 532, one slot lower than the other menus.
            mainMenu = new Menu(this);
            mainMenu.addMenuItem("New Game", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));
            mainMenu.addMenuItem("Buy Game", new Vector2(menuStartPosition.X, menuStartPosition.Y + (2 * menuItemSeparation)));
            mainMenu.addMenuItem("Instructions", new Vector2(menuStartPosition.X, menuStartPosition.Y + (3 * menuItemSeparation)));
            mainMenu.addMenuItem("Options", new Vector2(menuStartPosition.X, menuStartPosition.Y + (4 * menuItemSeparation)));
            mainMenu.addMenuItem("Credits", new Vector2(menuStartPosition.X, menuStartPosition.Y + (5 * menuItemSeparation)));
            mainMenu.addMenuItem("Quit", new Vector2(menuStartPosition.X, menuStartPosition.Y + (6 * menuItemSeparation)));

            levelSelect = new Menu(this);
            // Level 1 sits at the start point itself and Level 6 at offset 5, giving Y values from
            // 232 to 482.
            levelSelect.addMenuItem("Level 1", menuStartPosition);

            levelSelect.addMenuItem("Level 2", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));
            levelSelect.addMenuItem("Level 3", new Vector2(menuStartPosition.X, menuStartPosition.Y + (2 * menuItemSeparation)));
            levelSelect.addMenuItem("Level 4", new Vector2(menuStartPosition.X, menuStartPosition.Y + (3 * menuItemSeparation)));
            levelSelect.addMenuItem("Level 5", new Vector2(menuStartPosition.X, menuStartPosition.Y + (4 * menuItemSeparation)));
            levelSelect.addMenuItem("Level 6", new Vector2(menuStartPosition.X, menuStartPosition.Y + (5 * menuItemSeparation)));

            if (trial)
            {
                // Locked items are listed by the same label text used in addMenuItem, so in trial
                // mode only Level 1 stays open.
                levelSelect.ucanttouchthis.Add("Level 2");
                levelSelect.ucanttouchthis.Add("Level 3");
                levelSelect.ucanttouchthis.Add("Level 4");
                levelSelect.ucanttouchthis.Add("Level 5");
                levelSelect.ucanttouchthis.Add("Level 6");
            }

            raceSelect = new Menu(this);
            raceSelect.addMenuItem("Spring", menuStartPosition);
            raceSelect.addMenuItem("Summer", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));
            raceSelect.addMenuItem("Autumn", new Vector2(menuStartPosition.X, menuStartPosition.Y + (2 * menuItemSeparation)));
            raceSelect.addMenuItem("Winter", new Vector2(menuStartPosition.X, menuStartPosition.Y + (3 * menuItemSeparation)));
            

            if (trial)
            {
                // In trial mode only Spring and Summer can be chosen.
                raceSelect.ucanttouchthis.Add("Autumn");
                raceSelect.ucanttouchthis.Add("Winter");
            }

            difficultySelect = new Menu(this);
            difficultySelect.addMenuItem("Easy", menuStartPosition);
            difficultySelect.addMenuItem("Medium", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));
            difficultySelect.addMenuItem("Hard", new Vector2(menuStartPosition.X, menuStartPosition.Y + (2 * menuItemSeparation)));

            if (trial)
            {
                // In trial mode only Easy can be chosen.
                difficultySelect.ucanttouchthis.Add("Medium");
                difficultySelect.ucanttouchthis.Add("Hard");
            }

            // The One Player and Two Player items are never locked, so both game types are open in
            // trial mode.
            typeSelect = new Menu(this);
            typeSelect.addMenuItem("One Player", menuStartPosition);
            typeSelect.addMenuItem("Two Player", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));

            // The options menu holds only labels; the on/off state for each item lives in the
            // sound, soundEffects and golems flags.
            options = new Menu(this);
            options.addMenuItem("Background Music", menuStartPosition);
            options.addMenuItem("Sound Effects", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));
            options.addMenuItem("Golems", new Vector2(menuStartPosition.X, menuStartPosition.Y + (2 * menuItemSeparation)));

            // The custom map background menu lists five levels, one for each of the five mini map
            // pairs loaded above.
            customMapBGSelect = new Menu(this);
            customMapBGSelect.addMenuItem("Level 1", menuStartPosition);
            customMapBGSelect.addMenuItem("Level 2", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));
            customMapBGSelect.addMenuItem("Level 3", new Vector2(menuStartPosition.X, menuStartPosition.Y + (2 * menuItemSeparation)));
            customMapBGSelect.addMenuItem("Level 4", new Vector2(menuStartPosition.X, menuStartPosition.Y + (3 * menuItemSeparation)));
            customMapBGSelect.addMenuItem("Level 5", new Vector2(menuStartPosition.X, menuStartPosition.Y + (4 * menuItemSeparation)));

            // The editor starts with a choice between loading a saved custom map and creating a
            // new one.
            editorDecision = new Menu(this);
            editorDecision.addMenuItem("Load Custom Map", menuStartPosition);
            editorDecision.addMenuItem("Create New Map", new Vector2(menuStartPosition.X, menuStartPosition.Y + (1 * menuItemSeparation)));

            inGameMenu = new Menu(this);
            // The pause menu uses its own start point (500, 200), so Return, Save and Leave sit at
            // Y 200, 250 and 300, away from the main menu column.
            Vector2 startPoint = new Vector2(500, 200);
            inGameMenu.addMenuItem("Return", startPoint);
            inGameMenu.addMenuItem("Save", new Vector2(startPoint.X, startPoint.Y + menuItemSeparation));
            inGameMenu.addMenuItem("Leave", new Vector2(startPoint.X, startPoint.Y + (2 * menuItemSeparation)));

            // The menu sounds are instance fields, but the death, projectile and melee sounds go
            // into static Unit fields, so every unit shares one loaded copy of each.
            menuClick = Content.Load<SoundEffect>("Sounds/MenuClick");
            errorClick = Content.Load<SoundEffect>("Sounds/Error");
            Unit.death1 = Content.Load<SoundEffect>("Sounds/Death/death1");
            Unit.death2 = Content.Load<SoundEffect>("Sounds/Death/death2");
            Unit.proj1 = Content.Load<SoundEffect>("Sounds/Projectile/projectile1");
            Unit.proj2 = Content.Load<SoundEffect>("Sounds/Projectile/projectile2");
            Unit.proj3 = Content.Load<SoundEffect>("Sounds/Projectile/projectile3");
            Unit.melee1 = Content.Load<SoundEffect>("Sounds/Melee/melee1");
            Unit.melee2 = Content.Load<SoundEffect>("Sounds/Melee/melee2");
            Unit.melee3 = Content.Load<SoundEffect>("Sounds/Melee/melee3");
            Unit.melee4 = Content.Load<SoundEffect>("Sounds/Melee/melee4");
            
        }

    }
}
