/*
 * Runs the whole game as one state machine: Update sends each frame to the navigation method for
 * the current state (Load, Splash, Title, MIROVIA, Highscores, or Play for anything else), and
 * Draw renders the same state. FadeTo and FadeScreen move between states behind a black fade and
 * call the matching init method at the darkest point. In play, the player slides a pointer along
 * the ground and places timers; when a timer runs out, lightning removes everyone standing under
 * it and scores for listed targets, with a win once all targets are gone. Highscores live in a
 * highscore object, are copied to and from SaveGameData, and are written as XML to a storage
 * container when SaveGameRequested counts down. Message boxes go through Error_Call and Error_Show
 * and stop navigation while they are shown; profile, storage and trial checks run after each
 * navigation step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Gods_Plan

{
    /// <summary>
    /// All game state is kept in fields of this one class and shared between the per-state Nav,
    /// Draw and helper methods, so a field set in one state (Primary_Pad, Sniper, Score) is read by
    /// later states.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// graphics is created in the constructor and sets the 1280x720 back buffer; spriteBatch is
        /// created in LoadContent and used by every Draw helper between the single Begin and End in
        /// Draw.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Control is re-read by each navigation method for the pad it cares about; Old_Control is
        /// only copied at the end of Play_Nav's unpaused logic and gives edge detection for A in
        /// play, so A must be released and pressed again to place a second timer.
        /// </summary>
        GamePadState Control, Old_Control;
        
        // Data Variables
        bool Uses_Data = true;
        /// <summary>
        /// The game starts in Load; TargetState holds the state that FadeScreen switches to once
        /// the fade to black completes.
        /// </summary>
        state State = state.Load, TargetState;
        /// <summary>
        /// While Error.Show is true, Update skips all navigation and only Error_Show runs, so a
        /// pending message box freezes the game until it is answered.
        /// </summary>
        error Error = new error();
        /// <summary>
        /// Holds the carousel position, movement and zoom state for the covers screen; MIROVIA_Init
        /// resets its geometry each time the fade reaches that state.
        /// </summary>
        CameraControls MIROVIA = new CameraControls();
        SpriteFont Font, Font2;
        /// <summary>
        /// Becomes true only when LoadData has read or created the save; the title menu and its
        /// input wait on this flag, and Check_Profile keeps calling LoadData while it is false.
        /// </summary>
        bool DataLoaded = false;
        StorageDevice Storage_Device;
        StorageContainer Storage_Container;
        /// <summary>
        /// Handle of the storage device selector; LoadData polls its IsCompleted on later frames
        /// instead of blocking.
        /// </summary>
        IAsyncResult Selector_Result;
        /// <summary>
        /// Handle of the container open request; LoadData's catch block tests it for null to choose
        /// which error message to show.
        /// </summary>
        IAsyncResult Container_Result;
        /// <summary>
        /// Set once the selector has been shown so LoadData does not show it again every frame;
        /// cleared whenever the player returns to the press-start screen.
        /// </summary>
        bool StorageDeviceSelected;
        /// <summary>
        /// Save countdown in frames: setting it to 30 makes Update decrement it once per frame and
        /// call SaveData when it equals 1, so the SAVING bar is drawn for about 30 frames before
        /// the write, and navigation and fading both wait until it reaches 0.
        /// </summary>
        int SaveGameRequested;
        /// <summary>
        /// Used as the container name, and with ".sav" appended as the file name inside that
        /// container.
        /// </summary>
        string File_Name = "Gods_Plan_Save";
        /// <summary>
        /// The live highscore tables that the game edits and draws; SaveGameData is only a copy
        /// used for serialization.
        /// </summary>
        highscore Highscore = new highscore(false);
        /// <summary>
        /// Serialization buffer; Init_Game fills its arrays with score objects, and LoadData
        /// replaces the whole object with the deserialized one.
        /// </summary>
        SaveGameData savegamedata = new SaveGameData();
        /// <summary>
        /// Shape of the XML save file; XmlSerializer writes its public fields, so renaming a field
        /// changes the file format and older saves would no longer fill it.
        /// </summary>
        public class SaveGameData
        {
            /// <summary>
            /// Ten entries per table, matching the highscore tables that Load_Set and Save_Set copy
            /// index by index.
            /// </summary>
            public score[] Score_Play = new score[10];
            public score[] Score_Sniper = new score[10];
        }

        // Audio
        AudioCategory Volume;
        /// <summary>
        /// XACT audio objects created in Initialize; MyAudioEngine must be updated every frame,
        /// which Update does, for cues to keep playing.
        /// </summary>
        AudioEngine MyAudioEngine;
        WaveBank MyWaveBank;
        SoundBank MySoundBank;
        /// <summary>
        /// The current music cue; Init_Title stops it and fetches a fresh "track0" cue before
        /// playing, because a cue that has been stopped cannot be played again.
        /// </summary>
        Cue Music;

        // Image
        Texture2D image_title,
            image_box,
            image_mirovia_bar,
            image_mirovia_back,
            image_mirovia_arrow,
            image_mirovia_controls,
            image_mirovia_logo,
            image_mirovia_coin,
            image_control_a,
            image_control_b,
            image_control_x,
            image_control_y,
            image_control_back,
            image_menu_pointer,
            videoTexture,
            image_volume0,
            image_volume1,
            image_video_title,
            image_upsell;
        /// <summary>
        /// Cover images; cover i is paired with Titles[i], and the count also sets the carousel's
        /// start index and thumbnail width in MIROVIA_Init.
        /// </summary>
        Texture2D[] image_covers = new Texture2D[49];
        /// <summary>
        /// Display names for the covers, indexed by MIROVIA.Image in MIROVIA_Draw; it must have at
        /// least as many entries as image_covers or that lookup would go out of range.
        /// </summary>
        string[] Titles = new string[]
        { 
            "A Killer's Dream",
            "Crisis Nuclear Holocaust",
            "Mirror",
            "Advanced Rock Paper Scissors",
            "Arrow Run",
            "Bed Time Nursery Rhymes",
            "Blow",
            "Cassie's Corner",
            "Drop Zone",
            "Head Shot",
            "Head Shot 2",
            "Head Shot Z",
            "The Secret To The Perfect Pickup Line",
            "Reef Rave",
            "The Drinking Game",
            "The Headsman",
            "Wacky Water Fun",
            "War: The Card Game Advanced",
            "Who Did I Date Last Night?",
            "Don't Be Nervous Talking To Girls",
            "Hotel Danger",
            "Boom Chick Chick",
            "Mind Warp",
            "Murder On Snake Road",
            "Asylum",
            "Hockey Fights",
            "Toad Man's Bizarre Quest",
            "Catch Me If You Can",
            "Johnny's Minefield",
            "Johnny's Skydiving Lessons",
            "Ranger",
            "Try Not To Fart",
            "RAID",
            "So Many Girls So Little Time",
            "Game 35",
            "Outbreak On Uranus",
            "Shooting Models",
            "Fortune Cookies In Bed",
            "Office Affairs",
            "LOAD",
            "Lazy Gamer",
            "Why Did I Buy This?",
            "Help Fight Breast Cancer",
            "Shoot or Date",
            "Virtual Money Plant",
            "Hide and Scare",
            "Fatal Seduction",
            "The Jump Hero",
            "No Luca No"
        };
        /// <summary>
        /// Lightning frames chosen by Bolt.Num in Bolt_Draw.
        /// </summary>
        Texture2D[] image_lightning = new Texture2D[10];
        /// <summary>
        /// Person sprites loaded from "people/People1" onward; a person's Num and each Target_List
        /// entry are indexes into this array.
        /// </summary>
        Texture2D[] image_person = new Texture2D[43];

        /// <summary>
        /// Single gameplay textures filled in Load(); none of them exist before the Load state
        /// finishes, so any Draw helper other than the Load branch must not run earlier.
        /// </summary>
        Texture2D image_cloud,
            image_timer_back,
            image_timer_frame,
            image_glow,
            image_target,
            image_bolt,
            image_game_over,
            image_success,
            image_pointer,
            image_dot_line,
            image_double,
            image_triple,
            image_quad,
            image_big_a,
            image_score, 
            image_targets,
            image_highscores;
        /// <summary>
        /// Debris sprites chosen by chunk.Num.
        /// </summary>
        Texture2D[] image_chunk = new Texture2D[19];
        /// <summary>
        /// Timer marker sprites indexed by Point: Init_Level uses 0 in normal mode and 8 in sniper
        /// mode, and the same index sets the hit width in Timer_Move.
        /// </summary>
        Texture2D[] image_timer_point = new Texture2D[9];
        /// <summary>
        /// One background and one foreground per stage; Init_Level wraps Stage back to 0 at this
        /// length, so Stage_Y needs the same number of entries.
        /// </summary>
        Texture2D[] image_background = new Texture2D[4];
        Texture2D[] image_foreground = new Texture2D[4];

        // Variables
        bool Press_Start = true;
        /// <summary>
        /// Fade counts frames toward Fade_Target; the overlay alpha is Fade / Fade_Speed, so with
        /// Fade_Speed 15 a transition takes 15 frames to black and 15 back.
        /// </summary>
        int Fade = 0,
            Fade_Target = 0,
            Fade_Speed = 15;
        /// <summary>
        /// Number of Load updates to skip before the blocking content loads; Draw shows the LOADING
        /// screen during those frames.
        /// </summary>
        int Load_Wait = 3;
        /// <summary>
        /// Button latches: each is set when a press is handled and cleared when the button is seen
        /// released, so a held button triggers its action only once.
        /// </summary>
        bool Back_Pressed,
            Start_Pressed,
            A_Pressed,
            B_Pressed,
            X_Pressed,
            Y_Pressed,
            Move_Pressed;
        /// <summary>
        /// The list index equals Menu_Selection in Title_Nav; the last item is only shown and
        /// reachable in trial mode, and Draw_Main_Menu_Long matches "Music" by its text to add the
        /// on/off suffix.
        /// </summary>
        string[] Menu_Items = new string[]
        {
            "Play",
            "Sniper Mode",
            "Highscores",
            "Music",
            "Tinderbox Studio",
            "Unlock Full Game"
        };
        /// <summary>
        /// Colour used for title and menu text.
        /// </summary>
        Color Text_Color = Color.White;
        /// <summary>
        /// Frames spent on the splash; it is not reset anywhere, so the splash sound and fade
        /// happen once per run.
        /// </summary>
        int Splash_Counter = 0;
        /// <summary>
        /// Index into Menu_Items for the long menu; reset to 0 on title entry and when trial mode
        /// ends.
        /// </summary>
        int Menu_Selection = 0;
        /// <summary>
        /// Tracks whether the switch out of trial mode has been handled, so Check_Trial_Mode resets
        /// the menu only once.
        /// </summary>
        bool I_Bought_The_Game;
        /// <summary>
        /// Primary_Pad is the controller that pressed Start on the title screen; every later read
        /// of input and every Guide call uses it.
        /// </summary>
        int Primary_Pad, Secondary_Pad;
        /// <summary>
        /// Plays the video shown on the pause screen; its Volume is toggled between 0 and 1 by A
        /// while paused.
        /// </summary>
        VideoPlayer player = new VideoPlayer();
        Video video;
        /// <summary>
        /// Pause stops gameplay updates; Pause_Counter cycles 0 to 30 to blink the PAUSE text.
        /// </summary>
        bool Pause = false;
        int Pause_Counter = 0;
        /// <summary>
        /// True when the pause was caused by the system guide opening, so Update resumes only those
        /// pauses automatically and Play_Draw skips the pause screen for them.
        /// </summary>
        bool Guide_Paused = false;
        /// <summary>
        /// Pulse is in radians and drives the title text and menu pointer wobble; Coin is in
        /// degrees, 0 to 359, for the spinning coin.
        /// </summary>
        float Pulse = 0f,
            Coin = 0f;
        /// <summary>
        /// Mirrors the Music category volume so the menus can show on or off.
        /// </summary>
        bool Music_Is_On = true;
        /// <summary>
        /// Chooses between the button-per-action menu and the cursor list menu on the title screen.
        /// </summary>
        bool Menu_Short = false;

        // Stage
        List<timer> Timer_List;
        /// <summary>
        /// Per-level object lists, recreated by Init_Level; each Move method updates and culls one
        /// of them, and the matching Draw method renders it.
        /// </summary>
        List<Bolt> Bolt_List;
        List<spark> Spark_List;
        List<person> Person_List;
        List<int> Target_List;
        List<chunk> Chunk_List;
        List<FloatingNumber> Num_List;
        List<ghost> Ghost_List;

        /// <summary>
        /// Win and Lose end a level; Enter_Highscores is set by pressing A after a loss and then
        /// drives Highscores_Name_Entry each frame.
        /// </summary>
        bool Lose = false,
            Win = false,
            Enter_Highscores = false,
            Sniper = false;
        /// <summary>
        /// Level and Stage start at -1 because Init_Level increments them before use, so the first
        /// level is Level 0 (shown as 1) on Stage 0; Score counts up toward Score_Target, and
        /// Shake_A and Shake_B are pixel offsets that decay toward 0.
        /// </summary>
        int Max_People = 0,
            Max_Targets = 0,
            Level = -1,
            Bolts = 0,
            Point = 0,
            Shake_A = 0,
            Shake_B = 0,
            Score = 0,
            Score_Target = 0,
            Score_Sound = 0,
            Bonus_Counter = 0,
            Bolt_Bonus = 0,
            Man_Bonus = 0,
            Stage = -1;
        /// <summary>
        /// Score_Inc is the per-frame step of the score counter and grows by 0.25 each frame;
        /// Person_Inc adds people in sniper mode and is reset in Init_Title.
        /// </summary>
        float Score_Inc = 1,
            Person_Inc = 0;
        /// <summary>
        /// Pointer is the cursor x between 128 and 1152; Cloud_Y eases toward Cloud_Target_Y; Flash
        /// counts down from Flash_Max after each strike.
        /// </summary>
        float Pointer = 0,
            Cloud_Y = 0,
            Cloud_Target_Y = 0,
            Flash_Max = 10,
            Flash = 0;
        /// <summary>
        /// Ground line y for each stage, indexed by Stage; people stand on it, timers settle on it,
        /// and sparks and chunks use it as the floor.
        /// </summary>
        int[] Stage_Y = new int[]
        {
            539,
            550,
            550,
            445
        };
        /// <summary>
        /// Current combo banner; Init_Level replaces it with an inactive one, and Timer_Move
        /// replaces it on multi-target hits.
        /// </summary>
        bonus Bonus = new bonus();

        /// <summary>
        /// Requests a 1280x720 back buffer and adds the gamer services component, which the Guide
        /// and Gamer calls used throughout depend on.
        /// </summary>
        public Game1()
        {
            // The device manager must be created in the constructor so the preferred size applies
            // when the device is made.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            // Content.Load names are relative to this folder.
            Content.RootDirectory = "Content";
            // Without this component, Guide.IsVisible, Guide.IsTrialMode and Gamer.SignedInGamers
            // are not available.
            Components.Add(new GamerServicesComponent(this));
        }
        
        /// <summary>
        /// Creates the audio engine and banks from the XACT project files and grabs the "Music"
        /// category used by the volume toggles.
        /// </summary>
        protected override void Initialize()
        {
            // Load Audio
            MyAudioEngine = new AudioEngine("Content\\audio.xgs");
            // The wave and sound banks must be created after the engine they belong to.
            MyWaveBank = new WaveBank(MyAudioEngine, "Content\\Wave Bank.xwb");
            MySoundBank = new SoundBank(MyAudioEngine, "Content\\Sound Bank.xsb");
            // Volume.SetVolume(0f or 1f) in Title_Nav mutes or restores every cue in this
            // category.
            Volume = MyAudioEngine.GetCategory("Music");
            // An initial cue is fetched here so Init_Title can call Stop on it before anything has
            // played.
            Music = MySoundBank.GetCue("track0");
            
            // base.Initialize triggers LoadContent.
            base.Initialize();
        }

        /// <summary>
        /// Loads only what the Load state draws (fonts and the upsell image); all other textures
        /// are loaded later by Load() so this screen appears quickly.
        /// </summary>
        protected override void LoadContent()
        {
            // Load Sprites
            spriteBatch = new SpriteBatch(GraphicsDevice);
            
            // Load Fonts
            Font = Content.Load<SpriteFont>("Font");
            // Font2 is used for gameplay text such as score, level and bonuses.
            Font2 = Content.Load<SpriteFont>("Font2");

            // Drawn full screen behind the LOADING text while State is Load.
            image_upsell = Content.Load<Texture2D>("upsell");
        }

        /// <summary>
        /// Content loaded through Content is released by the content manager, so nothing is
        /// unloaded here.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Per-frame logic in a fixed order: the message box first, then, only when no box and no
        /// guide are visible, either the save countdown or (when no fade is running) state
        /// navigation followed by the profile and trial checks; animations, guide pause handling
        /// and the audio engine update run every frame regardless.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Display Error
            if (Error.Show == true) Error_Show();

            // Move Only When Guide Is Closed
            if (Error.Show == false && Microsoft.Xna.Framework.GamerServices.Guide.IsVisible == false)
            {
                // Save Data
                if (SaveGameRequested > 0)
                {
                    // Example: after SaveGameRequested is set to 30, frames see 30, 29, down to 2
                    // and only decrement; at 1 SaveData runs and the counter drops to 0, which
                    // lets navigation resume.
                    if (SaveGameRequested == 1) SaveData();
                    // While this branch runs, no navigation happens and FadeScreen also holds
                    // still, so the screen stays on the SAVING bar.
                    SaveGameRequested--;
                }
                else
                {
                    // Move When Screen Isn't Fading
                    if (Fade == 0 && Fade_Target == 0)
                    {
                        // Navigation
                        if (State == state.Load) Load();
                        else if (State == state.Splash) Splash_Nav();
                        else if (State == state.Title) Title_Nav();
                        else if (State == state.MIROVIA) MIROVIA_Nav();
                        else if (State == state.Highscores) Highscores_Nav();
                        else Play_Nav();
                        // Runs after navigation so it can override a state change, for example
                        // sending the player back to the press-start screen when the profile signs
                        // out.
                        Check_Profile();
                        // Reset for the menu when the full version is bought.
                        Check_Trial_Mode();
                    }
                }
            }

            // Animations
            if (State == state.Splash) { Coin += 1; if (Coin == 360) Coin = 0; }
            // Coin grows by exactly 1 per frame, so the equality test reliably wraps it from 360
            // back to 0.
            if (State == state.MIROVIA) { Coin += 1; if (Coin == 360) Coin = 0; }

            // Pause In Guide
            if (Guide.IsVisible == true && State == state.Play && Pause == false) { Guide_Paused = true; Pause_Game(); }
            // Only pauses marked Guide_Paused are resumed here; a pause started with Start stays
            // until the player unpauses it.
            if (Guide.IsVisible == false && State == state.Play && Pause == true && Guide_Paused == true) UnPause_Game();

            // Update Audio
            this.MyAudioEngine.Update();

            // Lets the gamer services component update.
            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the current state inside one sprite batch, then the SAVING or LOADING bar, then
        /// the fade overlay last so it covers everything.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Clearing to black gives the background for screens whose images do not fill the
            // frame.
            GraphicsDevice.Clear(Color.Black);

            // Every Draw helper assumes this Begin is open; calling one outside Draw would throw.
            spriteBatch.Begin();

            // Load
            if (State == state.Load)
            {
                // Only fonts and this image exist in the Load state, which is why this branch
                // draws nothing else.
                spriteBatch.Draw(image_upsell, new Vector2(0f, 0f), Color.White);
                // The origin is half the text width and half the height of "0", centring the
                // string on the point; the same pattern is used for most text in the file.
                spriteBatch.DrawString(Font, "LOADING", new Vector2(640f, 485f), Color.White, 0f, new Vector2(Font.MeasureString("LOADING").X / 2f, Font.MeasureString("0").Y / 2f), 0.75f, SpriteEffects.None, 0f);
            }

            // Game States
            else if (State == state.Title) Title_Draw();
            else if (State == state.Splash) Splash_Draw();
            else if (State == state.MIROVIA) MIROVIA_Draw();
            else if (State == state.Highscores) Highscores_Draw();
            else Play_Draw();

            // Save Data
            if (Uses_Data == true)
            {
                // The save bar is drawn over whatever state is shown for the whole countdown,
                // matching the frozen navigation.
                if (SaveGameRequested > 0)
                {
                    // The bar texture is loaded in Load(), which runs before any state that can
                    // request a save.
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640f, 360f), null, Color.White, 0f, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1f, SpriteEffects.None, 0f);
                    // Text is centred on the same point as the bar.
                    spriteBatch.DrawString(Font, "SAVING", new Vector2(640f, 360f), Color.White, 0f, new Vector2(Font.MeasureString("SAVING").X / 2f, Font.MeasureString("0").Y / 2f), 1f, SpriteEffects.None, 0f);
                }

                // Shown while a profile has pressed Start but the save is not yet loaded;
                // Error.No_Load suppresses it after a memory unit removal.
                if (Press_Start == false && DataLoaded == false && Error.No_Load == false)
                {
                    // Same centred bar as the saving message.
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640f, 360f), null, Color.White, 0f, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1f, SpriteEffects.None, 0f);
                    // Stays visible across the selector and container open frames until DataLoaded
                    // turns true.
                    spriteBatch.DrawString(Font, "LOADING", new Vector2(640f, 360f), Color.White, 0f, new Vector2(Font.MeasureString("LOADING").X / 2f, Font.MeasureString("0").Y / 2f), 1f, SpriteEffects.None, 0f);
                }

            }

            // Fade Screens In And Out
            FadeScreen();
            // Black overlay whose alpha is Fade / Fade_Speed; for example Fade 5 with Fade_Speed
            // 15 gives one third opacity.
            if (Fade > 0) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0) * MathHelper.Lerp(0f, 1f, (float)Fade / Fade_Speed));

            // The single End for the frame.
            spriteBatch.End();

            // Lets components draw after the game's own batch.
            base.Draw(gameTime);
        }

        //----------------------------------------------------------------------
        // Loading
        //----------------------------------------------------------------------
        private void Load()
        {
            // Waits Load_Wait updates first; once it reaches 0, all remaining content is loaded in
            // one blocking call chain on a single frame.
            if (Load_Wait > 0) Load_Wait--;
            else
            {
                // Menu
                video = Content.Load<Video>("video");
                // Menu, highscore and gameplay textures are all loaded up front, so no state loads
                // content on its own.
                image_dot_line = Content.Load<Texture2D>("dot_line");
                image_highscores = Content.Load<Texture2D>("highscores");
                
                // Game
                image_targets = Content.Load<Texture2D>("targets");
                // Gameplay HUD textures used by Play_Draw.
                image_score = Content.Load<Texture2D>("score");
                image_big_a = Content.Load<Texture2D>("big_a");
                image_double = Content.Load<Texture2D>("double");
                image_triple = Content.Load<Texture2D>("triple");
                image_quad = Content.Load<Texture2D>("quad");
                image_pointer = Content.Load<Texture2D>("pointer");
                image_game_over = Content.Load<Texture2D>("game_over");
                image_success = Content.Load<Texture2D>("success");
                image_bolt = Content.Load<Texture2D>("bolt");
                image_target = Content.Load<Texture2D>("target");
                image_glow = Content.Load<Texture2D>("glow");
                image_cloud = Content.Load<Texture2D>("cloud");
                image_timer_back = Content.Load<Texture2D>("timer_back");
                image_timer_frame = Content.Load<Texture2D>("timer_frame");
                image_volume0 = Content.Load<Texture2D>("volume0");
                image_volume1 = Content.Load<Texture2D>("volume1");
                image_video_title = Content.Load<Texture2D>("video_title");
                image_title = Content.Load<Texture2D>("title");
                image_box = Content.Load<Texture2D>("box");
                image_control_a = Content.Load<Texture2D>("control_a");
                image_control_b = Content.Load<Texture2D>("control_b");
                image_control_x = Content.Load<Texture2D>("control_x");
                image_control_y = Content.Load<Texture2D>("control_y");
                image_control_back = Content.Load<Texture2D>("back");
                image_menu_pointer = Content.Load<Texture2D>("menu_pointer");
                image_mirovia_bar = Content.Load<Texture2D>("MIROVIA/mirovia_bar");
                image_mirovia_back = Content.Load<Texture2D>("MIROVIA/mirovia_back");
                image_mirovia_arrow = Content.Load<Texture2D>("MIROVIA/mirovia_arrow");
                image_mirovia_controls = Content.Load<Texture2D>("MIROVIA/mirovia_controls");
                image_mirovia_coin = Content.Load<Texture2D>("MIROVIA/mirovia_coin");
                image_mirovia_logo = Content.Load<Texture2D>("MIROVIA/mirovia_logo");
                
                // Covers
                for (int i = 0; i < image_covers.Length; i++) image_covers[i] = Content.Load<Texture2D>("MIROVIA/cover (" + i.ToString() + ")");

                // Images
                for (int i = 0; i < image_lightning.Length; i++) image_lightning[i] = Content.Load<Texture2D>("lightning" + i.ToString());
                
                // People
                for (int i = 0; i < image_person.Length; i++) image_person[i] = Content.Load<Texture2D>("people/People" + (i + 1).ToString());
                // Chunk files are numbered from 0, unlike the people files, which start at 1.
                for (int i = 0; i < image_chunk.Length; i++) image_chunk[i] = Content.Load<Texture2D>("chunks/chunk" + i.ToString());
                
                // Hazards
                image_timer_point[0] = Content.Load<Texture2D>("timer_point0");
                // The nine marker sprites fill image_timer_point in index order.
                image_timer_point[1] = Content.Load<Texture2D>("timer_point1");
                image_timer_point[2] = Content.Load<Texture2D>("timer_point2");
                image_timer_point[3] = Content.Load<Texture2D>("timer_point3");
                image_timer_point[4] = Content.Load<Texture2D>("timer_point4");
                image_timer_point[5] = Content.Load<Texture2D>("timer_point5");
                image_timer_point[6] = Content.Load<Texture2D>("timer_point6");
                image_timer_point[7] = Content.Load<Texture2D>("timer_point7");
                image_timer_point[8] = Content.Load<Texture2D>("timer_point8");

                // Backgrounds
                image_background[0] = Content.Load<Texture2D>("background0");
                image_background[1] = Content.Load<Texture2D>("background1");
                image_background[2] = Content.Load<Texture2D>("background2");
                image_background[3] = Content.Load<Texture2D>("background3");
                
                // Foregrounds
                image_foreground[0] = Content.Load<Texture2D>("foreground0");
                image_foreground[1] = Content.Load<Texture2D>("foreground1");
                image_foreground[2] = Content.Load<Texture2D>("foreground2");
                image_foreground[3] = Content.Load<Texture2D>("foreground3");
                
                // Prepares empty score tables before the splash, because the title screen's Start
                // handling writes into them.
                Init_Game();
                // FadeTo starts the fade; the state becomes Splash when the fade completes.
                FadeTo(state.Splash);
            }
        }
        /// <summary>
        /// Creates the score objects for both the live tables and the save buffer, so Create_Set,
        /// Load_Set and Save_Set can copy fields without allocating.
        /// </summary>
        private void Init_Game()
        {
            // Opted Out of Trial Mode
            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode) I_Bought_The_Game = false;

            // Game Score
            for (int i = 0; i < Highscore.Score_Play.Length; i++)
            {
                // Each table gets its own objects; the live tables and the save buffer do not
                // share entries, so Save_Set must copy before serializing.
                Highscore.Score_Play[i] = new score();
                // LoadData replaces savegamedata wholesale on load, so these buffer objects matter
                // only until the first load.
                savegamedata.Score_Play[i] = new score();
                Highscore.Score_Sniper[i] = new score();
                savegamedata.Score_Sniper[i] = new score();
            }

            // Notification Position
            Microsoft.Xna.Framework.GamerServices.Guide.NotificationPosition = NotificationPosition.BottomCenter;
        }
        /// <summary>
        /// Called by FadeScreen when the fade reaches Title: restarts the music, resets the run
        /// counters so the next Play begins at Level 0 on Stage 0, and clears storage handles when
        /// returning to the press-start screen.
        /// </summary>
        private void Init_Title()
        {
            // Music
            Music.Stop(AudioStopOptions.Immediate);
            // A fresh cue is needed because the previous one was stopped.
            Music = MySoundBank.GetCue("track0");
            // The cue plays in the Music category, so a muted volume stays muted.
            Music.Play();

            // Navigation
            Stage = -1;
            // Score and target reset together so the counter does not animate from an old value.
            Score = 0;
            Score_Target = 0;
            Score_Inc = 1;
            Level = -1;
            Person_Inc = 0;
            // Only when back at press start are the storage fields cleared, so a new Start reopens
            // the device selector; returning from a game keeps the loaded device.
            if (Press_Start)
            {
                StorageDeviceSelected = false;
                Storage_Device = null;
                Storage_Container = null;
                Container_Result = null;
            }
            // Also keeps the long menu from showing a hidden item after trial mode ends.
            Menu_Selection = 0;
            // Set here as well as in FadeScreen, so Init_Title can be called directly.
            State = state.Title;

            // Pause
            Pause = false;
            // Clears any guide pause left from the game just quit.
            Guide_Paused = false;
        }
        /// <summary>
        /// Called by FadeScreen when the fade reaches Play, both for a new game and for the next
        /// level after a win; it advances Stage and Level, clears every object list and spawns
        /// people for the current mode.
        /// </summary>
        private void Init_Level()
        {
            // Stage
            Stage += 1;
            // Stage cycles 0, 1, 2, 3, 0 with four backgrounds, so Stage_Y, backgrounds and
            // foregrounds must keep the same length.
            if (Stage == image_background.Length) Stage = 0;

            // Counter
            Bolt_Bonus = 0;
            // Bonus totals are per level and shown on the success screen.
            Man_Bonus = 0;
            Enter_Highscores = false;
            Lose = false;
            Win = false;
            // Level starts at -1 from Init_Title, so the first call makes it 0, drawn as "LEVEL
            // 1".
            Level += 1;

            // Clouds
            Cloud_Y = -image_cloud.Height;
            // Clouds start fully above the screen and descend only when a timer is close to
            // striking.
            Cloud_Target_Y = Cloud_Y;

            // Pointer
            Pointer = 640f;

            // Lists
            Timer_List = new List<timer>();
            // New lists drop any bolts, sparks, chunks, ghosts or numbers left from the previous
            // level.
            Bolt_List = new List<Bolt>();
            Spark_List = new List<spark>();
            Person_List = new List<person>();
            Target_List = new List<int>();
            Chunk_List = new List<chunk>();
            Num_List = new List<FloatingNumber>();
            Ghost_List = new List<ghost>();
            Bonus = new bonus();

            // Mode
            if (Sniper == true)
            {
                // Sniper difficulty grows a quarter person per level: levels 1 to 3 give 0.25, 0.5
                // and 0.75, truncated to 0, so 6 people; the fourth level reaches 1.0 and 7
                // people.
                Person_Inc += 0.25f;
                // The cast truncates toward zero, so only whole increments add a person.
                Max_People = 6 + (int)Person_Inc;
                // A single target per level in sniper mode.
                Max_Targets = 1;
                // Sniper mode has no bolt limit; Play_Nav allows placing a timer whenever Sniper
                // is true.
                Bolts = 0;
                // Sniper mode uses marker sprite 8, which also sets the hit width in Timer_Move.
                Point = 8;
            }
            else
            {
                // Normal mode: ten people, two of them targets, and five bolts.
                Max_People = 10;
                Max_Targets = 2;
                Bolts = 5;
                Point = 0;
            }

            // Create People
            for (int i = 0; i < Max_Targets; i++) Target_List.Add(MyMath.GetRandomInteger(0, image_person.Length - 1));
            // Target people are added first, so they are the first entries in Person_List.
            for (int i = 0; i < Target_List.Count; i++) Person_List.Add(new person(Target_List[i]));
            // Fills the rest of the crowd with non-targets.
            for (int i = 0; i < Max_People - Max_Targets; i++)
            {
                // num holds the candidate sprite index for the next filler person.
                int num;
                // good becomes false when the candidate matches a target.
                bool good;
                // Redraws until the index matches no target, so no filler looks like a target;
                // fillers may still repeat among themselves.
                do
                {
                    // Reset on each retry.
                    good = true;
                    // Random sprite index for the candidate; its range comes from
                    // MyMath.GetRandomInteger.
                    num = MyMath.GetRandomInteger(0, image_person.Length - 1);
                    // One matching target is enough to reject the candidate.
                    for (int x = 0; x < Target_List.Count; x++) if (num == Target_List[x]) { good = false; break; }
                }
                while (good == false);
                // Only an index that passed the check is added.
                Person_List.Add(new person(num));
            }

            // Pause
            Pause = false;
            // A new level always starts unpaused.
            Guide_Paused = false;
        }

        //----------------------------------------------------------------------
        // Splash
        //----------------------------------------------------------------------
        private void Splash_Nav()
        {
            // Counts update frames spent on the splash.
            Splash_Counter += 1;
            // The jingle starts on the first splash frame only.
            if (Splash_Counter == 1) MySoundBank.PlayCue("dalsaza");
            // After 120 frames (about two seconds at 60 updates per second) the splash fades to
            // the title.
            if (Splash_Counter == 120) FadeTo(state.Title);
        }
        /// <summary>
        /// Draws the rotating coin with the logo centred over it.
        /// </summary>
        private void Splash_Draw()
        {
            // Coin is in degrees and converted to radians for the rotation.
            spriteBatch.Draw(image_mirovia_coin, new Vector2(640f, 360f), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1f, SpriteEffects.None, 0f);
            // The logo is drawn unrotated on the same centre.
            spriteBatch.Draw(image_mirovia_logo, new Vector2(640f, 360f), null, Color.White, 0f, new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1f, SpriteEffects.None, 0f);
        }

        //----------------------------------------------------------------------
        // Title Screen
        //----------------------------------------------------------------------
        private void Title_Nav()
        {
            // Two phases: while Press_Start is true any of the four pads can press Start to become
            // Primary_Pad and begin loading; after that, only Primary_Pad drives the menu, and
            // only once the save is loaded and no save is pending.
            if (Press_Start == true)
            {
                // Check For Back Button
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released && GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released) Back_Pressed = false;
                
                // Prevent Bad User Input
                if (Back_Pressed == false)
                {
                    // Check To See If Any Of The Four Controllers Are Pressing Start
                    for (int i = 0; i < 4; i++)
                    {
                        // Pads are checked in order 0 to 3, and the first one pressing Start wins.
                        Control = GamePad.GetState((PlayerIndex)i);
                        // Starting resets the tables to placeholders and clears DataLoaded, so
                        // Check_Profile begins LoadData on the following frames.
                        if (Control.Buttons.Start == ButtonState.Pressed)
                        {
                            // Load Save Data
                            if (Uses_Data == true) { Create_Set(); DataLoaded = false; StorageDeviceSelected = false; }
                            else DataLoaded = true;

                            // Start Game
                            Menu_Selection = 0;
                            // Leaving the press-start phase is what makes Check_Profile start
                            // profile and storage checks.
                            Press_Start = false;
                            // All later input, sign-in checks and Guide calls use this pad.
                            Primary_Pad = i;
                            // The click confirms the pad has been claimed.
                            MySoundBank.PlayCue("click");
                            // Stops scanning, so a second pad pressing Start on the same frame is
                            // ignored.
                            break;
                        }
                        // Back exits the game, but only when Back_Pressed is false, which requires
                        // Back to be released on all four pads first; a Back held from "New
                        // Profile" therefore does not quit.
                        if (Control.Buttons.Back == ButtonState.Pressed) Exit();
                    }
                }
            }
            else
            {
                // Continue When Save Data Is Loaded
                if (Uses_Data == false || (DataLoaded == true && Storage_Device != null && Storage_Device.IsConnected && SaveGameRequested == 0))
                {
                    // Read Controls
                    Control = GamePad.GetState((PlayerIndex)Primary_Pad);

                    // Check For See If Control Are Pressed
                    if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                    // Releasing Back re-arms the New Profile action below.
                    if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
                    
                    // Display Long Or Short Main Menu
                    if (Menu_Short == true)
                    {
                        // Check To See If Any Other Control Are Pressed
                        if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
                        // Short menu: A starts a game without changing Sniper, B toggles music, Y
                        // opens the covers screen, and X opens the marketplace in trial mode if
                        // the profile is online and may purchase, otherwise an error box.
                        if (Control.Buttons.X == ButtonState.Released) X_Pressed = false;

                        // Check To See If Control Are Pressed
                        if (Control.Buttons.A == ButtonState.Pressed) { if (A_Pressed == false) { FadeTo(state.Play); MySoundBank.PlayCue("click"); A_Pressed = true; } }
                        else if (Control.Buttons.B == ButtonState.Pressed) { if (B_Pressed == false) { if (Music_Is_On == true) { Music_Is_On = false; Volume.SetVolume(0f); } else { Music_Is_On = true; Volume.SetVolume(1f); } MySoundBank.PlayCue("click"); B_Pressed = true; } }
                        else if (Control.Buttons.Y == ButtonState.Pressed) { FadeTo(state.MIROVIA); MySoundBank.PlayCue("click"); }
                        else if (Control.Buttons.X == ButtonState.Pressed) { if (X_Pressed == false) { if (Guide.IsTrialMode == true) { if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive == true && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent == true) { MySoundBank.PlayCue("click"); Guide.ShowMarketplace((PlayerIndex)Primary_Pad); } else { Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString(), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert); } } X_Pressed = true; } }
                    }
                    else
                    {
                        // Move Selection With Controls
                        if (Control.DPad.Down == ButtonState.Released && Control.DPad.Up == ButtonState.Released && Control.ThumbSticks.Left.Y == 0f) Move_Pressed = false;
                        // Moving down wraps at the end of the visible list: in trial mode after
                        // index 5; otherwise index 4 wraps to 0 because "Unlock Full Game" is
                        // hidden. Move_Pressed makes a held stick move one step per push.
                        if (Control.DPad.Down == ButtonState.Pressed || Control.ThumbSticks.Left.Y < 0f) { if (Move_Pressed == false) { Menu_Selection += 1; if ((Guide.IsTrialMode == true && Menu_Selection == Menu_Items.Length) || (Guide.IsTrialMode == false && Menu_Selection == Menu_Items.Length - 1)) Menu_Selection = 0; MySoundBank.PlayCue("nav"); Move_Pressed = true; } }
                        else if (Control.DPad.Up == ButtonState.Pressed || Control.ThumbSticks.Left.Y > 0f) { if (Move_Pressed == false) { Menu_Selection -= 1; if (Menu_Selection == -1) { if (Guide.IsTrialMode == true) Menu_Selection = Menu_Items.Length - 1; else Menu_Selection = Menu_Items.Length - 2; } MySoundBank.PlayCue("nav"); Move_Pressed = true; } }
                        else if (Control.Buttons.A == ButtonState.Pressed)
                        {
                            // Each A press runs one menu action and plays a click; the latch stops
                            // a held A from repeating, and FadeTo freezes navigation until the new
                            // state is shown.
                            if (A_Pressed == false)
                            {
                                // Play Game
                                if (Menu_Selection == 0) { Sniper = false; FadeTo(state.Play); }

                                // Play Sniper Mode
                                if (Menu_Selection == 1) { Sniper = true; FadeTo(state.Play); }

                                // Display Highscores
                                if (Menu_Selection == 2) { Highscore.Sniper = false; FadeTo(state.Highscores); }

                                // Toggle Music
                                else if (Menu_Selection == 3) { if (Music_Is_On == true) { Music_Is_On = false; Volume.SetVolume(0f); } else { Music_Is_On = true; Volume.SetVolume(1f); } }

                                // Other Games
                                else if (Menu_Selection == 4) FadeTo(state.MIROVIA);

                                // Unlock Full Version
                                else if (Menu_Selection == 5) { if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive == true && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent == true) { Menu_Selection = 0; MySoundBank.PlayCue("click"); Guide.ShowMarketplace((PlayerIndex)Primary_Pad); } else { Error_Call((PlayerIndex)Primary_Pad, "MESSAGE FOR PLAYER " + (Primary_Pad + 1).ToString(), "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.", new List<string> { "Ok" }, MessageBoxIcon.Alert); } }
                                // Played for every A action.
                                MySoundBank.PlayCue("click");
                                // Cleared only after A is released.
                                A_Pressed = true;
                            }
                        }
                    }

                    // Back Button Issues
                    if (Control.Buttons.Back == ButtonState.Pressed) { if (Back_Pressed == false) { Press_Start = true; StorageDeviceSelected = false; Storage_Device = null; Storage_Container = null; Container_Result = null; MySoundBank.PlayCue("click"); Back_Pressed = true; } }
                }
            }

            // Wave
            Pulse += 0.1f;
            // Pulse wraps to keep the value small; Math.Sin is periodic, so the wobble is
            // unchanged.
            if (Pulse >= 360) Pulse -= 360;
        }
        /// <summary>
        /// Draws the title image, then either the pulsing PRESS START prompt or the menu, plus the
        /// Back button hint.
        /// </summary>
        private void Title_Draw()
        {
            // Full-screen title background at the origin.
            spriteBatch.Draw(image_title, new Vector2(0f, 0f), Color.White);

            // The text scale wobbles between 0.70 and 0.80 around 0.75 as Pulse advances.
            if (Press_Start == true) spriteBatch.DrawString(Font, "PRESS START", new Vector2(640f, 600f), Text_Color, 0f, new Vector2(Font.MeasureString("PRESS START").X / 2f, Font.MeasureString("0").Y / 2f), 0.75f + (float)Math.Sin(Pulse) / 20f, SpriteEffects.None, 0f);
            else if (DataLoaded == true && SaveGameRequested == 0)
            {
                // The menu appears only when data is loaded and no save is pending, matching when
                // Title_Nav accepts input.
                if (Menu_Short == true) Draw_Main_Menu_Short();
                else Draw_Main_Menu_Long();
            }

            // Draw New Profile / Exit Buttons
            spriteBatch.Draw(image_control_back, new Vector2(128f, 648 - image_control_back.Height / 2), null, Color.White, 0f, new Vector2(0f, image_control_back.Height / 2), 1f, SpriteEffects.None, 0f);
            // Back is labelled EXIT on the press-start screen and NEW PROFILE afterwards, matching
            // what Title_Nav does with it.
            if (Press_Start == true) spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2f), 0.75f, SpriteEffects.None, 0f);
            else spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2f), 0.75f, SpriteEffects.None, 0f);
        }

        //----------------------------------------------------------------------
        // Other Games Menu
        //----------------------------------------------------------------------
        private void MIROVIA_Init()
        {
            // Starts on the middle cover: with 49 covers, integer division gives index 24.
            MIROVIA.Image = image_covers.Length / 2;
            // Thumbnail slot width: 1152 / 49 gives 23 with integer division, so the strip spans
            // about 1127 pixels starting at x 64.
            MIROVIA.Width = 1152 / image_covers.Length;
            // Scale for thumbnails: 23 / 1280 is about 0.018, which assumes the covers are about
            // 1280 pixels wide.
            MIROVIA.Scale = MIROVIA.Width / 1280f;
        }
        private void MIROVIA_Nav()
        {
            // Read Control
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            // Check Button Release
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            // MIROVIA keeps its own A and B latches, separate from the title screen's, so a press
            // carried over from the menu is ignored only until released.
            if (Control.Buttons.A == ButtonState.Released) MIROVIA.A_Pressed = false;
            // B latch for the back action.
            if (Control.Buttons.B == ButtonState.Released) MIROVIA.B_Pressed = false;

            // Move Images
            if (MIROVIA.Move_Duration > 0)
            {
                // During a slide, Move_Duration counts down by the speed's magnitude while
                // Move_Amount accumulates the signed offset; the step only completes if
                // Duration_Max is a whole multiple of the speed, because the check below needs an
                // exact zero.
                MIROVIA.Move_Duration -= Math.Abs(MIROVIA.Move_Speed);
                // The offset is added to every cover's x in MIROVIA_Draw, moving the whole row.
                MIROVIA.Move_Amount += MIROVIA.Move_Speed;
                // The last frame of a slide changes the selected cover and clears the offset.
                if (MIROVIA.Move_Duration == 0)
                {
                    // Negative speed (moving right) advances to the next cover; stepping past the
                    // last wraps to 0, and the other branch wraps from 0 to the last.
                    if (MIROVIA.Move_Speed < 0) { MIROVIA.Image += 1; if (MIROVIA.Image > image_covers.Length - 1) MIROVIA.Image = 0; }
                    else { MIROVIA.Image -= 1; if (MIROVIA.Image < 0) MIROVIA.Image = image_covers.Length - 1; }
                    // Cleared so the newly selected cover sits at the centre.
                    MIROVIA.Move_Amount = 0;
                }
            }
            else MIROVIA.Move_Amount = 0;

            // Setup Movement
            if (Control.DPad.Left == ButtonState.Pressed)
            {
                // New slides start only when not zoomed and no slide is running, so inputs during
                // a slide are dropped rather than queued.
                if (MIROVIA.Zoom_Timer == 0f && MIROVIA.Move_Duration == 0)
                {
                    // The slide covers one slot, which equals Duration_Max pixels.
                    MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                    // DPad left uses positive speed, so the selection moves to the previous cover.
                    MIROVIA.Move_Speed = MIROVIA.Speed_Dpad;
                    // Offset starts at zero for each slide.
                    MIROVIA.Move_Amount = 0;
                    // One nav sound per slide started.
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.DPad.Right == ButtonState.Pressed)
            {
                // Same guards as the left move.
                if (MIROVIA.Zoom_Timer == 0f && MIROVIA.Move_Duration == 0)
                {
                    // Same one-slot distance.
                    MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                    // Negative speed moves the row left and selects the next cover.
                    MIROVIA.Move_Speed = -MIROVIA.Speed_Dpad;
                    // Offset starts at zero.
                    MIROVIA.Move_Amount = 0;
                    // One nav sound per slide.
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.ThumbSticks.Left.X != 0f)
            {
                // The thumbstick uses its own speed, Speed_LS, but the same guards; holding it
                // starts a new slide as soon as one ends.
                if (MIROVIA.Zoom_Timer == 0f && MIROVIA.Move_Duration == 0)
                {
                    // Left stick movement to the left selects the previous cover, like DPad left.
                    if (Control.ThumbSticks.Left.X < 0f)
                    {
                        // Same slide setup as DPad, with the stick speed.
                        MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                        // Positive speed for leftward stick.
                        MIROVIA.Move_Speed = MIROVIA.Speed_LS;
                        // Offset reset.
                        MIROVIA.Move_Amount = 0;
                        // One nav sound per slide.
                        MySoundBank.PlayCue("nav");
                    }
                    // Rightward stick selects the next cover.
                    if (Control.ThumbSticks.Left.X > 0f)
                    {
                        // Same slide setup with negative speed.
                        MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                        // Negative speed for rightward stick.
                        MIROVIA.Move_Speed = -MIROVIA.Speed_LS;
                        // Offset reset.
                        MIROVIA.Move_Amount = 0;
                        // One nav sound per slide.
                        MySoundBank.PlayCue("nav");
                    }
                }
            }

            // Exit Screen
            else if (Control.Buttons.Back == ButtonState.Pressed) { if (Back_Pressed == false) { if (MIROVIA.Move_Duration == 0 && MIROVIA.Is_Zoomed) MIROVIA.Is_Zoomed = false; else if (MIROVIA.Zoom_Timer == 0f) FadeTo(state.Title); MySoundBank.PlayCue("click"); Back_Pressed = true; } }
            else if (Control.Buttons.A == ButtonState.Pressed) { if (MIROVIA.Move_Duration == 0 && MIROVIA.A_Pressed == false) { if (!MIROVIA.Is_Zoomed) { MIROVIA.Is_Zoomed = true; MIROVIA.Zoom_Timer = 0f; } else MIROVIA.Is_Zoomed = false; MySoundBank.PlayCue("click"); MIROVIA.A_Pressed = true; } }
            else if (Control.Buttons.B == ButtonState.Pressed) { if (MIROVIA.B_Pressed == false) { if (MIROVIA.Move_Duration == 0 && MIROVIA.Is_Zoomed) MIROVIA.Is_Zoomed = false; else if (MIROVIA.Zoom_Timer == 0f) FadeTo(state.Title); MySoundBank.PlayCue("click"); MIROVIA.B_Pressed = true; } }

            // Zoom Setup
            if (MIROVIA.Is_Zoomed) { if (MIROVIA.Zoom_Timer < MIROVIA.Zoom_Timer_Max) MIROVIA.Zoom_Timer += 1; } else if (MIROVIA.Zoom_Timer > 0f) MIROVIA.Zoom_Timer -= 1;
        }
        /// <summary>
        /// Draws the background, the title of the selected cover, a row of covers spaced
        /// Duration_Max pixels apart and shrinking with distance from centre x 640, the selected
        /// cover enlarged, a thumbnail strip with an arrow, and a zoomed copy that grows toward the
        /// screen centre.
        /// </summary>
        private void MIROVIA_Draw()
        {
            // y is the carousel row's centre line; y2 is the thumbnail strip's.
            int y = 300,
                y2 = 154;

            // Background
            spriteBatch.Draw(image_mirovia_back, new Vector2(0f, 0f), new Color(255, 255, 255, 255));
            // Coin and logo sit lower on this screen than on the splash.
            spriteBatch.Draw(image_mirovia_coin, new Vector2(640f, 467f), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1f, SpriteEffects.None, 0f);
            // Logo drawn unrotated over the coin.
            spriteBatch.Draw(image_mirovia_logo, new Vector2(640f, 467f), null, Color.White, 0f, new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1f, SpriteEffects.None, 0f);
            // Title bar centred horizontally.
            spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - image_mirovia_bar.Width / 2, 72), Color.White);
            // The title follows MIROVIA.Image, so it changes only when a slide completes.
            spriteBatch.DrawString(Font, Titles[MIROVIA.Image], new Vector2(640f, 72 + image_mirovia_bar.Height / 2), Color.White, 0f, new Vector2(Font.MeasureString(Titles[MIROVIA.Image]).X / 2f, Font.MeasureString("0").Y / 2f), 1f, SpriteEffects.None, 0f);

            // Images
            for (int i = 0; i < image_covers.Length; i++)
            {
                // Scale is 0.25 minus 0.0001 per pixel from centre; for example a cover 300 pixels
                // away is drawn at 0.22.
                if (MIROVIA.Move_Duration > 0)
                {
                    // While sliding, the outgoing cover's scale interpolates by Move_Duration /
                    // Duration_Max, which goes from 1 to 0, so it shrinks from 0.3 to its
                    // distance-based scale.
                    if (i == MIROVIA.Image) spriteBatch.Draw(image_covers[i], new Vector2(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0f, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.25f - 0.0001f * Math.Abs(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640), 0.3f, (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0f);
                    else if (MIROVIA.Move_Amount < 0 && i == MIROVIA.Image + 1) spriteBatch.Draw(image_covers[i], new Vector2(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0f, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0f);
                    else if (MIROVIA.Move_Amount > 0 && i == MIROVIA.Image - 1) spriteBatch.Draw(image_covers[i], new Vector2(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0f, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0f);
                    else spriteBatch.Draw(image_covers[i], new Vector2(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0f, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640), SpriteEffects.None, 0f);
                }
                else spriteBatch.Draw(image_covers[i], new Vector2(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0f, new Vector2(image_covers[i].Width / 2, image_covers[i].Height / 2), 0.25f - 0.0001f * Math.Abs(640 + (i * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640), SpriteEffects.None, 0f);
            }
            // When idle, the selected cover is drawn again at 0.3 on top of the row.
            if (MIROVIA.Move_Duration == 0) spriteBatch.Draw(image_covers[MIROVIA.Image], new Vector2(640f, y), null, Color.White, 0f, new Vector2(image_covers[MIROVIA.Image].Width / 2, image_covers[MIROVIA.Image].Height / 2), 0.3f, SpriteEffects.None, 0f);
            else
            {
                // incoming is the cover moving into the centre during a slide.
                int incoming;
                // Its index follows the direction of the slide.
                if (MIROVIA.Move_Speed < 0) incoming = MIROVIA.Image + 1; else incoming = MIROVIA.Image - 1;
                // Wrapping matches the wrap MIROVIA_Nav applies when the slide ends.
                if (incoming < 0) incoming = image_covers.Length - 1;
                // Wraps past the last cover to 0.
                if (incoming > image_covers.Length - 1) incoming = 0;
                // The incoming cover grows from its distance scale toward 0.3 as the slide runs,
                // drawn over the row.
                spriteBatch.Draw(image_covers[incoming], new Vector2(640 + (incoming * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0f, new Vector2(image_covers[incoming].Width / 2, image_covers[incoming].Height / 2), MathHelper.Lerp(0.3f, 0.25f - 0.0001f * Math.Abs(640 + (incoming * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0f);
            }

            // Selector
            for (int i = 0; i < image_covers.Length; i++)
            {
                // Thumbnails are laid out left to right from x 64, one MIROVIA.Width slot each.
                spriteBatch.Draw(image_covers[i], new Vector2(64f + i * MIROVIA.Width, y2), null, Color.White, 0f, new Vector2(0f, image_covers[i].Height / 2), MIROVIA.Scale, SpriteEffects.None, 0f);
            }
            // The arrow sits under the centre of the selected thumbnail, using cover 0's size for
            // every slot.
            spriteBatch.Draw(image_mirovia_arrow, new Vector2(64f + (image_covers[0].Width / 2 * MIROVIA.Scale) + (MIROVIA.Image * MIROVIA.Width), y2 + (image_covers[0].Height / 2 * MIROVIA.Scale)), null, Color.LightGreen, 0f, new Vector2(image_mirovia_arrow.Width / 2, 0f), 1f, SpriteEffects.None, 0f);
            // Control hints anchored above y 648.
            spriteBatch.Draw(image_mirovia_controls, new Vector2(640f, 648 - image_mirovia_controls.Height), null, Color.White, 0f, new Vector2(image_mirovia_controls.Width / 2, 0f), 1f, SpriteEffects.None, 0f);
            
            // Exit Screen
            spriteBatch.Draw(image_control_back, new Vector2(128f, 648 - image_control_back.Height / 2), null, Color.White, 0f, new Vector2(0f, image_control_back.Height / 2), 1f, SpriteEffects.None, 0f);
            // Label beside the Back icon.
            spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - image_control_back.Height / 2 + 2), Color.White, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2f), 0.75f, SpriteEffects.None, 0f);

            // Zoomed
            if (MIROVIA.Zoom_Timer > 0f) spriteBatch.Draw(image_covers[MIROVIA.Image], Vector2.Lerp(new Vector2(640f, y), new Vector2(640f, 360f), MIROVIA.Zoom_Timer / MIROVIA.Zoom_Timer_Max), null, Color.White, 0f, new Vector2(image_covers[MIROVIA.Image].Width / 2, image_covers[MIROVIA.Image].Height / 2), MathHelper.Lerp(0.3f, 1f, MIROVIA.Zoom_Timer / MIROVIA.Zoom_Timer_Max), SpriteEffects.None, 0f);
        }

        //----------------------------------------------------------------------
        // Play Game
        //----------------------------------------------------------------------
        private void Play_Nav()
        {
            // Only Primary_Pad is read during play; a disconnect raises a message box, which
            // freezes Update until answered.
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            // Because Error_Call runs again on every navigation frame while disconnected, the box
            // reappears after each answer.
            if (Control.IsConnected == false) Error_Call((PlayerIndex)Primary_Pad, "GAMEPAD " + (Primary_Pad + 1).ToString() + " DISCONNECTED", "Your Xbox 360 Gamepad has become disconnected!", new List<string> { "Ok" }, MessageBoxIcon.Alert);

            // Pause Game
            if (Pause == false)
            {
                // Start is latched so one press toggles pause once.
                if (Control.Buttons.Start == ButtonState.Released) Start_Pressed = false;
                // Start pauses the game.
                if (Control.Buttons.Start == ButtonState.Pressed)
                {
                    // Latch check so a held Start does not immediately unpause.
                    if (Start_Pressed == false)
                    {
                        // Pauses the music cue and sets Pause.
                        Pause_Game();
                        // Pause click.
                        MySoundBank.PlayCue("click");
                        // Starts the pause-screen video, which Play_Draw shows.
                        player.Play(video);
                        // Cleared when Start is released.
                        Start_Pressed = true;
                    }
                }
            }
            
            // Play Game
            else
            {
                // All three latches are re-armed on release so each button acts once per press.
                if (Control.Buttons.Start == ButtonState.Released) Start_Pressed = false;
                // B latch.
                if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
                // A latch.
                if (Control.Buttons.A == ButtonState.Released) A_Pressed = false;
                // Start or B unpauses, but only when both latches are clear, and both are set
                // afterward.
                if (Control.Buttons.Start == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed) { if (Start_Pressed == false && B_Pressed == false) { UnPause_Game(); MySoundBank.PlayCue("click"); Start_Pressed = true; B_Pressed = true; } }
                else if (Control.Buttons.A == ButtonState.Pressed)
                {
                    // A toggles the video's volume between 0 and 1.
                    if (A_Pressed == false) { if (player.Volume == 1f) player.Volume = 0f; else player.Volume = 1f; MySoundBank.PlayCue("click"); A_Pressed = true; }
                }
                // Blink timer for the PAUSE label: drawn on counts below 15, hidden on 15 to 30.
                Pause_Counter += 1;
                // Wraps after 30, giving a cycle of 31 frames.
                if (Pause_Counter > 30) Pause_Counter = 0;
            }

            // Game Logic
            if (Pause == false) {

                // Game Running
                if (Win == false && Lose == false)
                {
                    // Move Cursor
                    Pointer += Control.ThumbSticks.Left.X * 15f;
                    // The cursor wraps between the dotted lines at 128 and 1152; for example 1160
                    // becomes 128.
                    if (Pointer > 1152f) Pointer = 128f;
                    // And below 128 it jumps to 1152.
                    if (Pointer < 128f) Pointer = 1152f;

                    // Check For Button Press
                    if ((Bolts > 0 || Sniper == true) && Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                    {
                        // Each placed timer starts at the pointer's x and uses this stage's ground
                        // y as its target.
                        Timer_List.Add(new timer(Pointer, Stage_Y[Stage]));

                        // Only normal mode spends bolts.
                        if (Sniper == false)
                        {
                            // Bolts is decremented before the ghost is made, so the ghost's x is
                            // the slot of the icon just removed.
                            Bolts -= 1;
                            // The ghost is drawn at that icon's centre: x is 128 + Bolts * 20 plus
                            // half the icon width, matching the HUD row drawn from x 128.
                            Ghost_List.Add(new ghost(image_bolt, new Vector2(128 + (Bolts * 20) + image_bolt.Width / 2, 72 + image_bolt.Height / 2), 1f, 0f, 5));
                        }
                        // Sound for placing a timer.
                        MySoundBank.PlayCue("place");
                    }
                }
                // End Game
                else
                {
                    // Win, Add Rewards
                    if (Win == true)
                    {
                        // Bolt Bonus
                        if (Bolts > 0 && Sniper == false)
                        {
                            // The bolt bonus pays out only while the score counter has caught up
                            // with its target, so each payout's animation finishes before the
                            // next.
                            if (Score == Score_Target)
                            {
                                // Bonus_Counter is a 10-frame delay between payouts.
                                Bonus_Counter -= 1;
                                // When the delay runs out, one bolt is cashed in.
                                if (Bonus_Counter <= 0)
                                {
                                    // Each unused bolt is converted to 50 points; with 3 bolts
                                    // left, 150 points arrive over about 30 frames plus counting
                                    // time.
                                    Bolts--;
                                    // Delay before the next bolt.
                                    Bonus_Counter = 10;
                                    // Score and target rise together, so the payout shows at once
                                    // instead of counting up.
                                    Score += 50;
                                    // Keeps the target level with Score.
                                    Score_Target += 50;
                                    // Shown as "Lightning Bonus" on the success screen.
                                    Bolt_Bonus += 50;
                                    // Ghost of the spent bolt at its icon slot.
                                    Ghost_List.Add(new ghost(image_bolt, new Vector2(128 + (Bolts * 20) + image_bolt.Width / 2, 72 + image_bolt.Height / 2), 1f, 0f, 5));
                                    // Sound for each bolt cashed.
                                    MySoundBank.PlayCue("score");
                                }
                            }
                        }

                        // People Bonus
                        else if (Person_List.Count > 0 && Sniper == false)
                        {
                            // After the bolts are gone, every remaining person is worth 50;
                            // targets were removed when hit, so these are the survivors.
                            Bonus_Counter -= 1;
                            // The same 10-frame delay between people.
                            if (Bonus_Counter <= 0)
                            {
                                // Delay before the next person.
                                Bonus_Counter = 10;
                                // Score and target rise together.
                                Score += 50;
                                // Keeps the target level with Score.
                                Score_Target += 50;
                                // Shown as "Survivor Bonus".
                                Man_Bonus += 50;
                                // A ghost of the person rises from where they stood.
                                Ghost_List.Add(new ghost(image_person[Person_List[0].Num], new Vector2(Person_List[0].X, Stage_Y[Stage] - (image_person[Person_List[0].Num].Height / 2)), .5f, 0f, 5));
                                // People are removed from the front, so Person_List empties and
                                // the A prompt branch becomes reachable.
                                Person_List.RemoveAt(0);
                                // Sound for each survivor counted.
                                MySoundBank.PlayCue("score");
                            }
                        }

                        // Level Complete
                        else if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released) FadeTo(state.Play);
                    }

                    // Lose, Return To Title
                    else
                    {
                        // Enter The Highscores
                        if (Enter_Highscores == false)
                        {
                            // The first A after a loss starts highscore entry; A_Pressed is set so
                            // the same press is not used by a later screen.
                            if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released) { Enter_Highscores = true; A_Pressed = true; MySoundBank.PlayCue("click"); }
                        }
                        else
                        {
                            // Trial mode skips name entry and returns to the title.
                            if (Guide.IsTrialMode == false) Highscores_Name_Entry(); else FadeTo(state.Title);
                        }
                    }
                }
                #region Movement Of Components
                // Move Timer
                Timer_Move();

                // Move Bolts
                Bolt_Move();

                // Move Sparks
                Spark_Move();

                // Move People
                Person_Move();

                // Move Chunk
                Chunk_Move();

                // Move Num
                Num_Move();

                // Move Ghost
                Ghost_Move();

                // Clouds
                Cloud_Y += (Cloud_Target_Y - Cloud_Y) / 8f;
                #endregion
                #region Variables
                // Update Flash
                if (Flash > 0f) Flash -= 1;

                // Update Controls
                Old_Control = Control;

                // Update Bonus
                if (Bonus.Active == true)
                {
                    // Life
                    if (Bonus.Life > 0) Bonus.Life -= 1;

                    // Fade
                    if (Bonus.Life == 0)
                    {
                        // After Life reaches 0, Fade counts down and drives the banner's alpha in
                        // Play_Draw.
                        Bonus.Fade -= 1;
                        // The banner is hidden once Fade reaches zero.
                        if (Bonus.Fade <= 0f) Bonus.Active = false;
                    }
                }

                // Update Shake
                if (Shake_A != 0)
                {
                    // Shake decays by 1 and flips sign each frame: 15, -14, 13, -12, and so on
                    // down to 0.
                    if (Shake_A > 0) { Shake_A -= 1; Shake_A = -Shake_A; }
                    else { Shake_A += 1; Shake_A = -Shake_A; }
                }
                // Same decay for the combo banner's shake.
                if (Shake_B != 0)
                {
                    // Positive values step toward 0 and flip sign.
                    if (Shake_B > 0) { Shake_B -= 1; Shake_B = -Shake_B; }
                    else { Shake_B += 1; Shake_B = -Shake_B; }
                }

                // Update Score
                if (Score < Score_Target)
                {
                    // The counter climbs by a growing step: Score_Inc goes 1, 1.25, 1.5, 1.75, 2,
                    // and the int cast gives steps 1, 1, 1, 1, 2.
                    Score += (int)Score_Inc;
                    // Acceleration per frame.
                    Score_Inc += 0.25f;
                    // Overshoot is clamped to the target.
                    if (Score > Score_Target)
                    {
                        // Score lands exactly on Score_Target, which also stops the jitter in
                        // Play_Draw.
                        Score = Score_Target;
                        // Step reset for the next count.
                        Score_Inc = 1;
                    }
                    // A score tick every 5 frames while counting.
                    Score_Sound += 1; if (Score_Sound >= 5) { Score_Sound = 0; MySoundBank.PlayCue("score"); }
                }

                // Max Score Cap
                if (Score > 99999) Score = 99999;
                // Caps both values at five digits; Timer_Move caps Score_Target the same way.
                if (Score_Target > 99999) Score_Target = 99999;
                #endregion
            }

            // Back To Menu
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            // Back is checked even while paused, and opens a WARNING box.
            if (Control.Buttons.Back == ButtonState.Pressed && Back_Pressed == false)
            {
                // Error_Show matches the title "WARNING" and treats button 1 ("Return To Title
                // Screen") as quit.
                Error_Call((PlayerIndex)Primary_Pad, "WARNING", "QUIT GAME?", new List<string> { "Keep Playing", "Return To Title Screen" }, MessageBoxIcon.Warning);
                // Click on opening the box.
                MySoundBank.PlayCue("click");
                // Cleared when Back is released.
                Back_Pressed = true;
            }
        }
        /// <summary>
        /// When not paused, draws back to front: background, darkness, bolts, sparks, ghosts,
        /// people, chunks, foreground, HUD, flash, combo banner, result screens and edge markers.
        /// When paused by Start, draws the video pause screen; when paused by the guide, draws
        /// nothing but the black clear.
        /// </summary>
        private void Play_Draw()
        {
            // Game
            if (Pause == false)
            {
                // Background
                #region Backgrounds
                spriteBatch.Draw(image_background[Stage], Vector2.Zero, Color.White);
                // Darkens the scene as clouds descend: Cloud_Y at minus the cloud height gives
                // alpha 0, and Cloud_Y at 0 gives full black.
                spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * MathHelper.Lerp(1f, 0f, -Cloud_Y / image_cloud.Height));
                #endregion
                
                // Bolts
                #region Bolts
                Bolt_Draw();
                #endregion

                // Sparks
                #region Sparks
                Spark_Draw();
                #endregion

                // Ghosts
                #region Ghosts
                Ghost_Draw();
                #endregion

                // People
                #region People
                Person_Draw();
                #endregion

                // Chunks
                #region Chunks
                Chunk_Draw();
                #endregion

                // Foreground
                spriteBatch.Draw(image_foreground[Stage], new Vector2(0f, 720 - image_foreground[Stage].Height), Color.White);
                // Level is zero-based, so the label adds 1.
                spriteBatch.DrawString(Font2, "LEVEL " + (Level + 1), new Vector2(640f - Font2.MeasureString("LEVEL " + (Level + 1)).X / 2f, 648f - Font2.MeasureString("0").Y + 20), Color.LawnGreen, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);

                // Timer
                Timer_Draw();

                // People Percent
                Num_Draw();

                // Pointer
                if (Win == false && Lose == false)
                {
                    // The pointer's bottom sits on the ground line at half opacity.
                    spriteBatch.Draw(image_pointer, new Vector2(Pointer, Stage_Y[Stage]), null, Color.White * 0.5f, 0f, new Vector2(image_pointer.Width / 2, image_pointer.Height), 1f, SpriteEffects.None, 0f);
                    // The timer marker preview hangs from the ground line at the pointer, at half
                    // opacity.
                    spriteBatch.Draw(image_timer_point[Point], new Vector2(Pointer, Stage_Y[Stage]), null, Color.White * 0.5f, 0f, new Vector2(image_timer_point[Point].Width / 2, 0f), 1f, SpriteEffects.None, 0f);
                }

                // Cloud
                spriteBatch.Draw(image_cloud, new Vector2(0f, Cloud_Y), Color.White);
                // Panel behind the target portraits.
                spriteBatch.Draw(image_targets, new Vector2(1007f, 72f), null, Color.White, 0f, new Vector2(image_targets.Width / 2, 0f), 1f, SpriteEffects.None, 0f);

                // Targets
                for (int i = 0; i < Target_List.Count; i++) spriteBatch.Draw(image_person[Target_List[i]], new Vector2(887 + (i * 60), 95), null, Color.White, 0f, new Vector2(image_person[Target_List[i]].Width / 2, 0f), 1f, SpriteEffects.None, 0f);

                // Bolts
                for (int i = 0; i < Bolts; i++) spriteBatch.Draw(image_bolt, new Vector2(128 + (i * 20), 72), null, Color.White, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);

                // Score
                spriteBatch.Draw(image_score, new Vector2(640f, 72f + (Font2.MeasureString("0").Y / 2) + 3), null, Color.White, 0f, new Vector2(image_score.Width / 2, image_score.Height / 2), 1f, SpriteEffects.None, 0f);
                // The "SCORE " label is right-aligned to x 640 using the width of "Score", and the
                // number is left-aligned there.
                spriteBatch.DrawString(Font2, "SCORE ", new Vector2(640f, 72f), Color.Black, 0f, new Vector2(Font2.MeasureString("Score").X, 0f), 1f, SpriteEffects.None, 0f);
                // While the counter is still moving, the number's y is offset by MyMath.Lerp(-5f,
                // 5f); once equal to the target it is drawn still.
                if (Score != Score_Target) spriteBatch.DrawString(Font2, " " + Score.ToString(), new Vector2(640f, 72f + MyMath.Lerp(-5f, 5f)), Color.Black, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                else spriteBatch.DrawString(Font2, " " + Score.ToString(), new Vector2(640f, 72f), Color.Black, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                
                // Flash
                if (Flash > 0f) spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.White * MathHelper.Lerp(0f, 1f, Flash / Flash_Max));

                // Bonus
                if (Bonus.Active == true)
                {
                    // The combo banner's alpha follows Bonus.Fade / Bonus.Fade_Max, and it shakes
                    // with Shake_B.
                    spriteBatch.Draw(Bonus.Image, new Vector2(640f, 200f + Shake_B), null, Color.White * MathHelper.Lerp(0f, 1f, Bonus.Fade / Bonus.Fade_Max), 0f, new Vector2(Bonus.Image.Width / 2, Bonus.Image.Height / 2), 1f, SpriteEffects.None, 0f);
                }

                // Win Lose
                if (Win == true)
                {
                    // Big A
                    if (Bolts == 0 && (Person_List.Count == 0 || Sniper == true)) spriteBatch.Draw(image_big_a, new Vector2(640f, 450f), null, Color.White, 0f, new Vector2(image_big_a.Width / 2, image_big_a.Height / 2), 1f, SpriteEffects.None, 0f);

                    // Success
                    spriteBatch.Draw(image_success, new Vector2(640f, 360f + Shake_A), null, Color.White, 0f, new Vector2(image_success.Width / 2, image_success.Height / 2), 1f, SpriteEffects.None, 0f);

                    // Bonus totals only exist in normal mode.
                    if (Sniper == false)
                    {
                        // The x is centred using the width of "Lightning Bonus: 9999", so the line
                        // does not shift as the number changes.
                        spriteBatch.DrawString(Font2, "Lightning Bonus: " + Bolt_Bonus.ToString(), new Vector2(640f - Font2.MeasureString("Lightning Bonus: 9999").X / 2f, 175f), Color.DarkRed, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                        // Same fixed centring for the survivor total.
                        spriteBatch.DrawString(Font2, "Survivor Bonus: " + Man_Bonus.ToString(), new Vector2(640f - Font2.MeasureString("Survivor Bonus: 9999").X / 2f, 225f), Color.DarkRed, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                    }
                }
                // Loss overlay with the same shake as success.
                if (Lose == true)
                {
                    // Big A
                    spriteBatch.Draw(image_big_a, new Vector2(640f, 450f), null, Color.White, 0f, new Vector2(image_big_a.Width / 2, image_big_a.Height / 2), 1f, SpriteEffects.None, 0f);

                    // Game Over
                    spriteBatch.Draw(image_game_over, new Vector2(640f, 360f + Shake_A), null, Color.White, 0f, new Vector2(image_game_over.Width / 2, image_game_over.Height / 2), 1f, SpriteEffects.None, 0f);
                }

                // Dot Line
                spriteBatch.Draw(image_dot_line, new Vector2(128f, 720f), null, Color.White * 0.25f, 0f, new Vector2(image_dot_line.Width / 2, image_dot_line.Height), 1f, SpriteEffects.None, 0f);
                // The two dotted lines mark the pointer's wrap limits at 128 and 1152.
                spriteBatch.Draw(image_dot_line, new Vector2(1152f, 720f), null, Color.White * 0.25f, 0f, new Vector2(image_dot_line.Width / 2, image_dot_line.Height), 1f, SpriteEffects.None, 0f);
            }

            // Pause
            else if (Guide_Paused == false)
            {
                // Fetch Video Texture
                if (player.State != MediaState.Stopped) videoTexture = player.GetTexture();

                // Video
                if (videoTexture != null) spriteBatch.Draw(videoTexture, new Vector2(640f, 360f), null, Color.White, 0f, new Vector2(videoTexture.Width / 2, videoTexture.Height / 2), 1f, SpriteEffects.None, 0f);
                // The bar and labels are placed from videoTexture's size, so they follow the video
                // frame.
                spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - image_mirovia_bar.Width / 2, 360f + videoTexture.Height / 2 - image_mirovia_bar.Height / 2), Color.White);

                // PAUSE
                if (Pause_Counter < 15) spriteBatch.DrawString(Font, "PAUSE", new Vector2(640f - Font.MeasureString("PAUSE").X / 2f, 360f + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2f + 2), Color.Yellow, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                // B hint on the right of the bar.
                spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 360 + videoTexture.Height / 2 - image_control_b.Height / 2), Color.White);
                // Label right-aligned against the B icon.
                spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X, 360f + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2f + 2), Color.White, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                // Back hint on the left.
                spriteBatch.Draw(image_control_back, new Vector2(128, 360 + videoTexture.Height / 2 - image_control_back.Height / 2), Color.White);
                // Label after the Back icon.
                spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360f + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2f + 2), Color.White, 0f, new Vector2(0f, 0f), 1f, SpriteEffects.None, 0f);
                
                // God's Plan Logo
                spriteBatch.Draw(image_video_title, new Vector2(640, 360 - videoTexture.Height / 2), null, Color.White, 0f, new Vector2(image_video_title.Width / 2, image_video_title.Height / 2), 1f, SpriteEffects.None, 0f);
                
                // Sound Control
                spriteBatch.Draw(image_control_a, new Vector2(640 - videoTexture.Width / 2, 360 - videoTexture.Height / 2), null, Color.White, 0f, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1f, SpriteEffects.None, 0f);
                // Shows the muted or unmuted icon next to the A icon, matching the A toggle in
                // Play_Nav.
                if (player.Volume == 0f) spriteBatch.Draw(image_volume0, new Vector2(640 - videoTexture.Width / 2 + image_control_a.Width / 2 + 5, 360 - videoTexture.Height / 2), null, Color.White, 0f, new Vector2(0f, image_volume0.Height / 2), 1f, SpriteEffects.None, 0f);
                else spriteBatch.Draw(image_volume1, new Vector2(640 - videoTexture.Width / 2 + image_control_a.Width / 2 + 5, 360 - videoTexture.Height / 2), null, Color.White, 0f, new Vector2(0f, image_volume1.Height / 2), 1f, SpriteEffects.None, 0f);
            }
        }

        //----------------------------------------------------------------------
        // Stage Objects
        //----------------------------------------------------------------------
        private void Timer_Move()
        {
            // Set when any timer has fewer than 60 frames left; this decides whether the clouds
            // come down.
            bool Bad_Weather = false;

            // The index is adjusted after removals so no timer is skipped.
            for (int i = 0; i < Timer_List.Count; i++)
            {
                // Each frame the timer closes a fifth of the remaining gap to its target y, so it
                // settles quickly without overshooting.
                Timer_List[i].Position.Y += (Timer_List[i].Target_Y - Timer_List[i].Position.Y) / 5f;

                // One frame of fuse used.
                Timer_List[i].Time -= 1;
                // Storm warning threshold.
                if (Timer_List[i].Time < 60) Bad_Weather = true;
                // Detonation: flash, a bolt and sparks, then hit tests against every person.
                if (Timer_List[i].Time <= 0)
                {
                    // Flash counts down in Play_Nav for a white fade.
                    Flash = Flash_Max;
                    // Bolt placed at the timer's x.
                    Bolt_List.Add(new Bolt(Timer_List[i].Position.X));

                    // Sparks
                    for (int y = 0; y < 25; y++) Spark_List.Add(new spark(Timer_List[i].Position));

                    // Check For Hits
                    int good = 0,
                        percent = 0;
                    // x of the last target hit, where the accuracy number appears.
                    float positiontarget = 0f;
                    // Set true for each person hit and back to false when that person is a target,
                    // so after the loop it reflects the last overlapping person in list order.
                    bool miss = false;
                    // x is decremented after each removal so the loop visits every person.
                    for (int x = 0; x < Person_List.Count; x++)
                    {
                        // Overlap test on x only: the person's half-width span against the
                        // marker's half-width span, with both marker edges shifted 5 pixels left.
                        if (Person_List[x].X + image_person[Person_List[x].Num].Width / 2 > Timer_List[i].Position.X - image_timer_point[Point].Width / 2 - 5f && Person_List[x].X - image_person[Person_List[x].Num].Width / 2 < Timer_List[i].Position.X + image_timer_point[Point].Width / 2 - 5f)
                        {
                            // Assume a non-target until a match is found.
                            miss = true;
                            // Search the remaining targets for this person's sprite index.
                            for (int y = 0; y < Target_List.Count; y++)
                            {
                                // Targets are matched by sprite index.
                                if (Target_List[y] == Person_List[x].Num)
                                {
                                    // The person is a target, so this hit is not a miss.
                                    miss = false;
                                    // maxdistance is the centre distance at which the two spans
                                    // just touch.
                                    float maxdistance = image_timer_point[Point].Width / 2 + image_person[Person_List[x].Num].Width / 2;
                                    // Points fall from 200 at dead centre to 100 at the edge; for
                                    // example, with maxdistance 40 and a distance of 10, the
                                    // amount is 0.25 and the hit is worth 175.
                                    Score_Target += (int)MathHelper.Lerp(200, 100, MathHelper.Clamp(Math.Abs(Timer_List[i].Position.X - Person_List[x].X), 0, maxdistance) / maxdistance);
                                    // Same five-digit cap as Play_Nav.
                                    if (Score_Target > 99999) Score_Target = 99999;
                                    // Number of targets hit by this strike.
                                    good += 1;
                                    // Accuracy percent is the same value minus 100, so 0 to 100;
                                    // the 175-point hit adds 75.
                                    percent += (int)MathHelper.Lerp(200, 100, MathHelper.Clamp(Math.Abs(Timer_List[i].Position.X - Person_List[x].X), 0, maxdistance) / maxdistance) - 100;
                                    // The floating number is placed at the strike's x.
                                    positiontarget = Timer_List[i].Position.X;
                                    // Removing the matched target means it counts once, and an
                                    // empty list signals the win.
                                    Target_List.RemoveAt(y);
                                    // At most one target entry matches per person.
                                    break;
                                }
                            }
                            // Every hit person, target or not, bursts into 100 chunks spread over
                            // their sprite rectangle.
                            for (int y = 0; y < 100; y++) Chunk_List.Add(new chunk(new Vector2(MyMath.Lerp(Person_List[x].X - image_person[Person_List[x].Num].Width / 2, Person_List[x].X + image_person[Person_List[x].Num].Width / 2), MyMath.Lerp(Stage_Y[Stage] - image_person[Person_List[x].Num].Height, Stage_Y[Stage]))));
                            // A faint ghost of the person rises from where they stood.
                            Ghost_List.Add(new ghost(image_person[Person_List[x].Num], new Vector2(Person_List[x].X, Stage_Y[Stage] - (image_person[Person_List[x].Num].Height / 2)), .5f, 0f, 1));
                            // Hit people leave the level, whether target or not.
                            Person_List.RemoveAt(x);
                            // Index steps back to revisit the slot just filled.
                            x--;
                        }
                    }

                    // Missed A Target In Sniper Mode
                    if (Win == false &&  Lose == false && Sniper == true && miss == true) { Lose = true; Shake_A = 15; }

                    // Percent
                    if (good > 0) Num_List.Add(new FloatingNumber(percent / good, positiontarget));
                    // Striking several targets at once shows a combo banner and adds 100 per
                    // target hit; two targets add 200 on top of their hit points.
                    if (good > 1)
                    {
                        // Banner for two targets.
                        if (good == 2) Bonus = new bonus(image_double);
                        // Banner for three.
                        if (good == 3) Bonus = new bonus(image_triple);
                        // Banner for four or more.
                        if (good > 3) Bonus = new bonus(image_quad);
                        // Combo points go to the target, so they count up visibly.
                        Score_Target += 100 * good;
                        // Shakes the banner.
                        Shake_B = 15;
                    }
                    
                    // Victory
                    if (Win == false &&  Lose == false && Target_List.Count == 0) { Win = true; Shake_A = 15; Bonus_Counter = 10; }

                    // Defeat
                    else if (Win == false && Lose == false)
                    {
                        // Defeat in normal mode needs no bolts left and this to be the only timer
                        // in the list; it has not been removed yet, so Count is 1 when it is the
                        // last one live.
                        if (Bolts == 0 && Sniper == false && Timer_List.Count == 1) { Lose = true; Shake_A = 15; }
                    }

                    // Removing the exploded timer and stepping back keeps the loop aligned.
                    Timer_List.RemoveAt(i);
                    // Index adjustment for the removal.
                    i--;
                    // Thunder for every strike.
                    MySoundBank.PlayCue("thunder");
                }
            }

            // Clouds
            if (Bad_Weather == true) Cloud_Target_Y = 0;
            else Cloud_Target_Y = -image_cloud.Height;
        }
        /// <summary>
        /// Draws each timer as its marker with a fuse gauge underneath.
        /// </summary>
        private void Timer_Draw()
        {
            // One marker and gauge per live timer.
            for (int i = 0; i < Timer_List.Count; i++)
            {
                // Timer
                spriteBatch.Draw(image_timer_point[Point], Timer_List[i].Position, null, Color.White, 0f, new Vector2(image_timer_point[Point].Width / 2, 0f), 1f, SpriteEffects.None, 0f);
                // Gauge background centred under the marker.
                spriteBatch.Draw(image_timer_back, new Vector2(Timer_List[i].Position.X, Timer_List[i].Position.Y + image_timer_point[Point].Height + image_timer_back.Height / 2), null, Color.White, 0f, new Vector2(image_timer_back.Width / 2, image_timer_back.Height / 2), 1f, SpriteEffects.None, 0f);
                // Green fill whose height is the fraction of Time left: at half time it is half
                // the gauge, anchored at the gauge bottom, so the top edge drops as the fuse
                // burns.
                spriteBatch.Draw(image_box, new Rectangle((int)(Timer_List[i].Position.X - (image_timer_back.Width / 2)), (int)MathHelper.Lerp(Timer_List[i].Position.Y + image_timer_point[Point].Height + image_timer_frame.Height, Timer_List[i].Position.Y + image_timer_point[Point].Height, Timer_List[i].Time / Timer_List[i].Time_Max), image_timer_back.Width, (int)MathHelper.Lerp(0f, image_timer_back.Height, Timer_List[i].Time / Timer_List[i].Time_Max)), new Color(0, 255, 0));
                // Frame drawn over the fill.
                spriteBatch.Draw(image_timer_frame, new Vector2(Timer_List[i].Position.X, Timer_List[i].Position.Y + image_timer_point[Point].Height + image_timer_frame.Height / 2), null, Color.White, 0f, new Vector2(image_timer_frame.Width / 2, image_timer_frame.Height / 2), 1f, SpriteEffects.None, 0f);
            }
        }
        /// <summary>
        /// Counts down each bolt's life and removes it at zero; the same life drives its fade in
        /// Bolt_Draw.
        /// </summary>
        private void Bolt_Move()
        {
            // Removal inside the loop is balanced by stepping the index back.
            for (int i = 0; i < Bolt_List.Count; i++)
            {
                // One frame of life used.
                Bolt_List[i].Life--;
                // Expired bolts are removed.
                if (Bolt_List[i].Life <= 0f)
                {
                    // Remove the expired bolt.
                    Bolt_List.RemoveAt(i);
                    // Step back to revisit the slot.
                    i--;
                }
            }
        }
        /// <summary>
        /// Bolts are anchored at their bottom centre on the ground line and fade out as Life drops.
        /// </summary>
        private void Bolt_Draw()
        {
            // Alpha is Life / Life_Max; Flip mirrors the frame.
            for (int i = 0; i < Bolt_List.Count; i++) spriteBatch.Draw(image_lightning[Bolt_List[i].Num], new Vector2(Bolt_List[i].X, Stage_Y[Stage]), null, Color.White * MathHelper.Lerp(0f, 1f, Bolt_List[i].Life / Bolt_List[i].Life_Max), 0f, new Vector2(image_lightning[Bolt_List[i].Num].Width / 2, image_lightning[Bolt_List[i].Num].Height), 1f, Bolt_List[i].Flip, 0f);
        }
        /// <summary>
        /// Moves sparks with gravity and removes each once it falls below the ground line.
        /// </summary>
        private void Spark_Move()
        {
            // Removal is balanced by stepping the index back.
            for (int i = 0; i < Spark_List.Count; i++)
            {
                // Move
                Spark_List[i].Position += Spark_List[i].Direction;
                // Gravity of 0.5 pixels per frame added each frame.
                Spark_List[i].Direction.Y += 0.5f;

                // Sparks vanish at the ground rather than bouncing.
                if (Spark_List[i].Position.Y > Stage_Y[Stage])
                {
                    // Remove the spark.
                    Spark_List.RemoveAt(i);
                    // Step back to revisit the slot.
                    i--;
                }
            }
        }
        /// <summary>
        /// Glows drawn centred and rotated.
        /// </summary>
        private void Spark_Draw()
        {
            // One glow per spark.
            for (int i = 0; i < Spark_List.Count; i++)
            {
                // Each spark's own Rotation is applied.
                spriteBatch.Draw(image_glow, Spark_List[i].Position, null, Color.White, Spark_List[i].Rotation, new Vector2(image_glow.Width / 2, image_glow.Height / 2), 1f, SpriteEffects.None, 0f);
            }
        }
        /// <summary>
        /// Moves debris with lighter gravity, spins it by speed, bounces it off the ground and
        /// removes it below the screen.
        /// </summary>
        private void Chunk_Move()
        {
            // Removal is balanced by stepping the index back.
            for (int i = 0; i < Chunk_List.Count; i++)
            {
                // Move
                Chunk_List[i].Position += Chunk_List[i].Direction;
                // Gravity of 0.1 per frame, five times weaker than sparks.
                Chunk_List[i].Direction.Y += 0.1f;

                // Rotate
                if (Chunk_List[i].Direction.X > 0f) Chunk_List[i].Rotation += Chunk_List[i].Direction.Length() * 2;
                else Chunk_List[i].Rotation -= Chunk_List[i].Direction.Length();

                // Flash
                if (Chunk_List[i].Glow > 0f) Chunk_List[i].Glow -= 1;

                // Bounce
                if (Chunk_List[i].Position.Y > Stage_Y[Stage])
                {
                    // The bounce reverses y speed and adds 2 downward, losing energy: a chunk
                    // hitting at 5 leaves at -3, but one at 0.5 becomes 1.5 and sinks through the
                    // floor, so debris settles by falling out of view.
                    Chunk_List[i].Direction.Y = -Chunk_List[i].Direction.Y + 2;
                }
                // Chunks are removed only after dropping below the 720-pixel bottom edge.
                if (Chunk_List[i].Position.Y > 720f)
                {
                    // Remove the chunk.
                    Chunk_List.RemoveAt(i);
                    // Step back to revisit the slot.
                    i--;
                }
            }
        }
        /// <summary>
        /// Draws each chunk tinted from black to white by its Glow, rotated and scaled.
        /// </summary>
        private void Chunk_Draw()
        {
            // One draw per chunk.
            for (int i = 0; i < Chunk_List.Count; i++)
            {
                // Rotation is kept in degrees and converted here; the tint is white when Glow
                // equals Glow_Max.
                spriteBatch.Draw(image_chunk[Chunk_List[i].Num], Chunk_List[i].Position, null, Color.Lerp(Color.Black, Color.White, Chunk_List[i].Glow / Chunk_List[i].Glow_Max), MathHelper.ToRadians(Chunk_List[i].Rotation), new Vector2(image_chunk[Chunk_List[i].Num].Width / 2, image_chunk[Chunk_List[i].Num].Height / 2), Chunk_List[i].Scale, SpriteEffects.None, 0f);
            }
        }
        /// <summary>
        /// Walks people along x and wraps them to the opposite edge once they are fully off screen.
        /// </summary>
        private void Person_Move()
        {
            // Every person moves by their own Speed.
            for (int i = 0; i < Person_List.Count; i++)
            {
                // Speed may be positive or negative; both wraps are handled.
                Person_List[i].X += Person_List[i].Speed;
                // Past the right edge by half a sprite, the person reappears just off the left.
                if (Person_List[i].X > 1280 + image_person[Person_List[i].Num].Width / 2) Person_List[i].X = -image_person[Person_List[i].Num].Width / 2;
                // And the reverse for leftward movement.
                if (Person_List[i].X < -image_person[Person_List[i].Num].Width / 2) Person_List[i].X = 1280 + image_person[Person_List[i].Num].Width / 2;
            }
        }
        /// <summary>
        /// People are drawn with their feet on the stage's ground line, centred on X.
        /// </summary>
        private void Person_Draw()
        {
            // Top-centre origin with y set to ground minus height puts the feet on Stage_Y.
            for (int i = 0; i < Person_List.Count; i++) spriteBatch.Draw(image_person[Person_List[i].Num], new Vector2(Person_List[i].X, Stage_Y[Stage] - image_person[Person_List[i].Num].Height), null, Color.White, 0f, new Vector2(image_person[Person_List[i].Num].Width / 2, 0f), 1f, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// Each accuracy number holds for Life frames, then fades over Fade frames and is removed.
        /// </summary>
        private void Num_Move()
        {
            // Removal is balanced by stepping the index back.
            for (int i = 0; i < Num_List.Count; i++)
            {
                // Life counts down first.
                if (Num_List[i].Life > 0) Num_List[i].Life -= 1;
                // Fading starts only after Life reaches 0.
                if (Num_List[i].Life == 0)
                {
                    // Fade counts down toward 0.
                    if (Num_List[i].Fade > 0f) Num_List[i].Fade -= 1;
                    // Fully faded numbers are removed.
                    if (Num_List[i].Fade <= 0f)
                    {
                        // Remove the number.
                        Num_List.RemoveAt(i);
                        // Step back to revisit the slot.
                        i--;
                    }
                }
            }
        }
        /// <summary>
        /// Accuracy numbers are drawn centred on their x at a fixed y of 485, fading with Fade /
        /// Fade_Max.
        /// </summary>
        private void Num_Draw()
        {
            // The number is followed by a percent sign and drawn at 0.75 scale.
            for (int i = 0; i < Num_List.Count; i++) spriteBatch.DrawString(Font2, Num_List[i].Value.ToString() + "%", new Vector2(Num_List[i].X, 485f), Color.DarkRed * MathHelper.Lerp(0f, 1f, Num_List[i].Fade / Num_List[i].Fade_Max), 0f, new Vector2(Font2.MeasureString(Num_List[i].Value.ToString() + "%").X / 2, 0f), 0.75f, SpriteEffects.None, 0f);
        }
        /// <summary>
        /// Ghosts drift upward by Speed each frame and are removed when Life runs out.
        /// </summary>
        private void Ghost_Move()
        {
            // Removal is balanced by stepping the index back.
            for (int i = 0; i < Ghost_List.Count; i++)
            {
                // Subtracting from y moves the ghost up the screen.
                Ghost_List[i].Position.Y -= Ghost_List[i].Speed;
                // One frame of life used.
                Ghost_List[i].Life -= 1;
                // Expired ghosts are removed.
                if (Ghost_List[i].Life <= 0f)
                {
                    // Remove the ghost.
                    Ghost_List.RemoveAt(i);
                    // Step back to revisit the slot.
                    i--;
                }
            }
        }
        /// <summary>
        /// Ghost alpha goes from Start_Fade at full life to End_Fade at zero.
        /// </summary>
        private void Ghost_Draw()
        {
            // Centred on Position at scale 1.
            for (int i = 0; i < Ghost_List.Count; i++) spriteBatch.Draw(Ghost_List[i].Image, Ghost_List[i].Position, null, Color.White * MathHelper.Lerp(Ghost_List[i].End_Fade, Ghost_List[i].Start_Fade, Ghost_List[i].Life / Ghost_List[i].Life_Max), 0f, new Vector2(Ghost_List[i].Image.Width / 2, Ghost_List[i].Image.Height / 2), 1f, SpriteEffects.None, 0f);
        }

        //----------------------------------------------------------------------
        // Highscores
        //----------------------------------------------------------------------
        private void Highscores_Init()
        {
            // The rows shown are rebuilt from the table that Highscore.Sniper chooses. A name is drawn
            // at 0.75 like the other columns, smaller only when it would not fit between the left edge
            // of the safe area at x 128 and the column's end at x 540.
            score[] table = Highscore.Sniper == true ? Highscore.Score_Sniper : Highscore.Score_Play;
            // Fills Display and Scale for every row of the chosen table.
            for (int i = 0; i < table.Length; i++)
            {
                // Display caches each score as text so Highscores_Draw does not rebuild strings
                // every frame.
                Highscore.Display[i] = table[i].Score.ToString();
                // The width is measured at scale 1, so 412 / width is the largest scale that fits:
                // a 500-pixel name gives 0.824, which the cap brings down to 0.75, and an
                // 800-pixel name gives 0.515.
                Highscore.Scale[i] = Math.Min(0.75f, (540 - 128) / Font.MeasureString(table[i].Name).X);
            }
        }
        /// <summary>
        /// Handles input on the highscore screen: X switches between the normal and sniper tables,
        /// and Back or B returns to the title once any save has finished.
        /// </summary>
        private void Highscores_Nav()
        {
            // Read Controller
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);
            // Latches re-armed on release.
            if (Control.Buttons.Back == ButtonState.Released) Back_Pressed = false;
            // B latch.
            if (Control.Buttons.B == ButtonState.Released) B_Pressed = false;
            // X latch.
            if (Control.Buttons.X == ButtonState.Released) X_Pressed = false;

            // Change Mode
            if (Control.Buttons.X == ButtonState.Pressed)
            {
                // Switching mode rebuilds Display and Scale, because they hold rows for one table
                // only.
                if (X_Pressed == false) { Highscore.Sniper = !Highscore.Sniper; Highscores_Init(); MySoundBank.PlayCue("click"); X_Pressed = true; }
            }

            // Back Button Issues
            if (SaveGameRequested == 0 && ((Control.Buttons.Back == ButtonState.Pressed && Back_Pressed == false) || (Control.Buttons.B == ButtonState.Pressed && B_Pressed == false))) { FadeTo(state.Title); MySoundBank.PlayCue("click"); Back_Pressed = true; B_Pressed = true; }
        }
        /// <summary>
        /// Draws the mode heading with an X hint, column headers, and ten rows from the table for
        /// the current mode.
        /// </summary>
        private void Highscores_Draw()
        {
            // Background
            spriteBatch.Draw(image_highscores, new Vector2(), Color.White);

            // Mode
            if (Highscore.Sniper == false)
            {
                // Heading centred at x 640.
                spriteBatch.DrawString(Font, "NORMAL MODE", new Vector2(640f, 225f), Color.Black, 0f, new Vector2(Font.MeasureString("NORMAL MODE").X / 2f, Font.MeasureString("0").Y / 2f), 1f, SpriteEffects.None, 0f);
                // X icon placed 15 pixels after the heading's right edge.
                spriteBatch.Draw(image_control_x, new Vector2(640f + Font.MeasureString("NORMAL MODE").X / 2f + 15f + image_control_x.Width / 2, 225f), null, Color.White, 0f, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1f, SpriteEffects.None, 0f);
            }
            else
            {
                // Same layout for the sniper heading.
                spriteBatch.DrawString(Font, "SNIPER MODE", new Vector2(640f, 225f), Color.Black, 0f, new Vector2(Font.MeasureString("SNIPER MODE").X / 2f, Font.MeasureString("0").Y / 2f), 1f, SpriteEffects.None, 0f);
                // X icon after the sniper heading.
                spriteBatch.Draw(image_control_x, new Vector2(640f + Font.MeasureString("SNIPER MODE").X / 2f + 15f + image_control_x.Width / 2, 225f), null, Color.White, 0f, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1f, SpriteEffects.None, 0f);
            }

            // Scores
            spriteBatch.DrawString(Font, "NAME", new Vector2(540f, 275f), Color.Black, 0f, new Vector2(Font.MeasureString("NAME").X, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
            // Column headers: NAME right-aligned at 540, SCORE centred at 640, LEVEL left-aligned
            // at 740.
            spriteBatch.DrawString(Font, "SCORE", new Vector2(640f, 275f), Color.Black, 0f, new Vector2(Font.MeasureString("SCORE").X / 2f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
            // LEVEL header left-aligned.
            spriteBatch.DrawString(Font, "LEVEL", new Vector2(740f, 275f), Color.Black, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);

            // Display and Scale must already describe the same table as the rows drawn, which
            // Highscores_Init ensures whenever the mode or data changes.
            if (Highscore.Sniper == false)
            {
                // Rows are 30 pixels apart from y 325.
                for (int i = 0; i < Highscore.Score_Play.Length; i++)
                {
                    // Names are right-aligned at 540 using the precomputed scale.
                    spriteBatch.DrawString(Font, Highscore.Score_Play[i].Name, new Vector2(540f, i * 30 + 325), Color.Black, 0f, new Vector2(Font.MeasureString(Highscore.Score_Play[i].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[i], SpriteEffects.None, 0f);
                    // Score text from Display, centred at 640.
                    spriteBatch.DrawString(Font, Highscore.Display[i], new Vector2(640f, i * 30 + 325), Color.Black, 0f, new Vector2(Font.MeasureString(Highscore.Display[i]).X / 2f, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0f);
                    // Stored levels are one-based.
                    spriteBatch.DrawString(Font, Highscore.Score_Play[i].Level.ToString(), new Vector2(740f, i * 30 + 325), Color.Black, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0f);
                }
            }
            else
            {
                // Same layout for the sniper table.
                for (int i = 0; i < Highscore.Score_Sniper.Length; i++)
                {
                    // Sniper names right-aligned with the precomputed scale.
                    spriteBatch.DrawString(Font, Highscore.Score_Sniper[i].Name, new Vector2(540f, i * 30 + 325), Color.Black, 0f, new Vector2(Font.MeasureString(Highscore.Score_Sniper[i].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[i], SpriteEffects.None, 0f);
                    // Sniper scores from Display.
                    spriteBatch.DrawString(Font, Highscore.Display[i], new Vector2(640f, i * 30 + 325), Color.Black, 0f, new Vector2(Font.MeasureString(Highscore.Display[i]).X / 2f, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0f);
                    // Sniper levels.
                    spriteBatch.DrawString(Font, Highscore.Score_Sniper[i].Level.ToString(), new Vector2(740f, i * 30 + 325), Color.Black, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0f);
                }
            }

            // The Back hint is hidden while a save is pending, matching Highscores_Nav, which
            // ignores Back then.
            if (SaveGameRequested == 0)
            {
                // Icon on the right side, anchored at 1152.
                spriteBatch.Draw(image_control_back, new Vector2(1152 - image_control_back.Width, 648 - image_control_back.Height / 2), null, Color.White, 0f, new Vector2(0f, image_control_back.Height / 2), 1f, SpriteEffects.None, 0f);
                // Label width is measured at 0.75 to sit left of the icon.
                spriteBatch.DrawString(Font, "BACK", new Vector2(1152 - image_control_back.Width - 5 - Font.MeasureString("BACK").X * 0.75f, 648 - image_control_back.Height / 2 + 2), Color.Black, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0f);
            }
        }
        /// <summary>
        /// Runs each frame after a loss once Enter_Highscores is set. Frame 1 checks whether Score
        /// beats the lowest entry and opens the keyboard; later frames wait for it, insert the
        /// entry and clear the keyboard handle; the next frame then requests a save and fades to
        /// the highscore screen. A score that does not qualify fades straight to the title.
        /// </summary>
        private void Highscores_Name_Entry()
        {
            // Qualification is only checked when no keyboard is open; New stays true while the
            // keyboard is up.
            if (Highscore.Keyboard_Result == null)
            {
                // Reset each time; it is set true again only for a qualifying score.
                Highscore.New = false;

                // Check For An Acceptable Score
                if (Highscore.Entered == false && ((!Sniper && Score > Highscore.Score_Play[Highscore.Score_Play.Length - 1].Score) || (Sniper && Score > Highscore.Score_Sniper[Highscore.Score_Play.Length - 1].Score))) { Highscore.Entered = true; Highscore.New = true; }
            }
            // Reached on the frame after an entry is finished: New was reset above while Entered
            // is still true, so exactly one save is requested.
            if (Highscore.New == false && Highscore.Entered == true)
            {
                // Cleared so the save is requested only once.
                Highscore.Entered = false;
                // Starts the 30-frame save countdown in Update.
                SaveGameRequested = 30;
            }

            // Input
            if (Highscore.New == true)
            {
                // Beginning
                if (Highscore.Keyboard_Result == null)
                {
                    // If the keyboard cannot be opened, Entered is cleared; the next frame resets
                    // New and fades to the title without saving.
                    try
                    {
                        // The default text is the profile's gamertag, or "Player " followed by the
                        // zero-based pad index when no profile is signed in.
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", "Player " + Primary_Pad.ToString(), null, null);
                        else Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag, null, null);
                    }
                    catch
                    {
                        // Leaves Keyboard_Result null, which ends entry on the next frame.
                        Highscore.Entered = false;
                    }
                }

                // Check For Input
                else
                {
                    // Polls the keyboard each frame without blocking.
                    if (Highscore.Keyboard_Result.IsCompleted)
                    {
                        // EndShowKeyboardInput returns null when the player cancels.
                        string text = Guide.EndShowKeyboardInput(Highscore.Keyboard_Result);
                        // A cancelled entry still records the score under the same default name.
                        if (text == null) { if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null) text = "Player " + Primary_Pad.ToString(); else text = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag; }
                        // Names are limited to 15 characters.
                        if (text.Length > 15) text = text.Remove(15, text.Length - 15);

                        // Update Score
                        if (Sniper == false)
                        {
                            // The new score replaces the lowest row, then the table is resorted in
                            // descending order; List.Sort is not stable, so equal scores may
                            // change order.
                            if (Score > Highscore.Score_Play[Highscore.Score_Play.Length - 1].Score)
                            {
                                // Overwrites the lowest row's name.
                                Highscore.Score_Play[Highscore.Score_Play.Length - 1].Name = text;
                                // And its score.
                                Highscore.Score_Play[Highscore.Score_Play.Length - 1].Score = Score;
                                // Level is stored one-based.
                                Highscore.Score_Play[Highscore.Score_Play.Length - 1].Level = Level + 1;
                                // Copied into a list to use List.Sort.
                                List<score> scores = new List<score>();
                                // Same entries, same count.
                                for (int i = 0; i < Highscore.Score_Play.Length; i++) scores.Add(Highscore.Score_Play[i]);
                                // Descending by score.
                                scores.Sort((s1, s2) => s2.Score.CompareTo(s1.Score));
                                // Written back in the new order.
                                for (int i = 0; i < Highscore.Score_Play.Length; i++) Highscore.Score_Play[i] = scores[i];
                            }
                        }
                        else
                        {
                            // Same replace-and-sort for the sniper table.
                            if (Score > Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Score)
                            {
                                // Overwrites the lowest sniper row's name.
                                Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Name = text;
                                // And its score.
                                Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Score = Score;
                                // Level is stored one-based.
                                Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Level = Level + 1;
                                // Copied into a list for sorting.
                                List<score> scores = new List<score>();
                                // Same entries, same count.
                                for (int i = 0; i < Highscore.Score_Sniper.Length; i++) scores.Add(Highscore.Score_Sniper[i]);
                                // Descending by score.
                                scores.Sort((s1, s2) => s2.Score.CompareTo(s1.Score));
                                // Written back in the new order.
                                for (int i = 0; i < Highscore.Score_Sniper.Length; i++) Highscore.Score_Sniper[i] = scores[i];
                            }
                        }

                        // End
                        Highscore.Keyboard_Result = null;
                    }
                }
            }

            // Continue
            if (Highscore.New == false || SaveGameRequested == 30)
            {
                // After a qualifying entry the highscore screen opens on the table for the mode
                // just played; otherwise the game returns to the title.
                if (SaveGameRequested == 30) { Highscore.Sniper = Sniper; FadeTo(state.Highscores); }
                else FadeTo(state.Title);
            }
        }

        //----------------------------------------------------------------------
        // Main Menu
        //----------------------------------------------------------------------
        private void Draw_Main_Menu_Short()
        {
            // Rows start at y 400 and are 40 pixels apart, with icons at x 500 and labels 30
            // pixels to their right.
            int x = 500,
                text_x = x + 30,
                spacing = 40,
                y = 400;
            // A icon for Play.
            spriteBatch.Draw(image_control_a, new Vector2(x, y), null, Color.White, 0f, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1f, SpriteEffects.None, 0f);
            // Labels are vertically centred on the row.
            spriteBatch.DrawString(Font, "Play", new Vector2(text_x, y), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
            // Y icon for the covers screen.
            spriteBatch.Draw(image_control_y, new Vector2(x, y + spacing), null, Color.White, 0f, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1f, SpriteEffects.None, 0f);
            // Label for the covers screen.
            spriteBatch.DrawString(Font, "Tinderbox Studio", new Vector2(text_x, y + spacing), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
            // Trial mode adds the Unlock row on X; both versions show the music toggle on B.
            if (Guide.IsTrialMode == true)
            {
                // B icon for music.
                spriteBatch.Draw(image_control_b, new Vector2(x, y + spacing * 2), null, Color.White, 0f, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1f, SpriteEffects.None, 0f);
                // Label shows the current music setting.
                if (Music_Is_On == true) spriteBatch.DrawString(Font, "Music (on)", new Vector2(text_x, y + spacing * 2), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
                else spriteBatch.DrawString(Font, "Music (off)", new Vector2(text_x, y + spacing * 2), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
                // X icon for unlocking.
                spriteBatch.Draw(image_control_x, new Vector2(x, y + spacing * 3), null, Color.White, 0f, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1f, SpriteEffects.None, 0f);
                // Unlock label.
                spriteBatch.DrawString(Font, "Unlock Full Game", new Vector2(text_x, y + spacing * 3), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
            }
            else
            {
                // Full version: B music row only.
                spriteBatch.Draw(image_control_b, new Vector2(x, y + spacing * 2), null, Color.White, 0f, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1f, SpriteEffects.None, 0f);
                // Label shows the current music setting.
                if (Music_Is_On == true) spriteBatch.DrawString(Font, "Music (on)", new Vector2(text_x, y + spacing * 2), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
                else spriteBatch.DrawString(Font, "Music (off)", new Vector2(text_x, y + spacing * 2), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
            }
        }
        /// <summary>
        /// Draws the menu as a text list starting at (293, 325), 40 pixels per row, hiding the last
        /// item outside trial mode, with a pointer beside the selected row.
        /// </summary>
        private void Draw_Main_Menu_Long()
        {
            // Layout of the list.
            int x = 293,
                spacing = 40,
                y = 325;
            // count matches the wrap limits in Title_Nav.
            int count;
            // Trial mode shows all items.
            if (Guide.IsTrialMode == true) count = Menu_Items.Length;
            else count = Menu_Items.Length - 1;
            // One row per visible item.
            for (int i = 0; i < count; i++)
            {
                // The music row gets an on or off suffix.
                if (Menu_Items[i] == "Music")
                {
                    // Suffix follows Music_Is_On.
                    if (Music_Is_On == true) spriteBatch.DrawString(Font, Menu_Items[i] + " (on)", new Vector2(x, i * spacing + y), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
                    else spriteBatch.DrawString(Font, Menu_Items[i] + " (off)", new Vector2(x, i * spacing + y), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
                }
                else spriteBatch.DrawString(Font, Menu_Items[i], new Vector2(x, i * spacing + y), Text_Color, 0f, new Vector2(0f, Font.MeasureString("0").Y / 2), 1f, SpriteEffects.None, 0f);
                // The pointer sits 5 pixels left of the row and bobs by sin(Pulse), at most one
                // pixel either way.
                if (i == Menu_Selection) spriteBatch.Draw(image_menu_pointer, new Vector2(x - image_menu_pointer.Width - 5 + (float)Math.Sin(Pulse), i * spacing + y - image_menu_pointer.Height / 2), Color.White);
            }
        }
        
        //----------------------------------------------------------------------
        // Functions
        //----------------------------------------------------------------------
        private void FadeTo(state next_state)
        {
            // Only records the target; Update stops navigation while Fade_Target is non-zero, and
            // FadeScreen does the switch. A second call before the switch simply replaces the
            // target.
            TargetState = next_state;
            // Fading in counts up to Fade_Speed.
            Fade_Target = Fade_Speed;
        }
        /// <summary>
        /// Called once per Draw; it advances the fade by one step, switches State and runs that
        /// state's init at full black, then fades back in. It does nothing while a save is pending.
        /// </summary>
        void FadeScreen()
        {
            // Fades hold still during the save countdown.
            if (SaveGameRequested == 0)
            {
                // At the peak the state changes and its init runs (MIROVIA_Init, Init_Title,
                // Init_Level or Highscores_Init), then Fade_Target drops to 0 so the next frames
                // fade back in. When Fade and Fade_Target are both 0, the else branch steps Fade
                // to -1 and clamps it back to 0.
                if (Fade < Fade_Target) { Fade += 1; if (Fade >= Fade_Target) { Fade = Fade_Target; State = TargetState; if (State == state.MIROVIA) MIROVIA_Init(); if (State == state.Title) Init_Title(); if (State == state.Play) Init_Level(); if (State == state.Highscores) Highscores_Init(); Fade_Target = 0; } }
                else if (Fade >= Fade_Target) { Fade -= 1; if (Fade <= Fade_Target) Fade = Fade_Target; }
            }
        }
        /// <summary>
        /// Pauses the music if it is playing.
        /// </summary>
        void Pause_Game()
        {
            // Only a playing cue is paused, so UnPause_Game can test IsPaused.
            if (Music.IsPlaying) Music.Pause();
            // Stops gameplay updates in Play_Nav.
            Pause = true;
        }
        /// <summary>
        /// Resumes the music, clears both pause flags and stops the pause video.
        /// </summary>
        void UnPause_Game()
        {
            // Resumes only a cue that was paused.
            if (Music.IsPaused) Music.Resume();
            // Gameplay resumes.
            Pause = false;
            // Clears the guide pause marker.
            Guide_Paused = false;
            // Stops the pause video.
            player.Stop();
        }
        /// <summary>
        /// Queues a message box: it only fills Error and sets Show, which makes Update call
        /// Error_Show and skip navigation until the box is answered.
        /// </summary>
        void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert)
        {
            // The box is shown for this pad.
            Error.Player = player;
            // Show stays true until the result is handled.
            Error.Show = true;
            // Requested means the box still has to be opened.
            Error.Requested = true;
            // The title also selects how Error_Show handles the answer.
            Error.Title = title;
            // Body text of the box.
            Error.Text = text;
            // Button labels; the WARNING box relies on button index 1 being the quit choice.
            Error.Buttons = buttons;
            // Icon for the box.
            Error.Alert = alert;
        }
        /// <summary>
        /// Opens the queued box when the guide is free, then on a later frame handles the result
        /// according to the box's title.
        /// </summary>
        void Error_Show()
        {
            // Nothing to do without a queued box.
            if (Error.Show == true)
            {
                // BeginShowMessageBox can throw when the guide is busy; the exception is swallowed
                // and Requested stays true, so it is tried again next frame.
                if (Guide.IsVisible == false && Error.Requested == true) { try { Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, Error.Alert, null, null); Error.Requested = false; } catch { } }
                // Once the box is answered, the result is read and the box is cleared.
                if (Error.Requested == false && Error.Result.IsCompleted == true)
                {
                    // Index of the pressed button, or null.
                    int? buttonpress = null;
                    // The quit confirmation is recognised by its title text.
                    if (Error.Title == "WARNING")
                    {
                        // Button index of the answer.
                        buttonpress = Guide.EndShowMessageBox(Error.Result);
                        // Button 1 stops the pause video and fades to the title; button 0 keeps
                        // playing.
                        if (buttonpress != null) { if (buttonpress == 1) { player.Stop(); FadeTo(state.Title); } }
                    }
                    else if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed") { if (Error.Title == "Memory Unit Removed") Error.No_Load = true; DataLoaded = false; StorageDeviceSelected = false; }
                    else Guide.EndShowMessageBox(Error.Result);
                    // Clearing Show lets navigation resume on the next frame.
                    Error.Show = false;
                }
            }
        }
        /// <summary>
        /// Writes both tables as XML: opens the container (blocking), deletes any old file, creates
        /// a new one, copies the live tables into savegamedata and serializes it. Update calls it
        /// once when the countdown reaches 1; any exception shows a "Save Failed" box instead.
        /// </summary>
        void SaveData()
        {
            // Any storage or serializer error falls through to the warning box.
            try
            {
                // Same container name that LoadData opens.
                IAsyncResult result = Storage_Device.BeginOpenContainer(File_Name, null, null);
                // Blocks this frame until the container is open.
                result.AsyncWaitHandle.WaitOne();
                using StorageContainer container = Storage_Device.EndOpenContainer(result);
                // The wait handle is closed once the container is obtained.
                result.AsyncWaitHandle.Close();

                // The file name inside the container.
                string filename = File_Name + ".sav";
                // The old save is deleted so CreateFile starts a fresh file.
                if (container.FileExists(filename)) { container.DeleteFile(filename); }

                using Stream stream = container.CreateFile(filename);
                
                // The serializer writes the public score arrays of SaveGameData.
                XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                // Save_Set must run before Serialize, or the previous buffer contents would be
                // written.
                Save_Set();
                // Writes the XML to the new file.
                serializer.Serialize(stream, savegamedata);
                // Closes the file stream.
                stream.Close();
                // Closes the container.
                container.Dispose();
            }
            catch
            {
                // Shown on the same pad that holds the profile.
                Error_Call((PlayerIndex)Primary_Pad, "Save Failed", "Your highscores could not be saved to the Storage Device", new List<string> { "Ok" }, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Drives loading over several frames from Check_Profile: the first call opens the device
        /// selector, later calls poll it, and once it completes the container is opened, the save
        /// file is created if missing or deserialized if present, and DataLoaded is set. Any
        /// exception shows an error chosen by how far it got and returns to the press-start screen.
        /// </summary>
        void LoadData()
        {
            // Errors at any step go to the catch below.
            try
            {
                // Storage Device Dialog
                if (StorageDeviceSelected == false)
                {
                    // Non-blocking; the result is polled on later frames.
                    Selector_Result = StorageDevice.BeginShowSelector((PlayerIndex)Primary_Pad, null, null);
                    // Stops the selector being opened again while it is on screen.
                    StorageDeviceSelected = true;
                }

                // Continue When Finished
                else if (Selector_Result.IsCompleted == true)
                {
                    // Open Storage Container
                    if (Storage_Device == null) Storage_Device = StorageDevice.EndShowSelector(Selector_Result);
                    // The container open blocks this frame.
                    Container_Result = Storage_Device.BeginOpenContainer(File_Name, null, null);
                    // Waits for the container.
                    Container_Result.AsyncWaitHandle.WaitOne();
                    // Storage_Container is set only after this succeeds, which the catch block
                    // uses to tell a removed device from a bad file.
                    Storage_Container = Storage_Device.EndOpenContainer(Container_Result);
                    // Handle closed once the container is obtained.
                    Container_Result.AsyncWaitHandle.Close();
                    // Same name that SaveData writes.
                    string filename = File_Name + ".sav";

                    // Save Gamedata Doesnt Exist, Create It.
                    if (Storage_Container.FileExists(filename) == false)
                    {
                        // An empty file is created and closed.
                        Stream stream = Storage_Container.CreateFile(filename);
                        // The file itself is filled later by SaveData.
                        stream.Close();
                        // Placeholder tables, so the first save writes valid entries.
                        Create_Set();
                        // Requests a save, so SaveData replaces the empty file with a full one.
                        SaveGameRequested = 30;
                        // The container is closed; SaveData opens its own.
                        Storage_Container.Dispose();
                        // The menu can appear after the save countdown ends.
                        DataLoaded = true;
                    }
                    
                    // Read Gamedata
                    else
                    {
                        using Stream stream = Storage_Container.OpenFile(filename, FileMode.Open);
                        // Same type as SaveData serializes.
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));
                        // Replaces the whole buffer with the file's contents; Load_Set then reads
                        // ten entries per table from it.
                        savegamedata = (SaveGameData)serializer.Deserialize(stream);
                        // Copies into the live tables and rebuilds the display rows.
                        Load_Set();
                        // Closes the file stream.
                        stream.Close();
                        // Closes the container.
                        Storage_Container.Dispose();
                        // Lets the title menu appear.
                        DataLoaded = true;
                    }
                }
            }
            catch
            {
                // The container is closed if one was opened.
                if (Storage_Container != null) Storage_Container.Dispose();
                // No container request yet gives "Load Cancelled"; a request without a container
                // gives "Load Interrupted"; an opened container means reading failed, which gives
                // "Save Corrupt".
                if (Container_Result == null) Error_Call((PlayerIndex)Primary_Pad, "Load Cancelled", "A Storage Device is required to play this game", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                else if (Storage_Container == null) Error_Call((PlayerIndex)Primary_Pad, "Load Interrupted", "The Storage Device was removed while loading", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                else Error_Call((PlayerIndex)Primary_Pad, "Save Corrupt", "Your SAVE file may have become corrupted.  Return to the Dashboard and delete " + File_Name + " from your Storage Device", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                // Back to the press-start screen; Init_Title then clears the storage fields
                // because Press_Start is true.
                Press_Start = true;
                // Fade to the title.
                FadeTo(state.Title);
            }
        }
        /// <summary>
        /// Fills both live tables with placeholder names, zero scores and level 0.
        /// </summary>
        void Create_Set()
        {
            // Covers the same ten indexes in both tables.
            for (int i = 0; i < Highscore.Score_Play.Length; i++)
            {
                // Placeholder name.
                Highscore.Score_Play[i].Name = "........";
                // Zero score.
                Highscore.Score_Play[i].Score = 0;
                // Level 0.
                Highscore.Score_Play[i].Level = 0;
                // Same placeholder for sniper.
                Highscore.Score_Sniper[i].Name = "........";
                // Zero score.
                Highscore.Score_Sniper[i].Score = 0;
                // Level 0.
                Highscore.Score_Sniper[i].Level = 0;
            }
        }
        /// <summary>
        /// Copies each field from the loaded buffer into the live tables, then refreshes the
        /// highscore display rows.
        /// </summary>
        void Load_Set()
        {
            // Index by index over both tables.
            for (int i = 0; i < Highscore.Score_Play.Length; i++)
            {
                // Fields are copied one by one, so the live score objects are kept.
                Highscore.Score_Play[i].Name = savegamedata.Score_Play[i].Name;
                // Score.
                Highscore.Score_Play[i].Score = savegamedata.Score_Play[i].Score;
                // Level.
                Highscore.Score_Play[i].Level = savegamedata.Score_Play[i].Level;
                // Same for the sniper table.
                Highscore.Score_Sniper[i].Name = savegamedata.Score_Sniper[i].Name;
                // Sniper score.
                Highscore.Score_Sniper[i].Score = savegamedata.Score_Sniper[i].Score;
                // Sniper level.
                Highscore.Score_Sniper[i].Level = savegamedata.Score_Sniper[i].Level;
            }
            // Display and Scale are rebuilt for whichever table Highscore.Sniper currently
            // selects.
            Highscores_Init();
        }
        /// <summary>
        /// Copies the live tables into the save buffer field by field before serialization.
        /// </summary>
        void Save_Set()
        {
            // Index by index over both tables.
            for (int i = 0; i < Highscore.Score_Play.Length; i++)
            {
                // Name.
                savegamedata.Score_Play[i].Name = Highscore.Score_Play[i].Name;
                // Score.
                savegamedata.Score_Play[i].Score = Highscore.Score_Play[i].Score;
                // Level.
                savegamedata.Score_Play[i].Level = Highscore.Score_Play[i].Level;
                // Sniper name.
                savegamedata.Score_Sniper[i].Name = Highscore.Score_Sniper[i].Name;
                // Sniper score.
                savegamedata.Score_Sniper[i].Score = Highscore.Score_Sniper[i].Score;
                // Sniper level.
                savegamedata.Score_Sniper[i].Level = Highscore.Score_Sniper[i].Level;
            }
        }
        /// <summary>
        /// Runs after each navigation frame once a pad has pressed Start: a missing or guest
        /// profile on Primary_Pad sends the game back to press start, an unloaded save keeps
        /// LoadData running, and a disconnected storage device also returns to press start.
        /// </summary>
        void Check_Profile()
        {
            // Skipped on the press-start screen and during Load.
            if (Uses_Data == true && Press_Start == false && State != state.Load)
            {
                // No profile, or a guest profile, cannot use storage here.
                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest == true)
                {
                    // Back to the press-start screen.
                    Press_Start = true;
                    // Fade to the title.
                    FadeTo(state.Title);
                    // Guests get a message box; with no profile, the sign-in pane opens for one
                    // profile without requiring an online account.
                    if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest == true) Error_Call((PlayerIndex)Primary_Pad, "Guest Profile", "This game cannot be played using a GUEST profile.", new List<string> { "Ok" }, MessageBoxIcon.Warning);
                    else Guide.ShowSignIn(1, false);
                }
                else if (DataLoaded == false) LoadData();
                else if (Storage_Device.IsConnected == false)
                {
                    // A removed storage device after loading also returns to press start, which
                    // forces a new device choice.
                    Press_Start = true;
                    // Fade to the title.
                    FadeTo(state.Title);
                }
            }
        }
        /// <summary>
        /// Once trial mode ends, the menu selection resets to 0 once, because the "Unlock Full
        /// Game" item it might point at is no longer shown.
        /// </summary>
        void Check_Trial_Mode()
        {
            // I_Bought_The_Game stops this from running again on later frames.
            if (Guide.IsTrialMode == false && I_Bought_The_Game == false) { Menu_Selection = 0; I_Bought_The_Game = true; }
        }
    }
}
