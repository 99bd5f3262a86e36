/*
 * Keeps one side of the match: its currency, camera offset, unit production, possession of a unit,
 * menu selections, button prompts and, for a computer side, its build and mission decisions. After
 * construction, Initialize must fill the stance and unit option arrays. SetCurrentMap must come
 * before SetStartLocation or OffsetPlayer, because both clamp against the map bounds, and
 * SetStartLocation must come before LoadContent, because the race loader builds the capital from
 * startLocation. Each Update pays income, runs the computer logic, advances a build and adds the
 * finished unit to the shared entity list, steps the possession timers and refreshes the prompts.
 * Draw then renders the HUD and the open menu and clears those prompts.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Four_Corners
{
    public class Player
    {
        /// <summary>
        /// Source of the content manager for every texture and font load, and passed on to the
        /// capital, spirit, units and aura this class creates.
        /// </summary>
        Game game;
        /// <summary>
        /// Chooses which textures, names, costs, colour and unit classes LoadContent and CreateUnit
        /// use; Race.None matches none of their branches.
        /// </summary>
        public Player.Race race;
        /// <summary>
        /// Decides which panel Draw shows and which prompts Update sets; CreateUnit moves Menu back
        /// to Alive, and possession moves the side between Possessing and Alive.
        /// </summary>
        public Player.State state;
        /// <summary>
        /// Button prompt textures; buttonD's width and height also place the three mission cost
        /// numbers in Draw.
        /// </summary>
        Texture2D buttonA;
        Texture2D buttonB;
        Texture2D buttonY;
        Texture2D buttonD;
        Texture2D buttonRB;
        Texture2D buttonLB;

        /// <summary>
        /// possessedUnit is set from PossessUnit until either the unit dies or the one-second
        /// unpossess delay in Update ends; the possession timers only count while it is set.
        /// </summary>
        Spirit spirit;
        Unit possessedUnit;
        /// <summary>
        /// Read when the race loader builds the capital, so SetStartLocation must already have run
        /// at that point; otherwise the capital is built at the zero vector.
        /// </summary>
        Vector2 startLocation;
        public Map curMap;
        /// <summary>
        /// Drawn over the possessed unit only after possessTimer has reached one second and while
        /// the side is not unpossessing.
        /// </summary>
        public AuraEffect aura;

        //2 Player Exclusive Variables
        public enum Controller { Player1, Player2, Computer}
        /// <summary>
        /// Which row of the build menu has the cursor: Top puts the select frame on the unit
        /// sprite, Bottom on the mission icon.
        /// </summary>
        public enum Option { Top, Bottom}
        public SelectedPrototype selectedPrototype;
        public Option option;
        public GamePadState oldState;
        Player.Controller id;
        /// <summary>
        /// Nullable and only handed out by GetControllerIndex; nothing in this class reads input
        /// through it.
        /// </summary>
        PlayerIndex? MyControllerIndex;
        /// <summary>
        /// Button prompt texts for A, B and Y. An empty string hides a prompt, and Draw empties all
        /// three after drawing them, so each must be set again before every Draw.
        /// </summary>
        String tipA = "";
        String tipB = "";
        String tipY = "";
        /// <summary>
        /// Flipped by the two ToggleDisplay methods. With the top tips off, the cost numbers and
        /// D-pad prompt give way to an RB prompt; with the bottom tips off, the A, B and Y prompts
        /// give way to an LB prompt.
        /// </summary>
        bool displayTopTips;
        bool displayBotTips;
        /// <summary>
        /// Sets the camera width used when clamping (1024 when true, 512 when false) and is passed
        /// to the spirit; the menu layout is chosen separately by gameType.
        /// </summary>
        bool OnePlayer;
        /// <summary>
        /// Match counters. unitsMade rises in CreateUnit and numberOfSpires shortens the income
        /// interval in Update; numberOfGolems and unitsSlain are only zeroed in this class.
        /// </summary>
        public int unitsMade;
        public int numberOfSpires;
        public int numberOfGolems;
        public int unitsSlain;
        public Color myColor;

        /// <summary>
        /// Seconds since possession began, counted while possessedUnit is set. After 0.8 seconds
        /// the unit is marked Possessed. Once the timer reaches 1.5 it drops back to 1, so it
        /// cycles between 1 and 1.5 and never falls below the one second that the aura checks need.
        /// </summary>
        public float possessTimer;
        public float unpossessTimer;
        /// <summary>
        /// Set by UnPossessUnit. While it is true, unpossessTimer counts up, and after one second
        /// Update releases the unit.
        /// </summary>
        public bool unpossessing;
        /// <summary>
        /// Camera offset: zero at the west and north limits and negative as the view moves east or
        /// south, kept in range by OffsetPlayer and SetStartLocation.
        /// </summary>
        Vector2 offset;

        /// <summary>
        /// Created by the race loader. Update also reads its rectangle to choose the A prompt and,
        /// for a computer side, to reset buildLoc.
        /// </summary>
        protected Capital capital;//Capital building
        Texture2D prototype1;
        Texture2D prototype2;
        Texture2D prototype3;
        Texture2D prototype4;
        Texture2D arrowSheet;
        Texture2D menuPopup;
        Texture2D unitPopup;
        /// <summary>
        /// Filled by Initialize in the order Guard, Assault, Suicide, Move, FindGolem.
        /// selectedStanceIndex indexes both this array and stanceCost, so the two must keep the
        /// same order; 0 to 2 are unit missions and 3 to 4 are Essence missions.
        /// </summary>
        public Unit.Stance[] selectedStance;
        public int selectedStanceIndex;
        Texture2D assaultIcon;
        Texture2D guardIcon;
        Texture2D suicideIcon;
        Texture2D moveIcon;
        Texture2D findGolemIcon;
        /// <summary>
        /// As filled by Initialize, unitOptions holds One, Two, Three, Essence, and
        /// unitOptionsIndex indexes it, unitNames and unitCost alike, so slot 3 is the Essence slot
        /// in all three.
        /// </summary>
        public string[] unitNames;
        public SelectedPrototype[] unitOptions;
        public int unitOptionsIndex;
        Texture2D unit1;
        Texture2D unit2;
        Texture2D unit3;
        Texture2D unit4;
        Texture2D buildingMenu;
        Texture2D barBegin;
        Texture2D bar;
        Texture2D barEnd;
        /// <summary>
        /// Rectangle that new units spawn beside; set through NewBuildLoc and, for a computer side,
        /// reset from capital.Me() on every build frame.
        /// </summary>
        Rectangle buildLoc;

        Texture2D select;
        Texture2D miniMapBack;
        Texture2D miniMapFront;

        SpriteFont mainFont;
        SpriteFont outlineFont;

        /// <summary>
        /// Each flag marks a build in progress for the matching option. Update clears it when the
        /// build time passes, IsBuildingUnit reports whether any is set, and the AI here calls
        /// BuildUnit only when none is set.
        /// </summary>
        bool buildingUnit1;
        bool buildingUnit2;
        bool buildingUnit3;
        bool buildingUnit4;
        public enum SelectedPrototype { One, Two, Three, Essence }
        /// <summary>
        /// Loops from 0 to 0.6 seconds and picks one of four arrow frames, each shown for 0.15
        /// seconds.
        /// </summary>
        float arrowTimer;
        /// <summary>
        /// Counts the seconds of the current build. It is compared with the flagged option's build
        /// time: 5, 8, 11 and 5 seconds for options One, Two, Three and Essence.
        /// </summary>
        float buildTimer;
        float unit1BuildTime;
        float unit2BuildTime;
        float unit3BuildTime;
        float unit4BuildTime;
        /// <summary>
        /// Mission the next finished unit receives; BuildUnit overwrites it and DrawBuildingMenu
        /// shows its icon.
        /// </summary>
        Unit.Stance buildStance;
        /// <summary>
        /// Recomputed on every Update as the total price of moving all eligible units of this side
        /// onto Suicide, Assault or Guard, and drawn by the D-pad prompt.
        /// </summary>
        int suicideCalCost;
        int assaultCalCost;
        int guardCalCost;
        /// <summary>
        /// Starts at 1000, grows by income in Update up to 10000, and is spent through
        /// ChangeCurrency or directly by the Hard AI.
        /// </summary>
        int currency;
        float currencyTimer;
        public Player Enemy;
        /// <summary>
        /// unitCost holds one price per unitOptions slot and is filled by the race loader;
        /// stanceCost holds one price per selectedStance slot and is filled in LoadContent.
        /// </summary>
        public int[] unitCost;
        public int[] stanceCost;
        /// <summary>
        /// Picks the menu layout in the Draw methods. TwoPlayer centres menus on x 256 and
        /// OnePlayer on x 512, and every one-player coordinate is the two-player one plus 256.
        /// </summary>
        Game1.GameType gameType;
        /// <summary>
        /// Seconds of updates for this side; the Easy AI builds only Guard units while it is under
        /// 30.
        /// </summary>
        float timer;
        Random randGen;
        /// <summary>
        /// The Hard AI's chosen unitOptions index, kept across updates until the side can pay for
        /// that unit, so the AI saves up for it instead of rolling again.
        /// </summary>
        Nullable<int> chosenUnit;
        /// <summary>
        /// Easy and Medium AI cooldown. It climbs to the cooldown and is held there, so the AI
        /// decides on every update until a build starts, and it is reset to zero when a purchase
        /// cannot be paid.
        /// </summary>
        float AIHaltTimer;

		public enum Race {Winter, Autumn, Spring, Summer, None}
		/// <summary>
		/// Alive, Dead and Possessing show the HUD prompts; Menu, UnitMenu and ViewMap each draw
		/// their own panel.
		/// </summary>
		public enum State {Alive, Dead, Possessing, Menu, ViewMap, UnitMenu}

        /// <summary>
        /// Only assigns values: no content is loaded and the stance and option arrays are not
        /// created yet, so Initialize and LoadContent must still run. Every side starts with 1000
        /// currency.
        /// </summary>
        public Player(Game Game, Race R, Controller C, PlayerIndex? myControllerIndex, bool onePlayer, Game1.GameType gameTypezor)
        {
            game = Game;
            race = R;
            id = C;
            MyControllerIndex = myControllerIndex;
            OnePlayer = onePlayer;
            gameType = gameTypezor;
            state = State.Alive;
            selectedPrototype = SelectedPrototype.One;
            arrowTimer = 0f;
            option = Option.Top;
            suicideCalCost = assaultCalCost = guardCalCost = 0;
            currency = 1000;
            currencyTimer = 0f;
            selectedStanceIndex = 0;
            unitOptionsIndex = 0;
            unitNames = new string[4];
            unitCost = new int[4];
            stanceCost = new int[5];
            offset = new Vector2(0f, 0f);
            displayTopTips = true;
            displayBotTips = true;
            buildingUnit1 = false;
            buildingUnit2 = false;
            buildingUnit3 = false;
            buildingUnit4 = false;
            buildTimer = 0f;
            unit1BuildTime = 5f;
            unit2BuildTime = 8f;
            unit3BuildTime = 11f;
            unit4BuildTime = 5f;
            buildStance = Unit.Stance.Guard;
            timer = 0f;
            randGen = new Random();
            chosenUnit = null;
            AIHaltTimer = 0f;
            unitsMade = 0;
            numberOfSpires = 0;
            numberOfGolems = 0;
            unitsSlain = 0;
            myColor = Color.White;
            possessTimer = 0f;
            unpossessTimer = 0f;
            unpossessing = false;
        }


        /// <summary>
        /// Must run before the first Update or Draw, which index both arrays without checks.
        /// </summary>
        public void Initialize()
        {
            selectedStance = new Unit.Stance[5];
            selectedStance[0] = Unit.Stance.Guard;
            selectedStance[1] = Unit.Stance.Assault;
            selectedStance[2] = Unit.Stance.Suicide;
            selectedStance[3] = Unit.Stance.Move;
            selectedStance[4] = Unit.Stance.FindGolem;
            unitOptions = new SelectedPrototype[4];
            unitOptions[0] = SelectedPrototype.One;
            unitOptions[1] = SelectedPrototype.Two;
            unitOptions[2] = SelectedPrototype.Three;
            unitOptions[3] = SelectedPrototype.Essence;
        }

        /// <summary>
        /// Loads the shared HUD textures, sets the mission prices and the race's menu sprites and
        /// names, then calls the race loader for the rest. Race.None matches no branch, so neither
        /// the unit sprites nor the capital, spirit, fonts or aura are created.
        /// </summary>
        public void LoadContent()
        {
            //Load in all Interface Elements

            buttonA = game.Content.Load<Texture2D>("Interface/Buttons/ButtonA");
            buttonB = game.Content.Load<Texture2D>("Interface/Buttons/ButtonB");
            buttonY = game.Content.Load<Texture2D>("Interface/Buttons/ButtonY");
            buttonD = game.Content.Load<Texture2D>("Interface/Buttons/ButtonD");
            buttonLB = game.Content.Load<Texture2D>("Interface/Buttons/ButtonLB");
            buttonRB = game.Content.Load<Texture2D>("Interface/Buttons/ButtonRB");

            assaultIcon = game.Content.Load<Texture2D>("Interface/Icons/AssaultIcon");
            guardIcon = game.Content.Load<Texture2D>("Interface/Icons/GuardIcon");
            suicideIcon = game.Content.Load<Texture2D>("Interface/Icons/SuicideIcon");
            moveIcon = game.Content.Load<Texture2D>("Interface/Icons/MoveIcon");
            findGolemIcon = game.Content.Load<Texture2D>("Interface/Icons/FindGolemIcon");

            miniMapBack = game.Content.Load<Texture2D>("Maps/MiniBack");
            miniMapFront = game.Content.Load<Texture2D>("Maps/MiniFront");

            // Prices per selectedStance slot. A menu price is unit price plus mission price:
            // Winter option One with Assault costs 450 + 500 = 950, and an Essence with Move costs
            // 400 + 0 = 400.
            stanceCost[0] = 300;
            stanceCost[1] = 500;
            stanceCost[2] = 250;
            stanceCost[3] = 0;
            stanceCost[4] = 450;

            if (race == Race.Winter)
            {
                unit1 = game.Content.Load<Texture2D>("Units/WinterProto1");
                unit2 = game.Content.Load<Texture2D>("Units/WinterProto2");
                unit3 = game.Content.Load<Texture2D>("Units/WinterProto3");
                unit4 = game.Content.Load<Texture2D>("Units/Essence");

                // The leading spaces are part of the shown name and push it right from the fixed
                // point where DrawMenu draws it.
                unitNames[0] = "    Viking";
                unitNames[1] = "    Labrynth";
                unitNames[2] = "       Fenrir";
                unitNames[3] = "Winter Essence";
            }
            else if (race == Race.Autumn)
            {
                unit1 = game.Content.Load<Texture2D>("Units/AutumnProto1");
                unit2 = game.Content.Load<Texture2D>("Units/AutumnProto2");
                unit3 = game.Content.Load<Texture2D>("Units/AutumnProto3");
                unit4 = game.Content.Load<Texture2D>("Units/Essence");

                unitNames[0] = "    Archer";
                unitNames[1] = "      Witch";
                unitNames[2] = "   Blackguard";
                unitNames[3] = "Autumn Essence";
            }
            else if (race == Race.Spring)
            {
                unit1 = game.Content.Load<Texture2D>("Units/SpringProto1");
                unit2 = game.Content.Load<Texture2D>("Units/SpringProto2");
                unit3 = game.Content.Load<Texture2D>("Units/SpringProto3");
                unit4 = game.Content.Load<Texture2D>("Units/Essence");

                unitNames[0] = "  Samurai";
                unitNames[1] = "       Ninja";
                unitNames[2] = "      Sensei";
                unitNames[3] = "Spring Essence";
            }
            else if (race == Race.Summer)
            {
                unit1 = game.Content.Load<Texture2D>("Units/SummerProto1");
                unit2 = game.Content.Load<Texture2D>("Units/SummerProto2");
                unit3 = game.Content.Load<Texture2D>("Units/SummerProto3");
                unit4 = game.Content.Load<Texture2D>("Units/Essence");

                unitNames[0] = "   Hoplite";
                unitNames[1] = "        Sol";
                unitNames[2] = "    Colossus";
                unitNames[3] = "Summer Essence";
            }

           
            select = game.Content.Load<Texture2D>("Interface/Select");
            arrowSheet = game.Content.Load<Texture2D>("Interface/DoubleArrowSheet");
            barBegin = game.Content.Load<Texture2D>("Interface/BarBegin");
            bar = game.Content.Load<Texture2D>("Interface/Bar");
            barEnd = game.Content.Load<Texture2D>("Interface/BarEnd");
            

            // Because the race loader runs last, the capital is built from whatever startLocation
            // holds at this moment.
            if(race == Race.Winter)
                LoadContentWinter();
            else if(race == Race.Autumn)
                LoadContentAutumn();
            else if(race == Race.Spring)
                LoadContentSpring();
            else if(race == Race.Summer)
                LoadContentSummer();
        }

        /// <summary>
        /// The four race loaders differ only in colour, menu textures, the first three unit prices
        /// and the aura's name; the Essence costs 400 in each.
        /// </summary>
        public void LoadContentWinter()
        {
            // The capital and spirit are built with a reference to this player, and Update, Draw,
            // DrawCapital and MySpirit all depend on them. Cyan becomes myColor, which tints
            // Essence sprites in the menus.
            capital = new Capital(game, this, startLocation);
            myColor = Color.Cyan;

            prototype1 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype2 = game.Content.Load<Texture2D>("Units/SpringProto1");
            prototype3 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype4 = game.Content.Load<Texture2D>("Units/Essence");

            menuPopup = game.Content.Load<Texture2D>("Interface/Menus/WinterPopup");
            buildingMenu = game.Content.Load<Texture2D>("Interface/Menus/WinterBuildingMenu");
            unitPopup = game.Content.Load<Texture2D>("Interface/Menus/WinterUnitPopup");

            mainFont = game.Content.Load<SpriteFont>("Fonts/InterfaceFont");
            outlineFont = game.Content.Load<SpriteFont>("Fonts/FCFont");

            spirit = new Spirit(game, this, OnePlayer);
            // Indexed by unitOptionsIndex. The Hard AI pays only this price, while the menu and
            // the Easy and Medium AI add stanceCost to it.
            unitCost[0] = 450;
            unitCost[1] = 600;
            unitCost[2] = 950;
            unitCost[3] = 400;

            // Created with the race name; Update and DrawAura pass it the possessed unit's
            // position.
            aura = new AuraEffect(game, "Winter");
        }

        /// <summary>
        /// Same steps as LoadContentWinter, with Autumn's colour, menus, prices and aura.
        /// </summary>
        public void LoadContentAutumn()
        {
            capital = new Capital(game, this, startLocation);
            myColor = Color.OrangeRed;

            prototype1 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype2 = game.Content.Load<Texture2D>("Units/SpringProto1");
            prototype3 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype4 = game.Content.Load<Texture2D>("Units/Essence");

            menuPopup = game.Content.Load<Texture2D>("Interface/Menus/AutumnPopup");
            buildingMenu = game.Content.Load<Texture2D>("Interface/Menus/AutumnBuildingMenu");
            unitPopup = game.Content.Load<Texture2D>("Interface/Menus/AutumnUnitPopup");

            mainFont = game.Content.Load<SpriteFont>("Fonts/InterfaceFont");
            outlineFont = game.Content.Load<SpriteFont>("Fonts/FCFont");

            spirit = new Spirit(game, this, OnePlayer);
            unitCost[0] = 470;
            unitCost[1] = 500;
            unitCost[2] = 930;
            unitCost[3] = 400;

            aura = new AuraEffect(game, "Autumn");
        }

        /// <summary>
        /// Same steps as LoadContentWinter, with Spring's colour, menus, prices and aura.
        /// </summary>
        public void LoadContentSpring()
        {
            capital = new Capital(game, this, startLocation);
            myColor = Color.LimeGreen;

            prototype1 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype2 = game.Content.Load<Texture2D>("Units/SpringProto1");
            prototype3 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype4 = game.Content.Load<Texture2D>("Units/Essence");

            menuPopup = game.Content.Load<Texture2D>("Interface/Menus/SpringPopup");
            buildingMenu = game.Content.Load<Texture2D>("Interface/Menus/SpringBuildingMenu");
            unitPopup = game.Content.Load<Texture2D>("Interface/Menus/SpringUnitPopup");

            mainFont = game.Content.Load<SpriteFont>("Fonts/InterfaceFont");
            outlineFont = game.Content.Load<SpriteFont>("Fonts/FCFont");

            spirit = new Spirit(game, this, OnePlayer);
            unitCost[0] = 400;
            unitCost[1] = 520;
            unitCost[2] = 790;
            unitCost[3] = 400;

            aura = new AuraEffect(game, "Spring");
        }

        /// <summary>
        /// Same steps as LoadContentWinter, with Summer's colour, menus, prices and aura.
        /// </summary>
        public void LoadContentSummer()
        {
            capital = new Capital(game, this, startLocation);
            myColor = Color.Yellow;

            prototype1 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype2 = game.Content.Load<Texture2D>("Units/SpringProto1");
            prototype3 = game.Content.Load<Texture2D>("Units/WinterProto1");
            prototype4 = game.Content.Load<Texture2D>("Units/Essence");

            menuPopup = game.Content.Load<Texture2D>("Interface/Menus/SummerPopup");
            buildingMenu = game.Content.Load<Texture2D>("Interface/Menus/SummerBuildingMenu");
            unitPopup = game.Content.Load<Texture2D>("Interface/Menus/SummerUnitPopup");

            mainFont = game.Content.Load<SpriteFont>("Fonts/InterfaceFont");
            outlineFont = game.Content.Load<SpriteFont>("Fonts/FCFont");

            spirit = new Spirit(game, this, OnePlayer);
            unitCost[0] = 500;
            unitCost[1] = 650;
            unitCost[2] = 890;
            unitCost[3] = 400;

            aura = new AuraEffect(game, "Summer");
        }

        /// <summary>
        /// gt drives the income, build, possession and arrow timers, while gameTime drives only the
        /// match timer. Each timer adds ElapsedGameTime.Milliseconds / 1000, the millisecond part
        /// of the frame time in seconds, so a 16 ms frame adds 0.016. A dead possessed unit is
        /// released before the possession timers are stepped, and the mission costs and stance
        /// index are settled before the prompts are chosen.
        /// </summary>
        public void Update(GameTime gt, List<Entity> Entities, string difficulty, GameTime gameTime)
        {
            // The aura follows the unit only after the first second of possession and not during
            // unpossession, the same test DrawAura uses.
            if (state == State.Possessing && possessedUnit != null && !unpossessing && possessTimer >= 1f)
            {
                aura.Update(gt, possessedUnit.MyPosition());
            }

            timer += (gameTime.ElapsedGameTime.Milliseconds / 1000.0f);

            // The computer makes its build and mission choices before income and the build timer
            // are applied in this frame.
            if (id == Controller.Computer)
            {
                OnStarArtificialIntelligencePlsThx(Entities, difficulty, gt);
            }
            // Wraps at 0.6 so the menu arrows loop through four 0.15-second frames.
            arrowTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;
            if (arrowTimer >= .6f)
                arrowTimer = 0f;

            currencyTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;
            // The income interval is 1.5 seconds less 0.3 per spire. Two spires give 0.9 seconds,
            // and five or more give zero or less, so income is then paid on every update.
            if (currencyTimer >= 1.5 - 0.3 * numberOfSpires)
            {
                // Base income is 79 per interval; a computer side adds 7 on Medium or 15 on Hard,
                // so a Hard computer gets 94. The 10000 cap applies only here, not to
                // ChangeCurrency.
                currency += 79;
                if (id == Controller.Computer)
                {
                    if (difficulty == "Medium")
                        currency += 7;
                    else if (difficulty == "Hard")
                        currency += 15;
                }
                if (currency >= 10000)
                    currency = 10000;
                currencyTimer = 0f;
            }

            //Unpossess at once when the possessed unit dies
            if ( !(possessedUnit == null) )
            {
                if(possessedUnit.state == Unit.State.Dead || possessedUnit.state == Unit.State.Dying)
                {
                    // UnPossessUnit teleports the spirit to the unit, and then the fields are
                    // cleared at once here instead of waiting for the one-second unpossess delay.
                    UnPossessUnit();
                    possessedUnit = null;
                    state = State.Alive;
                    possessTimer = 0f;
                    unpossessTimer = 0f;
                    unpossessing = false;
                }
            }





            //Buildingn'

            if (IsBuildingUnit())
            {
                    // Only one build runs at a time, so a single timer serves all four flags.
                    buildTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;
                    Vector2 spawnLocation = Vector2.Zero;
                    // Human sides spawn 5 pixels below buildLoc, Player1 at its right edge and
                    // Player2 at its left. A computer side takes buildLoc from its capital every
                    // frame and spawns at the lower left. Example: buildLoc (100, 200, 64, 64)
                    // gives (164, 269) for Player1 and (100, 269) for Player2.
                    if (id != Controller.Computer)
                    {                         
                        if (id == Controller.Player1)
                            spawnLocation = new Vector2(buildLoc.X + buildLoc.Width, buildLoc.Y + buildLoc.Height + 5);
                        else if (id == Controller.Player2)
                            spawnLocation = new Vector2(buildLoc.X, buildLoc.Y + buildLoc.Height + 5);
                    }
                    else
                    {
                        NewBuildLoc(capital.Me());
                        spawnLocation = new Vector2(buildLoc.X, buildLoc.Y + buildLoc.Height + 5);
                    }
                    // The else-if chain completes at most one build per update. CreateUnit picks
                    // the unit class from unitOptionsIndex when the build ends, so the flag here
                    // only decides the build time.
                    if (buildingUnit1 && buildTimer >= unit1BuildTime)
                    {
                        buildTimer = 0f;
                        buildingUnit1 = false;
                        CreateUnit(game, spawnLocation, buildStance, Entities);
                    }

                   else if (buildingUnit2 && buildTimer >= unit2BuildTime)
                    {
                        buildTimer = 0f;
                        buildingUnit2 = false;
                        CreateUnit(game, spawnLocation, buildStance, Entities);
                    }

                   else if (buildingUnit3 && buildTimer >= unit3BuildTime)
                    {
                        buildTimer = 0f;
                        buildingUnit3 = false;
                        CreateUnit(game, spawnLocation, buildStance, Entities);
                     
                    }
                   else if (buildingUnit4 && buildTimer >= unit4BuildTime)
                   {
                       buildTimer = 0f;
                       buildingUnit4 = false;
                       CreateUnit(game, spawnLocation, buildStance, Entities);
                   }
            }

            //Possessing transition overlay
            if (possessedUnit != null)
                possessTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;
            // Both places in this class that clear possessedUnit also zero possessTimer, so this
            // step fires only while a unit is held; from 0.8 seconds on it sets the unit to
            // Possessed on every update.
            if (possessTimer >= .8)
                possessedUnit.state = Unit.State.Possessed;
            // Pulls the timer back into the 1 to 1.5 band so it stops growing while possession
            // lasts.
            if (possessTimer >= 1.5)
                possessTimer = 1f;
            if (unpossessing)
            {
                unpossessTimer += gt.ElapsedGameTime.Milliseconds / 1000.0f;
                // After one second of unpossessing, the unit gets control back as Alive and all
                // possession fields return to their starting values.
                if (unpossessTimer >= 1f)
                {
                    possessedUnit.state = Unit.State.Alive;
                    state = State.Alive;
                    possessedUnit = null;
                    possessTimer = 0f;
                    unpossessing = false;
                    unpossessTimer = 0f;
                }
            }


            //Cost of switching all eligible units to each mission, for the Assign Mission overlay (CalCost)
            suicideCalCost = 0;
            assaultCalCost = 0;
            guardCalCost = 0;

            foreach (Entity e in Entities)
            {
                if (e.kind == Entity.Kind.Unit)
                {
                    Unit unit = (Unit)e;
                    if (unit.MyOwner() == this && !unit.isEssence)
                    {
                        // Only live, unpossessed, non-Essence units count. Each adds the price of
                        // every mission it is not already on: Guard 300, Assault 500 and Suicide
                        // 250, as in stanceCost and the Global methods. Example: two Guard units
                        // and one Assault unit give suicide 750, assault 1000 and guard 300. Units
                        // on Move, FindGolem or Orbit add nothing.
                        if (unit.state != Unit.State.Dying && unit.state != Unit.State.Dead && unit.state != Unit.State.Possessed)
                        {
                            if (unit.stance == Unit.Stance.Assault)
                            {
                                suicideCalCost += 250;
                                guardCalCost += 300;
                            }
                            else if (unit.stance == Unit.Stance.Guard)
                            {
                                suicideCalCost += 250;
                                assaultCalCost += 500;
                            }
                            else if (unit.stance == Unit.Stance.Suicide)
                            {
                                assaultCalCost += 500;
                                guardCalCost += 300;
                            }
                        }
                    }
                }
            }
            spirit.Update();

            // Keeps selectedStanceIndex in the set that matches the menu choice. With the Essence
            // chosen and no unit held it is forced into 3 to 4, otherwise into 0 to 2; the Set and
            // SetTwo cycling methods then wrap inside that range.
            if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence && possessedUnit == null)
            {
                if (selectedStanceIndex == 0 || selectedStanceIndex == 1 || selectedStanceIndex == 2)
                    selectedStanceIndex = 3;
            }
            else
            {
                if (selectedStanceIndex == 3 || selectedStanceIndex == 4)
                    selectedStanceIndex = 0;
            }

            // No entity's kind is Essence (an Essence's kind is Unit), so for any possessed unit
            // this repeats the else branch above: the index goes back into the 0 to 2 range.
            if (possessedUnit != null)
                if (possessedUnit.kind != Entity.Kind.Essence)
                {
                    if (selectedStanceIndex == 4 || selectedStanceIndex == 3)
                        selectedStanceIndex = 0;
                }



            //Updating Tips
            if (state == State.Alive)
            {
                // The A prompt offers the unit menu while the spirit's centre overlaps the
                // rectangle capital.MeRelative returns for the current offset, and the map
                // otherwise.
                if (spirit.MyCenter().Intersects(capital.MeRelative(offset)))
                    tipA = "Unit Menu";
                else
                    tipA = "Map";
            }
            else if (state == State.Menu){ }
            else if (state == State.UnitMenu){ }
            else if (state == State.Possessing)
            {
				// A possessed Essence gets only the Y prompt. tipA and tipB keep their values,
				// which Draw has emptied unless ChangeTipA or ChangeTipB set them since.
				if(!possessedUnit.isEssence){
                tipA = "Change Mission";
                tipB = "Attack";
                tipY = "Unpossess";
				}else{
				tipY = "Unpossess";
				}
            }
        }

        /// <summary>
        /// Draws the spirit, the panel for the current state and the currency, then the cost
        /// numbers and button prompts for Alive, Dead and Possessing. Prompts are cleared at the
        /// end only in those three states, so text set while a menu is open is kept until one of
        /// them is drawn.
        /// </summary>
        public void Draw(SpriteBatch sp)
        {
            spirit.Draw(sp);

            if (state == State.Menu)
                DrawMenu(sp);
            else if (state == State.UnitMenu)
                DrawUnitMenu(sp);
            else if (state == State.ViewMap)
                DrawViewMap(sp);

            //Displaying Currency
            sp.DrawString(mainFont, "Currency: " + currency.ToString(), new Vector2(10, 45), Color.White);

            //Display Calculated Cost
            int guardDigits = 0, assaultDigits = 0, suicideDigits = 0;
            // guardDigits, assaultDigits and suicideDigits count the extra digits in each cost, and
            // each extra digit moves the text 5 pixels left so that the number stays centred. For
            // example, 500 has three digits, so it is shifted 10 pixels.
            if (guardCalCost > 9) { guardDigits++; }
            if (guardCalCost > 99) { guardDigits++; }
            if (guardCalCost > 999) { guardDigits++; }
            if (guardCalCost > 9999) { guardDigits++; }

            if (assaultCalCost > 9) { assaultDigits++; }
            if (assaultCalCost > 99) { assaultDigits++; }
            if (assaultCalCost > 999) { assaultDigits++; }
            if (assaultCalCost > 9999) { assaultDigits++; }

            if (suicideCalCost > 9) { suicideDigits++; }
            if (suicideCalCost > 99) { suicideDigits++; }
            if (suicideCalCost > 999) { suicideDigits++; }
            if (suicideCalCost > 9999) { suicideDigits++; }

            if (displayTopTips)
            {
                // Each cost is shifted left by the digit count; guard text starts at x 52, assault
                // at 36 plus half the D-pad prompt's width, and suicide at 16 plus its full width,
                // with assault below the other two at the prompt's height plus 90.
                if (state == State.Alive || state == State.Dead || state == State.Possessing)
                {
                    //Guard Icon + Calculated Cost
                    sp.DrawString(mainFont, guardCalCost.ToString(), new Vector2(52 - guardDigits * 5, 145), Color.White);
                    
                    //Assault Icon + Calculated Cost
                    sp.DrawString(mainFont, assaultCalCost.ToString(), new Vector2(36 - assaultDigits * 5 + buttonD.Width/2, buttonD.Height + 85 +5 ), Color.White);
                    
                    //Suicide Icon + Calculated Cost
                    sp.DrawString(mainFont, suicideCalCost.ToString(), new Vector2(16 - suicideDigits * 5 + buttonD.Width, 145), Color.White);
                }
            }


            if (state == State.Alive || state == State.Dead || state == State.Possessing)
            {
                //Info Circle Button
                Vector2 buttonALocation = new Vector2(40, 526 - buttonA.Height);
                Vector2 buttonBLocation = new Vector2(70, 476 - buttonB.Height);
                Vector2 buttonYLocation = new Vector2(40, 426 - buttonY.Height);
                // Where the D-pad prompt, or RB when the top tips are hidden, is drawn.
                Vector2 buttonDLocation = new Vector2(40, 85);

                if (tipA != "" && displayBotTips)
                {
                    sp.Draw(buttonA, buttonALocation, Color.White);
                    sp.DrawString(outlineFont, tipA, new Vector2(buttonALocation.X + 35, buttonALocation.Y + 5), Color.White);
                }
                if (tipB != "" && displayBotTips)
                {
                    sp.Draw(buttonB, buttonBLocation, Color.White);
                    sp.DrawString(outlineFont, tipB, new Vector2(buttonBLocation.X + 35, buttonBLocation.Y + 5), Color.White);

                }
                if (tipY != "" && displayBotTips)
                {
                    sp.Draw(buttonY, buttonYLocation, Color.White);
                    sp.DrawString(outlineFont, tipY, new Vector2(buttonYLocation.X + 35, buttonYLocation.Y + 5), Color.White);
                }

                //Dpad Down Button
                if (displayTopTips)
                    sp.Draw(buttonD, buttonDLocation, Color.White);

                //Right/Left Button Prompts
                if (!displayTopTips)
                {
                    // When a tip group is hidden, a bumper prompt is drawn in its place: RB at the
                    // D-pad spot and LB at the A spot.
                    sp.Draw(buttonRB, buttonDLocation, Color.White);
                }
                if (!displayBotTips)
                {
                    sp.Draw(buttonLB, buttonALocation, Color.White);
                }

                // Clearing here makes every prompt last one frame; Update or the ChangeTip methods
                // must set it again for it to stay on screen.
                tipA = "";
                tipB = "";
                tipY = "";
                
            }
        }

        /// <summary>
        /// Draws the build menu: the unit sprite on top, the mission icon below, the summed price,
        /// an animated arrow at the row with the cursor and a still arrow at the other. While a
        /// build runs, DrawBuildingMenu is drawn instead. The two layouts differ only by a
        /// 256-pixel shift in x.
        /// </summary>
        public void DrawMenu(SpriteBatch sp)
        {
            Texture2D unitsprite = unit1;
            Texture2D action = guardIcon;
            if (selectedStance[selectedStanceIndex] == Unit.Stance.Assault)
                action = assaultIcon;
            else if (selectedStance[selectedStanceIndex] == Unit.Stance.Suicide)
                action = suicideIcon;
            else if (selectedStance[selectedStanceIndex] == Unit.Stance.Move)
                action = moveIcon;
            else if (selectedStance[selectedStanceIndex] == Unit.Stance.FindGolem)
                action = findGolemIcon;

            
            // Option One keeps the unit1 default, and the Guard icon is the default when the
            // mission is none of the other four.
            if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
            {
                unitsprite = unit2;
            }
            else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
            {
                unitsprite = unit3;
            }
            else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
            {
                unitsprite = unit4;
            }


            Rectangle actionRec, spriteRec;
            #region Two-player and one-player layouts
            int cost;
            if (gameType == Game1.GameType.TwoPlayer)
            {
                actionRec = new Rectangle(256 - guardIcon.Width / 2, 304, guardIcon.Width, guardIcon.Height);            
                spriteRec = new Rectangle(256 - unitsprite.Width / 2, 188 - unitsprite.Height / 2, unitsprite.Width, unitsprite.Height);
                
                
                if (!IsBuildingUnit()){
                sp.Draw(menuPopup, new Vector2(81,88), Color.White);
                // Example: Autumn option Two with Suicide costs 500 + 250 = 750.
                cost=unitCost[unitOptionsIndex] + stanceCost[selectedStanceIndex];
                sp.DrawString(mainFont, "Cost:", new Vector2(226, 108), Color.White);
                sp.DrawString(mainFont, "" + cost, new Vector2(226,128), Color.Yellow);
                
                if (option == Option.Top)
                {

                    sp.Draw(select, new Vector2(spriteRec.Center.X - select.Width / 2, spriteRec.Center.Y - select.Height / 2), Color.White);

                    Rectangle sourcerec;

                    // arrowTimer picks one quarter of the strip: above 0.45 the fourth frame,
                    // above 0.3 the third, above 0.15 the second, otherwise the first. At 0.35 the
                    // source x is 2 × width / 4.
                    if (arrowTimer > .45f)
                        sourcerec = new Rectangle(3 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .3f)
                        sourcerec = new Rectangle(2 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .15f)
                        sourcerec = new Rectangle(arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else
                        sourcerec = new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height);

                    sp.Draw(arrowSheet,new Rectangle(181, 175, arrowSheet.Width / 4, arrowSheet.Height),
                        sourcerec, Color.White);
                    // The row without the cursor always shows the first arrow frame.
                    sp.Draw(arrowSheet, new Rectangle(181, 310, arrowSheet.Width / 4, arrowSheet.Height),
                        new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height), Color.White);


                }
                else
                {
                    sp.Draw(select, new Vector2(actionRec.Center.X - select.Width / 2, actionRec.Center.Y - select.Height / 2), Color.White);

                    Rectangle sourcerec;

                    if (arrowTimer > .45f)
                        sourcerec = new Rectangle(3 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .3f)
                        sourcerec = new Rectangle(2 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .15f)
                        sourcerec = new Rectangle(arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else
                        sourcerec = new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height);

                    sp.Draw(arrowSheet, new Rectangle(181, 310, arrowSheet.Width / 4, arrowSheet.Height),
                        sourcerec, Color.White);
                    sp.Draw(arrowSheet, new Rectangle(181, 175, arrowSheet.Width / 4, arrowSheet.Height),
                        new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height), Color.White);
                }
                if (unitOptions[unitOptionsIndex] != SelectedPrototype.Essence) {
                    sp.Draw(unitsprite, spriteRec, Color.White);
                    sp.Draw(action, actionRec, Color.White);
                }
                else
                {
                    // An Essence sprite is tinted with the race colour set by the race loader;
                    // other units are drawn untinted.
                    sp.Draw(unitsprite, spriteRec, myColor);
                    sp.Draw(action, actionRec, Color.White);
                }
                if (unitOptions[unitOptionsIndex] != SelectedPrototype.Essence)
                {
                    // Unit options label the three unit missions, while the Essence labels Move as
                    // Infiltrate and FindGolem as Possess Golem; a mission outside the matching
                    // set gets no label.
                    if (selectedStance[selectedStanceIndex] == Unit.Stance.Guard)
                        sp.DrawString(mainFont, "Guard", new Vector2(231, 348), Color.Black);
                    else if (selectedStance[selectedStanceIndex] == Unit.Stance.Assault)
                        sp.DrawString(mainFont, "Assault", new Vector2(226, 348), Color.Black);
                    else if (selectedStance[selectedStanceIndex] == Unit.Stance.Suicide)
                        sp.DrawString(mainFont, "Suicide", new Vector2(226, 348), Color.Black);
                }
                else
                {
                    if (selectedStance[selectedStanceIndex] == Unit.Stance.Move)
                        sp.DrawString(mainFont, "Infiltrate", new Vector2(224, 348), Color.Black);
                    else if (selectedStance[selectedStanceIndex] == Unit.Stance.FindGolem)
                        sp.DrawString(mainFont, "Possess Golem", new Vector2(211, 348), Color.Black);
                }


                if (unitOptions[unitOptionsIndex] == SelectedPrototype.One)
                    sp.DrawString(mainFont, unitNames[0], new Vector2(209, 223), Color.Black);
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
                    sp.DrawString(mainFont, unitNames[1], new Vector2(201, 223), Color.Black);
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
                    sp.DrawString(mainFont, unitNames[2], new Vector2(196, 223), Color.Black);
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    sp.DrawString(mainFont, unitNames[3], new Vector2(196, 218), Color.Black);
                
                }
                else
                    DrawBuildingMenu(sp, unitsprite);
            }
            else if(gameType == Game1.GameType.OnePlayer)
            {
                // Same layout as the two-player branch, moved 256 pixels right and centred on x
                // 512.
                actionRec = new Rectangle(512 - guardIcon.Width / 2, 304, guardIcon.Width, guardIcon.Height);            
                spriteRec = new Rectangle(512 - unitsprite.Width / 2, 188 - unitsprite.Height / 2, unitsprite.Width, unitsprite.Height);
                
                
                if (!IsBuildingUnit()){
                sp.Draw(menuPopup, new Vector2(337,88), Color.White);
                cost=unitCost[unitOptionsIndex] + stanceCost[selectedStanceIndex];
                sp.DrawString(mainFont, "Cost:", new Vector2(482, 108), Color.White);
                sp.DrawString(mainFont, "" + cost, new Vector2(482,128), Color.Yellow);


                if (option == Option.Top)
                {

                    sp.Draw(select, new Vector2(spriteRec.Center.X - select.Width / 2, spriteRec.Center.Y - select.Height / 2), Color.White);

                    Rectangle sourcerec;

                    if (arrowTimer > .45f)
                        sourcerec = new Rectangle(3 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .3f)
                        sourcerec = new Rectangle(2 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .15f)
                        sourcerec = new Rectangle(arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else
                        sourcerec = new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height);

                    sp.Draw(arrowSheet, new Rectangle(437, 175, arrowSheet.Width / 4, arrowSheet.Height),
                        sourcerec, Color.White);
                    sp.Draw(arrowSheet, new Rectangle(437, 310, arrowSheet.Width / 4, arrowSheet.Height),
                        new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height), Color.White);


                }
                else
                {
                    sp.Draw(select, new Vector2(actionRec.Center.X - select.Width / 2, actionRec.Center.Y - select.Height / 2), Color.White);

                    Rectangle sourcerec;

                    if (arrowTimer > .45f)
                        sourcerec = new Rectangle(3 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .3f)
                        sourcerec = new Rectangle(2 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else if (arrowTimer > .15f)
                        sourcerec = new Rectangle(arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                    else
                        sourcerec = new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height);

                    sp.Draw(arrowSheet, new Rectangle(437, 310, arrowSheet.Width / 4, arrowSheet.Height),
                        sourcerec, Color.White);
                    sp.Draw(arrowSheet, new Rectangle(437, 175, arrowSheet.Width / 4, arrowSheet.Height),
                        new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height), Color.White);
                }
                if (unitOptions[unitOptionsIndex] != SelectedPrototype.Essence)
                {
                    sp.Draw(unitsprite, spriteRec, Color.White);
                    sp.Draw(action, actionRec, Color.White);
                }
                else
                {
                    sp.Draw(unitsprite, spriteRec, myColor);
                    sp.Draw(action, actionRec, Color.White);
                }
                if (unitOptions[unitOptionsIndex] != SelectedPrototype.Essence)
                {
                    if (selectedStance[selectedStanceIndex] == Unit.Stance.Guard)
                        sp.DrawString(mainFont, "Guard", new Vector2(487, 348), Color.Black);
                    else if (selectedStance[selectedStanceIndex] == Unit.Stance.Assault)
                        sp.DrawString(mainFont, "Assault", new Vector2(482, 348), Color.Black);
                    else if (selectedStance[selectedStanceIndex] == Unit.Stance.Suicide)
                        sp.DrawString(mainFont, "Suicide", new Vector2(482, 348), Color.Black);
                }
                else
                {
                    if (selectedStance[selectedStanceIndex] == Unit.Stance.Move)
                        sp.DrawString(mainFont, "Infiltrate", new Vector2(480, 348), Color.Black);
                    else if (selectedStance[selectedStanceIndex] == Unit.Stance.FindGolem)
                        sp.DrawString(mainFont, "Possess Golem", new Vector2(467, 348), Color.Black);
                }


                if (unitOptions[unitOptionsIndex] == SelectedPrototype.One)
                    sp.DrawString(mainFont, unitNames[0], new Vector2(465, 223), Color.Black);
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
                    sp.DrawString(mainFont, unitNames[1], new Vector2(457, 223), Color.Black);
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
                    sp.DrawString(mainFont, unitNames[2], new Vector2(452, 223), Color.Black);
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    sp.DrawString(mainFont, unitNames[3], new Vector2(452, 218), Color.Black);
                }
                else
                    DrawBuildingMenu(sp, unitsprite);
            }
            #endregion


        }

        /// <summary>
        /// Shows the unit and mission under construction with a progress bar. The sprite is the one
        /// passed in, its Essence tint follows the current unitOptionsIndex, and the mission icon
        /// follows buildStance.
        /// </summary>
        public void DrawBuildingMenu(SpriteBatch sp, Texture2D unitsprite)
        {
            Texture2D action = guardIcon;
            if (buildStance == Unit.Stance.Assault)
                action = assaultIcon;
            else if (buildStance == Unit.Stance.Suicide)
                action = suicideIcon;
            else if (buildStance == Unit.Stance.FindGolem)
                action = findGolemIcon;
            else if (buildStance == Unit.Stance.Move)
                action = moveIcon;
            #region Two-player and one-player layouts
            if (gameType == Game1.GameType.TwoPlayer)
            {
                sp.Draw(buildingMenu, new Vector2(81, 88), Color.White);
         
                sp.DrawString(mainFont, "Building...", new Vector2(216, 363), Color.Black);
                // buildPercent is the build progress from 0 to 100, as in BuildPercentage.
                float buildPercent = 0;
                if (buildingUnit1)
                    buildPercent = buildTimer / unit1BuildTime * 100;
                else if (buildingUnit2)
                    buildPercent = buildTimer / unit2BuildTime * 100;
                else if (buildingUnit3)
                    buildPercent = buildTimer / unit3BuildTime * 100;
                else if (buildingUnit4)
                    buildPercent = buildTimer / unit4BuildTime * 100;
                    // Despite the indentation, the bar drawing from here on runs for every build,
                    // not only under the last else-if. The grey track is 98 two-pixel segments
                    // from x 158, with caps at 151 and 354, and gold fills one segment per whole
                    // percent. Example: 2.5 seconds into a 5-second build gives 50%, 50 gold
                    // segments and the gold end cap at 158 + 2 × 49 = 256.
                    float maxbartimer = 0;
                    sp.Draw(barBegin, new Vector2(151, 338), Color.Gray);
                    for (int j = 0; j < 98; j++)
                    {
                        sp.Draw(bar, new Vector2(158 + 2 * j, 338), Color.Gray);
                        maxbartimer = j;
                    }
                    sp.Draw(barEnd, new Vector2(354, 338), Color.Gray);    

                    sp.Draw(barBegin, new Vector2(151, 338), Color.Gold);
                    for (int j = 0; j < (int)buildPercent; j++)
                    {
                        sp.Draw(bar, new Vector2(158 + 2 * j, 338), Color.Gold);
                        maxbartimer = j;
                    }
                    // maxbartimer ends as the last gold segment. Below 1% no gold segment is drawn
                    // and it keeps 97 from the grey loop, so the gold end cap lands at 352.
                    sp.Draw(barEnd, new Vector2(158 + 2 * maxbartimer, 338), Color.Gold);   

                if (unitOptions[unitOptionsIndex] != SelectedPrototype.Essence)
                {
                    // The mission icon sits just right of the centre line and the unit sprite just
                    // left of it, both centred vertically on y 288.
                    sp.Draw(action, new Vector2(266, 288 - action.Height/2), Color.White);
                    sp.Draw(unitsprite, new Vector2(256 - unitsprite.Width, 288 - unitsprite.Height / 2), Color.White);
                }
                else
                {
                    sp.Draw(unitsprite, new Vector2(256 - unitsprite.Width, 288 - unitsprite.Height / 2), myColor);
                    sp.Draw(action, new Vector2(266, 288 - action.Height/2), Color.White);
                }
            }
            if (gameType == Game1.GameType.OnePlayer)
            {
                sp.Draw(buildingMenu, new Vector2(337, 88), Color.White);
         
                sp.DrawString(mainFont, "Building...", new Vector2(472, 363), Color.Black);
                float buildPercent = 0;
                if (buildingUnit1)
                    buildPercent = buildTimer / unit1BuildTime * 100;
                else if (buildingUnit2)
                    buildPercent = buildTimer / unit2BuildTime * 100;
                else if (buildingUnit3)
                    buildPercent = buildTimer / unit3BuildTime * 100;
                else if (buildingUnit4)
                    buildPercent = buildTimer / unit4BuildTime * 100;
                    // One-player copy of the bar, shifted 256 pixels right.
                    float maxbartimer = 0;
                    sp.Draw(barBegin, new Vector2(407, 338), Color.Gray);
                    for (int j = 0; j < 98; j++)
                    {
                        sp.Draw(bar, new Vector2(414 + 2 * j, 338), Color.Gray);
                        maxbartimer = j;
                    }
                    sp.Draw(barEnd, new Vector2(610, 338), Color.Gray);    

                    sp.Draw(barBegin, new Vector2(407, 338), Color.Gold);
                    for (int j = 0; j < (int)buildPercent; j++)
                    {
                        sp.Draw(bar, new Vector2(414 + 2 * j, 338), Color.Gold);
                        maxbartimer = j;
                    }
                    sp.Draw(barEnd, new Vector2(414 + 2 * maxbartimer, 338), Color.Gold);   

                if (unitOptions[unitOptionsIndex] != SelectedPrototype.Essence)
                {
                    sp.Draw(action, new Vector2(522, 288 - action.Height/2), Color.White);
                    sp.Draw(unitsprite, new Vector2(512 - unitsprite.Width, 288 - unitsprite.Height / 2), Color.White);
                }
                else
                {
                    sp.Draw(unitsprite, new Vector2(512 - unitsprite.Width, 288 - unitsprite.Height / 2), myColor);
                    sp.Draw(action, new Vector2(522, 288 - action.Height/2), Color.White);
                }
            }
            #endregion
        }

        /// <summary>
        /// Draws the mission picker: the price of the selected mission, an animated arrow under the
        /// icon, and the mission's icon, name and description. Only Guard, Assault and Suicide are
        /// handled; any other index draws no icon or name and an empty description.
        /// </summary>
        public void DrawUnitMenu(SpriteBatch sp)
        {
            Rectangle actionRec, spriteRec;
            Vector2 descriptionLocation;
            string description;
            #region Two-player and one-player layouts
            if (gameType == Game1.GameType.TwoPlayer)
            {
                actionRec = new Rectangle(256 - guardIcon.Width / 2, 304, guardIcon.Width, guardIcon.Height);
                descriptionLocation = new Vector2(131, 133);
                description = "";
                sp.Draw(unitPopup, new Vector2(81, 88), Color.White);
                // Shows stanceCost alone, with no unit price added, unlike DrawMenu.
                sp.DrawString(mainFont, stanceCost[selectedStanceIndex].ToString(), new Vector2(239, 368), Color.Black);


                //Arrow under Stance Sprite
                Rectangle sourcerec;

                if (arrowTimer > .45f)
                    sourcerec = new Rectangle(3 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                else if (arrowTimer > .3f)
                    sourcerec = new Rectangle(2 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                else if (arrowTimer > .15f)
                    sourcerec = new Rectangle(arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                else
                    sourcerec = new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height);

                sp.Draw(arrowSheet, new Rectangle(181, 310, arrowSheet.Width / 4, arrowSheet.Height),
                    sourcerec, Color.White);


                //Displaying Stance Sprite/Name/Description
                if (selectedStance[selectedStanceIndex] == Unit.Stance.Guard)
                {
                    sp.Draw(guardIcon, actionRec, Color.White);
                    sp.DrawString(mainFont, "Guard", new Vector2(231, 348), Color.Black);
                    description = "Defensive Mission\n\nUnit will not leave it's post.\nUnit will attack any enemies\nwithin range.";
                }
                else if (selectedStance[selectedStanceIndex] == Unit.Stance.Assault)
                {
                    sp.Draw(assaultIcon, actionRec, Color.White);
                    sp.DrawString(mainFont, "Assault", new Vector2(226, 348), Color.Black);
                    description = "Offensive Mission\n\nUnit will pursue enemy.\nUnit will attack any enemies\nwithin range.";
                }
                else if (selectedStance[selectedStanceIndex] == Unit.Stance.Suicide)
                {
                    sp.Draw(suicideIcon, actionRec, Color.White);
                    sp.DrawString(mainFont, "Suicide", new Vector2(226, 348), Color.Black);
                    description = "Suicide Mission\n\nUnit will attack enemy Capitol.\nUnit will ignore all enemy\nattackers.";
                }


                sp.DrawString(mainFont, description, descriptionLocation, Color.Bisque);
            }

            else if (gameType == Game1.GameType.OnePlayer)
            {
                // Same layout as the two-player branch, moved 256 pixels right.
                actionRec = new Rectangle(512 - guardIcon.Width / 2, 304, guardIcon.Width, guardIcon.Height);
                descriptionLocation = new Vector2(387, 133);
                description = "";
                sp.Draw(unitPopup, new Vector2(337, 88), Color.White);
                sp.DrawString(mainFont, stanceCost[selectedStanceIndex].ToString(), new Vector2(495, 368), Color.Black);


                //Arrow under Stance Sprite
                Rectangle sourcerec;

                if (arrowTimer > .45f)
                    sourcerec = new Rectangle(3 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                else if (arrowTimer > .3f)
                    sourcerec = new Rectangle(2 * arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                else if (arrowTimer > .15f)
                    sourcerec = new Rectangle(arrowSheet.Width / 4, 0, arrowSheet.Width / 4, arrowSheet.Height);
                else
                    sourcerec = new Rectangle(0, 0, arrowSheet.Width / 4, arrowSheet.Height);

                sp.Draw(arrowSheet, new Rectangle(437, 310, arrowSheet.Width / 4, arrowSheet.Height),
                    sourcerec, Color.White);


                //Displaying Stance Sprite/Name/Description
                if (selectedStance[selectedStanceIndex] == Unit.Stance.Guard)
                {
                    sp.Draw(guardIcon, actionRec, Color.White);
                    sp.DrawString(mainFont, "Guard", new Vector2(487, 348), Color.Black);
                    description = "Defensive Mission\n\nUnit will not leave it's post.\nUnit will attack any enemies\nwithin range.";
                }
                else if (selectedStance[selectedStanceIndex] == Unit.Stance.Assault)
                {
                    sp.Draw(assaultIcon, actionRec, Color.White);
                    sp.DrawString(mainFont, "Assault", new Vector2(482, 348), Color.Black);
                    description = "Offensive Mission\n\nUnit will pursue enemy.\nUnit will attack any enemies\nwithin range.";
                }
                else if (selectedStance[selectedStanceIndex] == Unit.Stance.Suicide)
                {
                    sp.Draw(suicideIcon, actionRec, Color.White);
                    sp.DrawString(mainFont, "Suicide", new Vector2(482, 348), Color.Black);
                    description = "Suicide Mission\n\nUnit will attack enemy Capitol.\nUnit will ignore all enemy\nattackers.";
                }


                sp.DrawString(mainFont, description, descriptionLocation, Color.Bisque);
            }
            #endregion
        }

        /// <summary>
        /// Draws the map view: the back frame, the map's mini-map stretched into a 230-pixel square
        /// inset 22 pixels inside the 298-pixel frame, and a front overlay on top. curMap must be
        /// set. The overlay is placed from the back texture's own size, not the 298 rectangle:
        /// horizontally centred on it less 10 pixels, with its middle 27 pixels above the texture's
        /// bottom.
        /// </summary>
        public void DrawViewMap(SpriteBatch sp)
        {
            Rectangle currentView, miniBack, miniFront;
            #region Two-player and one-player layouts
            if (gameType == Game1.GameType.TwoPlayer)
            {
                currentView = new Rectangle(141, 173, 230, 230);
                miniBack = new Rectangle(119, 151, 298, 298);
                miniFront = new Rectangle(miniBack.X + miniMapBack.Width / 2 - miniMapFront.Width / 2 -10, miniBack.Y + miniMapBack.Height - miniMapFront.Height / 2 - 27, miniMapFront.Width, miniMapFront.Height);
                sp.Draw(miniMapBack, miniBack, Color.White);
                sp.Draw(curMap.MyMiniMap(), currentView, Color.White);
                sp.Draw(miniMapFront, miniFront, Color.White);
            }
            else if (gameType == Game1.GameType.OnePlayer)
            {
                currentView = new Rectangle(397, 173, 230, 230);
                miniBack = new Rectangle(375, 151, 298, 298);
                miniFront = new Rectangle(miniBack.X + miniMapBack.Width / 2 - miniMapFront.Width / 2 -10, miniBack.Y + miniMapBack.Height - miniMapFront.Height / 2 - 27, miniMapFront.Width, miniMapFront.Height);
                sp.Draw(miniMapBack, miniBack, Color.White);
                sp.Draw(curMap.MyMiniMap(), currentView, Color.White);
                sp.Draw(miniMapFront, miniFront, Color.White);
            }
            #endregion
        }

        /// <summary>
        /// thisOffset is the view offset passed in, which may differ from this side's own offset.
        /// The aura is centred on the unit by adding half of its rectangle's size to its position.
        /// </summary>
        public void DrawAura(SpriteBatch sp, Vector2 thisOffset)
        {

            if (possessedUnit != null && state == State.Possessing && possessTimer >= 1f && !unpossessing)
                aura.Draw(sp, new Vector2(thisOffset.X + possessedUnit.MyPosition().X + (possessedUnit.Me().Width / 2), possessedUnit.MyPosition().Y + thisOffset.Y + (possessedUnit.Me().Height / 2)), thisOffset);
        }
        /*****************************************************/
        //Accessors/Mutators
        /*****************************************************/
        public Controller ID()
        {
           return id;
        }
        public Nullable<PlayerIndex> GetControllerIndex()
        {
            return MyControllerIndex;
        }
        /// <summary>
        /// Scrolls the camera by o and clamps it. X runs from 0 down to minus the map width plus
        /// the view width, which is 512 in two-player and 1024 in one-player, and Y from 0 down to
        /// minus the map height plus 576. Example: a 2048 by 1536 map in two-player keeps X in
        /// -1536 to 0 and Y in -960 to 0.
        /// </summary>
        public void OffsetPlayer(Vector2 o)
        {
            offset.X += o.X;
            offset.Y += o.Y;

            if (offset.X >= 0)
                offset.X = 0 ;
            else if(offset.X <= -curMap.MyBounds().Width + 512 && !OnePlayer)
                offset.X = -curMap.MyBounds().Width + 512 ;
            else if(offset.X <= -curMap.MyBounds().Width + 1024 && OnePlayer)
                offset.X = -curMap.MyBounds().Width + 1024 ;

            if (offset.Y >= 0)
                offset.Y = 0;
            else if (offset.Y <= -curMap.MyBounds().Height + 576)
                offset.Y = -curMap.MyBounds().Height + 576;
        }
        /// <summary>
        /// The edge tests compare floats for exact equality, which holds at the limits because the
        /// clamps assign exactly these values.
        /// </summary>
        public bool IsMaxWest()
        {
            if (offset.X == 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// The east limit depends on the view width, as in OffsetPlayer.
        /// </summary>
        public bool IsMaxEast()
        {
            if(!OnePlayer)
            {
                if (offset.X == -curMap.MyBounds().Width + 512)
                    return true;
                else
                    return false;
            }
            else
            {
                if (offset.X == -curMap.MyBounds().Width + 1024)
                    return true;
                else
                    return false;
            }
        }
        public bool IsMaxNorth()
        {
            if (offset.Y == 0)
                return true;
            else
                return false;
        }
        public bool IsMaxSouth()
        {
            if (offset.Y == -curMap.MyBounds().Height + 576)
                return true;
            else
                return false;
        }
        public Vector2 MyOffset()
        {
            return offset;
        }

        public void ToggleDisplayTopTips()
        {
            if (displayTopTips)
                displayTopTips = false;
            else
                displayTopTips = true;
        }
        public void ToggleDisplayBotTips()
        {
            if (displayBotTips)
                displayBotTips = false;
            else
                displayBotTips = true;
        }

        public Capital MyCapital(){
            return capital;
        }
        public Spirit MySpirit()
        {
            return spirit;
        }
        public int MyCurrency()
        {
            return currency;
        }
        public Rectangle MyBuildLoc(){
            return buildLoc;
        }

        /// <summary>
        /// Adds the signed amount with no floor or cap. The AI and Global methods here check the
        /// balance before they pass a negative amount.
        /// </summary>
        public void ChangeCurrency(int amount)
        {
            currency += amount;
        }

        public void DrawCapital(SpriteBatch sp, Vector2 Offset)
        {
            capital.Draw(sp, Offset);
        }

        public void NewBuildLoc(Rectangle r)
        {
            buildLoc = r;
        }

        /// <summary>
        /// Only records the unit and the state. possessTimer starts counting on the next Update,
        /// and the unit itself is set to Possessed once 0.8 seconds have passed.
        /// </summary>
        public void PossessUnit(Unit unit)
        {
            state = State.Possessing;
            possessedUnit = unit;
        }

        /// <summary>
        /// Needs possessedUnit to be set. Moves the spirit to the centre of the unit's rectangle
        /// for the current offset and starts the one-second release; the unit stays held until
        /// Update finishes it.
        /// </summary>
        public void UnPossessUnit()
        {
            Vector2 pos = new Vector2(possessedUnit.MeRelative(offset).Center.X, possessedUnit.MeRelative(offset).Center.Y);
            unpossessing = true;
            spirit.Teleport(pos);
            
        }

        public Unit MyPossessedUnit()
        {
            return possessedUnit;
        }

        public void ChangeTipA(string A)
        {
            tipA = A;
        }
        public void ChangeTipB(string B)
        {
            tipB = B;
        }
        public void ChangeTipY(string Y)
        {
            tipY = Y;
        }


        /// <summary>
        /// Wraps within the unit missions 0 to 2: increasing from 2 gives 0, and decreasing from 0
        /// gives 2.
        /// </summary>
        public void IncreaseSelectedStance()
        {
            selectedStanceIndex++;
            if (selectedStanceIndex > 2)
                selectedStanceIndex = 0;
        }

        public void DecreaseSelectedStance()
        {
            selectedStanceIndex--;
            if (selectedStanceIndex < 0)
                selectedStanceIndex = 2;
        }
        /// <summary>
        /// Wraps within the Essence missions 3 and 4: increasing from 4 gives 5 and then 3, and
        /// decreasing from 3 gives 2 and then 4.
        /// </summary>
        public void IncreaseSelectedStanceSetTwo()
        {
            selectedStanceIndex++;
            if (selectedStanceIndex > 4)
                selectedStanceIndex = 3;
        }

        public void DecreaseSelectedStanceSetTwo()
        {
            selectedStanceIndex--;
            if (selectedStanceIndex < 3)
                selectedStanceIndex = 4;
        }

        /// <summary>
        /// Cycles over the four unitOptions slots, wrapping at both ends.
        /// </summary>
        public void IncreaseUnitOption()
        {
            unitOptionsIndex++;
            if (unitOptionsIndex > unitOptions.Length - 1)
                unitOptionsIndex = 0;
        }

        public void DecreaseUnitOption()
        {
            unitOptionsIndex--;
            if (unitOptionsIndex < 0)
                unitOptionsIndex = unitOptions.Length - 1;
        }

        public bool IsBuildingUnit()
        {
            if (buildingUnit1 || buildingUnit2 || buildingUnit3 || buildingUnit4)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same progress figure that DrawBuildingMenu computes, and 0 when nothing is building.
        /// Example: 4 seconds into the 8-second option Two build gives 50.
        /// </summary>
        public float BuildPercentage()
        {
            if (buildingUnit1)
                return buildTimer / unit1BuildTime * 100;
            else if (buildingUnit2)
                return buildTimer / unit2BuildTime * 100;
            else if (buildingUnit3)
                return buildTimer / unit3BuildTime * 100;
            else if (buildingUnit4)
                return buildTimer / unit4BuildTime * 100;
            else
                return 0f;
        }

        /// <summary>
        /// Only marks the build and records the mission. It neither checks nor charges money and
        /// clears no other flag, so the AI here pays first and calls it only when IsBuildingUnit is
        /// false.
        /// </summary>
        public void BuildUnit(SelectedPrototype which, Unit.Stance Stance)
        {
            if (which == SelectedPrototype.One)
                buildingUnit1 = true;
            else if (which == SelectedPrototype.Two)
                buildingUnit2 = true;
            else if (which == SelectedPrototype.Three)
                buildingUnit3 = true;
            else if (which == SelectedPrototype.Essence)
                buildingUnit4 = true;

            buildStance = Stance;
        }

        /// <summary>
        /// curMap must be set first, because the clamp reads its bounds. Example: a start of (300,
        /// 400) on a large map gives an offset of (-44, -212).
        /// </summary>
        public void SetStartLocation(Vector2 SL)
        {
            startLocation = SL;
            // The camera is centred horizontally on the start point and placed 100 pixels above
            // the vertical centre of a 512 by 576 view. It then gets the same clamp as in
            // OffsetPlayer, with the full-screen width in a one-player game.
            offset = new Vector2(256 - SL.X, 288 - SL.Y - 100);

            if (offset.X >= 0)
                offset.X = 0;
            else if (offset.X <= -curMap.MyBounds().Width + 512 && !OnePlayer)
                offset.X = -curMap.MyBounds().Width + 512;
            else if (offset.X <= -curMap.MyBounds().Width + 1024 && OnePlayer)
                offset.X = -curMap.MyBounds().Width + 1024;
            if (offset.Y >= 0)
                offset.Y = 0;
            else if (offset.Y <= -curMap.MyBounds().Height + 576)
                offset.Y = -curMap.MyBounds().Height + 576;
        }

        public void SetCurrentMap(Map m)
        {
            curMap = m;
        }


        /// <summary>
        /// Adds one unit of the race's class for the current unitOptionsIndex at pos, with the
        /// given mission, to the shared list that Update walks. unitsMade rises even for Race.None,
        /// which adds nothing. A side in Menu is returned to Alive, so the menu closes once the
        /// unit appears.
        /// </summary>
        public void CreateUnit(Game g, Vector2 pos, Unit.Stance stance, List<Entity> Entities)
        {
            unitsMade++;
            if(race == Race.Winter)
            {
                if (unitOptions[unitOptionsIndex] == SelectedPrototype.One)
                    Entities.Add(new WinterPrototypeOne(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
                    Entities.Add(new WinterPrototypeTwo(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
                    Entities.Add(new WinterPrototypeThree(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    Entities.Add(new Essence(g, this, pos, stance));
            }
            else if(race == Race.Spring)
            {
                if (unitOptions[unitOptionsIndex] == SelectedPrototype.One)
                    Entities.Add(new SpringPrototypeOne(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
                    Entities.Add(new SpringPrototypeTwo(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
                    Entities.Add(new SpringPrototypeThree(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    Entities.Add(new Essence(g, this, pos, stance));
            }
            else if(race == Race.Autumn)
            {
                if (unitOptions[unitOptionsIndex] == SelectedPrototype.One)
                    Entities.Add(new AutumnPrototypeOne(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
                    Entities.Add(new AutumnPrototypeTwo(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
                    Entities.Add(new AutumnPrototypeThree(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    Entities.Add(new Essence(g, this, pos, stance));
            }
            else if(race == Race.Summer)
            {
                if (unitOptions[unitOptionsIndex] == SelectedPrototype.One)
                    Entities.Add(new SummerPrototypeOne(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Two)
                    Entities.Add(new SummerPrototypeTwo(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Three)
                    Entities.Add(new SummerPrototypeThree(g, this, pos, stance));
                else if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    Entities.Add(new Essence(g, this, pos, stance));
            }

            if (state == State.Menu)
                state = State.Alive;
        }

        /// <summary>
        /// Runs once per Update for a computer side. Easy and Medium wait on a cooldown and then
        /// buy a random unit with a mission, while Hard reassigns missions and tries to buy a unit
        /// on every update. A difficulty string matching none of the three does nothing.
        /// </summary>
        void OnStarArtificialIntelligencePlsThx(List<Entity> Entities, string difficulty, GameTime gt)
        {
            if(difficulty == "Easy")
            {
                #region Easy
                // Easy decides every 3 seconds of waiting. AIHaltTimer is held at exactly 3, so
                // the equality test passes on each update until a build starts or a purchase
                // fails.
                int cooldown = 3;
                AIHaltTimer += (gt.ElapsedGameTime.Milliseconds / 1000.0f);
if(AIHaltTimer > cooldown){
AIHaltTimer = cooldown;
}
                if (!IsBuildingUnit() && AIHaltTimer == cooldown)
                {
                    // Any of the four slots may be rolled; slot 3 is the Essence and gets an
                    // Essence mission.
                    unitOptionsIndex = randGen.Next(0, unitOptions.Length); //for Easy, randomize normally
                    int stanceIndex;
                    Unit.Stance stance = Unit.Stance.Guard;
                    if (unitOptionsIndex != 3)
                    {
                        stanceIndex = randGen.Next(0, 3);
                        if (stanceIndex == 0)
                            stance = Unit.Stance.Guard;
                        else if (stanceIndex == 1)
                            stance = Unit.Stance.Assault;
                        else if (stanceIndex == 2)
                            stance = Unit.Stance.Suicide;
                        // Overrides the roll while timer is under 30 seconds, so early on the Easy
                        // computer builds only Guard units.
                        if (timer < 30)
                        {
                            stance = Unit.Stance.Guard;
                        }
                    }
                    else
                    {
                        stanceIndex = randGen.Next(3, 5);
                        if (stanceIndex == 3)
                            stance = Unit.Stance.Move;
                        else if (stanceIndex == 4)
                            stance = Unit.Stance.FindGolem;
                    }
                    // stanceIndex is used both as the stance roll and as the index into stanceCost. This
                    // works because the rolls 0 to 4 line up with the order of selectedStance.
                    if (currency >= unitCost[unitOptionsIndex] + stanceCost[stanceIndex]) //stanceIndex indexes stanceCost directly.
                    {
                        // Money is taken when the build starts. A failed purchase resets the halt
                        // timer, so the next try comes 3 seconds later.
                        ChangeCurrency(-(unitCost[unitOptionsIndex] + stanceCost[stanceIndex]));
                        BuildUnit(unitOptions[unitOptionsIndex], stance);
                    }
                    else
                    {
                        AIHaltTimer = 0f;
                    }
                }

                #endregion
            }
            if(difficulty == "Medium"){
            #region Medium
            // Medium waits 20 seconds between tries. Units default to Guard (index 0) and switch
            // to Assault once computer sides already have 5 or more Guard units, while an Essence
            // rolls Move or FindGolem. Example: Summer option Three with Assault costs 890 + 500 =
            // 1390.
            int cooldown = 20;
                AIHaltTimer += (gt.ElapsedGameTime.Milliseconds / 1000.0f);
                if (AIHaltTimer > cooldown ) {
                AIHaltTimer = cooldown;
}
                if (!IsBuildingUnit() && AIHaltTimer == cooldown)
                {
                    unitOptionsIndex = randGen.Next(0, unitOptions.Length);
                    int stanceIndex = 0;
                    Unit.Stance stance = Unit.Stance.Guard;
                    if (unitOptionsIndex != 3)
                    {
                        //Guarding Unit Count
                        if (GuardingUnitsCount(Entities) >= 5)
                        {
                            stance = Unit.Stance.Assault;
                            stanceIndex = 1;
                        }
                    }
                    else if (unitOptionsIndex == 3)
                    {
                        stanceIndex = randGen.Next(3, 5);
                        if (stanceIndex == 3)
                            stance = Unit.Stance.Move;
                        else if (stanceIndex == 4)
                            stance = Unit.Stance.FindGolem;
                    }
                    if (currency >= unitCost[unitOptionsIndex] + stanceCost[stanceIndex])
                    {
                        ChangeCurrency(-(unitCost[unitOptionsIndex] + stanceCost[stanceIndex]));
                        BuildUnit(unitOptions[unitOptionsIndex], stance);
                    }
                    else
                    {
                        AIHaltTimer = 0f;
                    }
                }
            #endregion
        }
            else if(difficulty == "Hard"){
            #region Hard
                // Hard runs on every update with no cooldown. It first counts Guard units owned by
                // any computer side and looks for a type-0 Location owned by a non-computer side,
                // then changes missions, and finally tries to buy a unit.
                Random rng = new Random();
                int roll = rng.Next(1, 4);
                int numGuard = 0;
                Capital enemyCapital = null;
                foreach (Entity entity in Entities)
                {
                    if (entity.kind.Equals(Entity.Kind.Unit))
                    {
                        Unit unit = (Unit)entity;
                        if (unit.stance.Equals(Unit.Stance.Guard) && unit.MyOwner().id == Controller.Computer)
                            numGuard++;
                    }
                    if (entity.kind.Equals(Entity.Kind.Location))
                    {
                        Location location = (Location)entity;
                        // A Location of type 0 is treated as a capital and cast to Capital. If no
                        // such location belongs to a non-computer owner, enemyCapital stays null.
                        if (location.type == 0 && location.MyOwner().id != Controller.Computer)
                            enemyCapital = (Capital)entity;
                    }
                }
                if (numGuard > 2) //More than two guards: send them on assault
                {
                    // With three or more computer Guard units, each eligible unit of this side is
                    // moved to Assault at 500 apiece while money lasts; this branch is checked
                    // before the capital tests.
                    GlobalAssault(this, Entities);
                }
                else if (capital.MyHp() > capital.MyMaxHp() / 10 && enemyCapital.MyHp() < capital.MyMaxHp() / 10)
                {
                    // Attacks when this capital is above a tenth of its maximum and the enemy
                    // capital is below a tenth of this capital's maximum. Example: with a maximum
                    // of 1000, own 500 and enemy 80 trigger it.
                    GlobalSuicide(this, Entities);
                }
                else if (capital.MyHp() < capital.MyMaxHp() / 10)
                {
                    // When this capital falls below a tenth of its maximum, units are pulled back
                    // to Guard at 300 apiece.
                    GlobalGuard(this, Entities);
                }
                // The fresh roll is used only when no unit is already chosen; a chosen unit is
                // kept until it can be paid for.
                roll = rng.Next(0, unitOptions.Length);
                if (chosenUnit == null)
                    chosenUnit = roll;
                if (!IsBuildingUnit() && currency >= unitCost[(int)chosenUnit])
                {
                    // Hard pays the unit price only, with no mission price. Every non-Essence unit
                    // it builds goes on Guard, which feeds numGuard on later updates, and an
                    // Essence gets Move or FindGolem with equal chance.
                    currency -= unitCost[(int)chosenUnit];
                    unitOptionsIndex = (int)chosenUnit;
                    if (unitOptions[unitOptionsIndex] == SelectedPrototype.Essence)
                    {
                        roll = rng.Next(0, 2);
                        if (roll == 0)
                            BuildUnit(unitOptions[unitOptionsIndex], Unit.Stance.Move);
                        else if (roll == 1)
                            BuildUnit(unitOptions[unitOptionsIndex], Unit.Stance.FindGolem);
                    }
                    else
                        BuildUnit(unitOptions[unitOptionsIndex], Unit.Stance.Guard);
                    chosenUnit = null;
                }
            #endregion
        }
        }

        /// <summary>
        /// Walks the entity list and, for each live, unpossessed, non-Essence unit of curPlayer,
        /// pays 500 to move it to Assault unless it is already on Assault, Move or Orbit. The
        /// balance is checked before the mission, so the first eligible unit met below 500 ends the
        /// walk even if it needed no change. Example: 1200 currency and three Guard units switch
        /// two, leaving 200.
        /// </summary>
        void GlobalAssault(Player curPlayer, List<Entity> Entities)
        {
            foreach (Entity entity in Entities)
            {
                if (entity.kind == Entity.Kind.Unit)
                {
                    Unit unit = (Unit)entity;
                    if (unit.MyOwner() == curPlayer && !unit.isEssence && unit.state != Unit.State.Possessed && unit.state != Unit.State.Dying && unit.state != Unit.State.Dead)
                    {
                        if (curPlayer.MyCurrency() >= 500)
                        {
                            if (unit.stance != Unit.Stance.Assault && unit.stance != Unit.Stance.Move && unit.stance !=Unit.Stance.Orbit)
                            {
                                unit.stance = Unit.Stance.Assault;
                                curPlayer.ChangeCurrency(-500);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as GlobalAssault, with Suicide at 250 a unit; a unit already on Suicide, Move
        /// or Orbit is skipped.
        /// </summary>
        void GlobalSuicide(Player curPlayer, List<Entity> Entities)
        {
            foreach (Entity entity in Entities)
            {
                if (entity.kind == Entity.Kind.Unit)
                {
                    Unit unit = (Unit)entity;
                    if (unit.MyOwner() == curPlayer && !unit.isEssence && unit.state != Unit.State.Possessed && unit.state != Unit.State.Dying && unit.state != Unit.State.Dead)
                    {
                        if (curPlayer.MyCurrency() >= 250)
                        {
                            if (unit.stance != Unit.Stance.Suicide && unit.stance != Unit.Stance.Move && unit.stance != Unit.Stance.Orbit)
                            {
                                unit.stance = Unit.Stance.Suicide;
                                curPlayer.ChangeCurrency(-250);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same walk as GlobalAssault, with Guard at 300 a unit; a unit already on Guard, Move or
        /// Orbit is skipped.
        /// </summary>
        void GlobalGuard(Player curPlayer, List<Entity> Entities)
        {
            foreach (Entity entity in Entities)
            {
                if (entity.kind == Entity.Kind.Unit)
                {
                    Unit unit = (Unit)entity;
                    if (unit.MyOwner() == curPlayer && !unit.isEssence && unit.state != Unit.State.Possessed && unit.state != Unit.State.Dying && unit.state != Unit.State.Dead)
                    {
                        if (curPlayer.MyCurrency() >= 300)
                        {
                            if (unit.stance != Unit.Stance.Guard && unit.stance != Unit.Stance.Move && unit.stance != Unit.Stance.Orbit)
                            {
                                unit.stance = Unit.Stance.Guard;
                                curPlayer.ChangeCurrency(-300);
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts Guard units whose owner is any computer side, in any state, not only this side's
        /// units; the Medium AI compares the count with 5.
        /// </summary>
        int GuardingUnitsCount(List<Entity> Entities)
        {
            int count = 0;
            foreach (Entity entity in Entities)
            {
                if (entity.kind.Equals(Entity.Kind.Unit))
                {
                    Unit unit = (Unit)entity;
                    if (unit.stance.Equals(Unit.Stance.Guard) && unit.MyOwner().id == Controller.Computer)
                        count++;
                }
            }
            return count;
        }
    }
}
