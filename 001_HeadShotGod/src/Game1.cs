/*
 * Runs a one-player game as a state machine driven by the framework's Update and Draw calls.
 * Update hands each frame to the handler for the current state (Load, Splash, Title, MIROVIA,
 * Highscores or Play), but only while no fade, message box, Guide overlay or save countdown is
 * active. Draw paints that state and calls FadeScreen. FadeScreen is where a state requested
 * through FadeTo takes effect and where the matching Init method runs. In Play, placed timers
 * become lightning strikes, and Timer_Move turns them into hits, score, win and loss. High scores
 * sit in two tables that are copied into SaveGameData and written to a storage container as XML;
 * Error_Call and Error_Show queue and show every message box.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Head_Shot_God
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Created in the constructor, which also sets the 1280x720 back buffer that every
        /// hard-coded screen position in this class assumes.
        /// </summary>
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        //*** GAMEPAD
        GamePadState Control, Old_Control;

        //*** GAME STATE
        state State = state.Load;
        /// <summary>
        /// The state that FadeTo asked for. FadeScreen copies it into State only when the fade-out
        /// reaches full black, so the value means something only while Fade_Target is nonzero.
        /// </summary>
        state TargetState;

        //*** ERROR
        error Error = new error();

        //*** FONTS
        SpriteFont Font, Font2;

        //*** IMAGES
        Texture2D image_title, image_box, image_mirovia_bar, image_mirovia_back, image_mirovia_arrow, image_mirovia_controls, image_mirovia_logo;
        /// <summary>
        /// The coin spins under the logo on both the splash screen and the MIROVIA screen, using
        /// the angle kept in Coin.
        /// </summary>
        Texture2D image_mirovia_coin;
        /// <summary>
        /// Button icons drawn next to menu and pause labels. The Back icon sits at the left
        /// safe-area edge, x 128, on most screens.
        /// </summary>
        Texture2D image_control_a, image_control_b, image_control_x, image_control_y, image_control_back;
        /// <summary>
        /// Arrow drawn beside the highlighted entry of the long title menu. Its x offset bobs with
        /// Math.Sin(Pulse).
        /// </summary>
        Texture2D image_menu_pointer;
        /// <summary>
        /// Last frame taken from the pause-screen VideoPlayer. It keeps the previous frame when the
        /// player is stopped, and the pause layout is measured from its size.
        /// </summary>
        Texture2D videoTexture;
        /// <summary>
        /// image_volume0 and image_volume1 show whether the pause video is muted, following
        /// player.Volume, which the A button flips between 0 and 1.
        /// </summary>
        Texture2D image_volume0, image_volume1, image_video_title;
        /// <summary>
        /// Loaded in LoadContent, before everything else, because it is the only picture the Load
        /// state draws while the rest of the content is still unloaded.
        /// </summary>
        Texture2D image_upsell;

        //*** MIROVIA
        ScopeControls MIROVIA = new ScopeControls();
        /// <summary>
        /// The array length sets how many covers Load reads, where MIROVIA_Nav and MIROVIA_Draw
        /// wrap the selection, and the thumbnail spacing that MIROVIA_Init computes.
        /// </summary>
        Texture2D[] image_covers = new Texture2D[49];
        /// <summary>
        /// Titles[MIROVIA.Image] is the caption drawn on the bar above the cover carousel, so its
        /// order must match the cover file numbers.
        /// </summary>
        string[] Titles = { "A Killer's Dream", "Crisis Nuclear Holocaust", "Mirror", "Advanced Rock Paper Scissors", "Arrow Run", "Bed Time Nursery Rhymes", "Blow", "Cassie's Corner", "Drop Zone", "Head Shot", "Head Shot 2", "Head Shot Z", "Head Shot God", "Reef Rave", "The Drinking Game", "The Headsman", "Wacky Water Fun", "War: The Card Game Advanced", "Who Did I Date Last Night?", "Don't Be Nervous Talking To Girls", "Hotel Danger", "Boom Chick Chick", "Mind Warp", "Murder On Snake Road", "Asylum", "Hockey Fights", "Toad Man's Bizarre Quest", "Catch Me If You Can", "Johnny's Minefield", "Johnny's Skydiving Lessons", "Ranger", "Try Not To Fart", "RAID", "So Many Girls So Little Time", "Game 35", "Outbreak On Uranus", "Shooting Models", "Fortune Cookies In Bed", "Office Affairs", "LOAD", "Lazy Gamer", "Why Did I Buy This?", "Help Fight Breast Cancer", "Shoot or Date", "Hide and Scare", "Fatal Seduction", "No Luca No", "The Secret To The Perfect Pickup Line", "Virtual Money Plant" };

        //*** SWITCHES
        bool Back_Pressed, Start_Pressed, A_Pressed, B_Pressed, X_Pressed, Y_Pressed, Move_Pressed;
        /// <summary>
        /// A one-shot latch. Init_Game clears it in trial mode, and Check_Trial_Mode sets it the
        /// first frame trial mode is off, which is when the menu selection gets reset once.
        /// </summary>
        bool I_Bought_The_Game;

        //*** VIDEO
        bool Pause, Guide_Paused;
        /// <summary>
        /// Primary_Pad is the index of the pad that pressed Start on the title screen. It is cast
        /// to PlayerIndex for all later input, profile checks, storage selection and message boxes.
        /// </summary>
        int Primary_Pad, Secondary_Pad;

        //*** FADE SEQUENCE
        int Fade, Fade_Speed = 15, Fade_Target;

        //*** LOADING
        int Load_Wait = 3;

        //*** SPLASH LOGO
        int Splash_Counter;
        /// <summary>
        /// Coin is the rotation of the coin sprite, in degrees. Update adds 1 per frame in Splash
        /// and MIROVIA and wraps it at 360, so one full turn takes 360 updates.
        /// </summary>
        float Coin;

        //*** TITLE
        bool Press_Start = true;
        /// <summary>
        /// Title_Nav decides what an entry does by its position, so the order matters. The last
        /// entry is shown and reachable only in trial mode, and Draw_Main_Menu_Long rewrites entry
        /// 1 every frame.
        /// </summary>
        string[] Menu_Items = { "Play", "Sniper Mode", "Highscores", "Music", "AldaTia", "Unlock Full Game" };
        /// <summary>
        /// Index into Menu_Items for the long menu. It wraps within the visible entries, so its
        /// range depends on trial mode.
        /// </summary>
        int Menu_Selection;
        Color Text_Color = Color.White;

        //*** STORAGE
        bool Uses_Data = true;
        /// <summary>
        /// True once LoadData has read the save file or created a new one. Until then the title
        /// menu is hidden and Draw shows the LOADING bar.
        /// </summary>
        bool DataLoaded;
        /// <summary>
        /// The device chosen through the selector. Clearing it to null on the Press Start paths
        /// makes the next Start ask for a device again.
        /// </summary>
        StorageDevice Storage_Device;
        StorageContainer Storage_Container;
        /// <summary>
        /// Result of BeginShowSelector. LoadData polls IsCompleted on it over later frames instead
        /// of blocking.
        /// </summary>
        IAsyncResult Selector_Result;
        /// <summary>
        /// Besides holding the pending open, the catch block in LoadData reads this field: null
        /// there means loading failed before any container open began.
        /// </summary>
        IAsyncResult Container_Result;
        /// <summary>
        /// Set as soon as the selector is shown, not when a device is picked, so that LoadData
        /// opens the selector only once per attempt.
        /// </summary>
        bool StorageDeviceSelected;
        /// <summary>
        /// The object the XmlSerializer reads and writes. Save_Set and Load_Set copy the Highscore
        /// tables into and out of it field by field.
        /// </summary>
        SaveGameData savegamedata = new SaveGameData();

        /// <summary>
        /// Holds both score tables plus the cached text and scale used to draw them. Its Sniper
        /// flag chooses which table the highscores screen shows.
        /// </summary>
        highscore Highscore = new highscore(false);

        /// <summary>
        /// Used as the container name and, with ".sav" added, as the file name. It also appears in
        /// the corrupt-save message so the player knows what to delete.
        /// </summary>
        string File_Name = "Head_Shot_God_Save";

        //***AUDIO
        AudioCategory Volume;
        /// <summary>
        /// Built in Initialize from the audio project files. It must get Update every frame, which
        /// happens near the end of Update, for cues to advance.
        /// </summary>
        AudioEngine MyAudioEngine;
        WaveBank MyWaveBank;
        SoundBank MySoundBank;
        /// <summary>
        /// The current music cue. Init_Title and the title menu stop it immediately and fetch a new
        /// cue from the sound bank before each Play call.
        /// </summary>
        Cue Music;
        /// <summary>
        /// Mirrors the "Music" category volume, toggled between 0 and 1 from the title menu. The
        /// menus read it to show "(on)" or "(off)".
        /// </summary>
        bool Music_Is_On = true;

        //*** VIDEO
        VideoPlayer player = new VideoPlayer();
        /// <summary>
        /// Loaded in Load and started by Play_Nav each time Start pauses the game. UnPause_Game
        /// stops it.
        /// </summary>
        Microsoft.Xna.Framework.Media.Video video;
        /// <summary>
        /// Cycles from 0 to 30 while paused. The PAUSE text is drawn only while it is under 15, so
        /// the text blinks about every 31 updates.
        /// </summary>
        int Pause_Counter;
        /// <summary>
        /// Grows by 0.1 per title update and is used as radians in Math.Sin. It drives the PRESS
        /// START scale pulse and the bobbing menu arrow.
        /// </summary>
        float Pulse;

        //*** SAVE
        int SaveGameRequested;

        //*** MENU
        bool Menu_Short = false;

        //*** LEVEL
        bool Lose, Win, Enter_Highscores;
        /// <summary>
        /// Sniper chooses the mode for the whole run. Show_Help keeps the help card up until A is
        /// pressed, and Init_Title sets it again.
        /// </summary>
        bool Sniper, Show_Help;
        /// <summary>
        /// Max_People is the crowd size per level and Max_Targets how many of them must be struck.
        /// Level starts at -1 so the first Init_Level makes it 0.
        /// </summary>
        int Max_People, Max_Targets, Level;
        /// <summary>
        /// Bolts are the strikes left in normal mode. Point indexes image_timer_point, and that
        /// image's width sets the hit zone of every strike in the level.
        /// </summary>
        int Bolts, Point;
        /// <summary>
        /// Shake amplitudes for the result banner (A) and the multi-hit banner (B). Each update
        /// shrinks the size by 1 and flips the sign: 15, -14, 13, -12 and so on down to 0.
        /// </summary>
        int Shake_A, Shake_B;
        /// <summary>
        /// Score is the shown value, which counts up toward Score_Target, the real total.
        /// Score_Sound counts frames between tick sounds.
        /// </summary>
        int Score, Score_Target, Score_Sound;
        /// <summary>
        /// Frames between end-of-level bonus awards. Set to 5 on a win, so one bolt or one survivor
        /// is cashed every 5 updates.
        /// </summary>
        int Bonus_Counter;
        /// <summary>
        /// Totals of the bolt and survivor bonuses for the success screen. Init_Level sets both to
        /// zero.
        /// </summary>
        int Bolt_Bonus, Man_Bonus;
        /// <summary>
        /// Index into image_background, image_foreground and Stage_Y. It goes 0, 1, 2, 3 and back
        /// to 0 each level, starting from -1.
        /// </summary>
        int Stage;
        /// <summary>
        /// The Level value at which a trial player is stopped and offered the purchase. Level 5 is
        /// shown on screen as LEVEL 6.
        /// </summary>
        int Trial_Stage = 5;
        /// <summary>
        /// Score_Inc is the growing step of the score count-up. Person_Inc grows the sniper crowd
        /// by a quarter person per level. Timer_Inc adds frames to every strike delay.
        /// </summary>
        float Score_Inc, Person_Inc, Timer_Inc;

        //*** LEVEL IMAGES
        Texture2D image_cloud;
        /// <summary>
        /// Lightning frames. Each LightningBolt picks one through its Num field, which Bolt_Draw
        /// indexes.
        /// </summary>
        Texture2D[] image_lightning = new Texture2D[10];
        /// <summary>
        /// One picture per kind of person. Target, person.Num and the filler picks in Init_Level
        /// are all indexes into this array.
        /// </summary>
        Texture2D[] image_person = new Texture2D[43];
        /// <summary>
        /// Debris pictures indexed by chunk.Num.
        /// </summary>
        Texture2D[] image_chunk = new Texture2D[19];
        Texture2D image_timer_back, image_timer_frame;
        /// <summary>
        /// Strike-marker pictures indexed by Point. Their width is used both for drawing and in the
        /// hit test in Timer_Move.
        /// </summary>
        Texture2D[] image_timer_point = new Texture2D[9];
        Texture2D image_help_normal, image_help_sniper;
        Texture2D image_last_bolt;
        Texture2D image_glow;
        Texture2D image_target;
        Texture2D image_bolt;
        /// <summary>
        /// image_background and image_foreground have one entry per stage and must keep the same
        /// length as Stage_Y.
        /// </summary>
        Texture2D[] image_background = new Texture2D[4];
        Texture2D[] image_foreground = new Texture2D[4];
        Texture2D image_game_over, image_success;
        Texture2D image_pointer;
        /// <summary>
        /// Ground line y for each stage. People stand on it, strikes and markers land on it, and
        /// sparks and chunks are removed once they fall below it.
        /// </summary>
        int[] Stage_Y = { 539, 550, 550, 445 };

        //*** LEVEL TEXT
        bonus Bonus = new bonus();
        /// <summary>
        /// Drawn at x 128 and x 1152, the two edges where the pointer wraps.
        /// </summary>
        Texture2D image_dot_line;
        /// <summary>
        /// Banner images for 2, 3 and 4 or more targets hit by one strike.
        /// </summary>
        Texture2D image_double, image_triple, image_quad;
        Texture2D image_big_a;
        Texture2D image_score, image_targets;

        //*** LEVEL OBJECTS
        List<timer> Timer;
        /// <summary>
        /// Bolt, Spark, Chunk, Num and Ghost hold short-lived effects. Each has a Move method that
        /// removes an entry when its life ends, stepping the index back so no entry is skipped.
        /// </summary>
        List<LightningBolt> Bolt;
        List<spark> Spark;
        /// <summary>
        /// Everyone walking on screen this level, targets included. Survivors are cashed in one by
        /// one from the front of the list after a normal-mode win.
        /// </summary>
        List<person> Person;
        /// <summary>
        /// Image indexes that still have to be struck. A match removes one entry, and an empty list
        /// wins the level.
        /// </summary>
        List<int> Target;
        /// <summary>
        /// Gravity-driven debris spawned 100 at a time for every person a strike catches.
        /// </summary>
        List<chunk> Chunk;
        /// <summary>
        /// Accuracy percentages shown above each strike that hit at least one target.
        /// </summary>
        List<DamageNumber> Num;
        /// <summary>
        /// Sprites that drift upward and fade out: struck people, spent bolt icons, cashed
        /// survivors and the last-bolt warning.
        /// </summary>
        List<ghost> Ghost;
        /// <summary>
        /// Pointer is the aiming x, kept within 128 to 1152. Cloud_Y eases toward Cloud_Target_Y,
        /// which Timer_Move sets each frame.
        /// </summary>
        float Pointer, Cloud_Y, Cloud_Target_Y;
        /// <summary>
        /// Flash counts down from Flash_Max after every strike. The white overlay's opacity is
        /// Flash / Flash_Max.
        /// </summary>
        float Flash, Flash_Max = 10;
        /// <summary>
        /// The current voice cue. It is created in Initialize so VO_Play, Pause_Game and
        /// UnPause_Game always have an object to stop, pause or test.
        /// </summary>
        Cue VO;
        /// <summary>
        /// Backdrop of the highscores screen, loaded in Load.
        /// </summary>
        Texture2D image_highscores;

        //*** SAVE GAME DATA
        public class SaveGameData
        {
            /// <summary>
            /// XmlSerializer writes these public fields. The length of 10 caps the Highscore
            /// tables, because Init_Game, Load_Set and Save_Set index both with the Highscore
            /// length.
            /// </summary>
            public score[] Score_Play = new score[10];
            public score[] Score_Sniper = new score[10];
        }
        #region Standard Xna Functions


        /// <summary>
        /// Constructor
        /// </summary>
        public Game1()
        {
            // Requests a 1280x720 back buffer. The center (640, 360), the safe-area edges 128 and
            // 1152 and the rows at 72 and 648 used throughout assume this size.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            // Needed before any Guide or Gamer.SignedInGamers call, such as the marketplace,
            // keyboard input, message boxes and profile checks.
            Components.Add(new GamerServicesComponent(this));
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // The three audio files load by path relative to the content folder. Their names must
            // match the built audio project output, or Initialize throws.
            MyAudioEngine = new AudioEngine("Content\\audio.xgs");
            MyWaveBank = new WaveBank(MyAudioEngine, "Content\\Wave Bank.xwb");
            MySoundBank = new SoundBank(MyAudioEngine, "Content\\Sound Bank.xsb");

            // Only this category's volume is changed by the music toggle, so other cues keep
            // playing at their own volume.
            Volume = MyAudioEngine.GetCategory("Music");
            // Fetched now so the first Init_Title, which stops Music before replacing it, does not
            // act on a null cue.
            Music = MySoundBank.GetCue("title");

            // Same reason: VO_Play stops VO first, so it must already hold a cue.
            VO = MySoundBank.GetCue("01");

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Only the fonts and the upsell image are loaded here. They are all the Load state
            // draws, so the LOADING screen can appear before the slow loads in Load run.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Content.Load<SpriteFont>("Font");
            Font2 = Content.Load<SpriteFont>("Font2");
            image_upsell = Content.Load<Texture2D>("upsell");
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
        /// <summary>
        /// Handles message boxes first. All state logic then waits while a message, the Guide or a
        /// save countdown is active.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Runs even while the Guide is visible, because it must keep polling a message box
            // that is already open.
            if (Error.Show)
                Error_Show();

            // Gameplay, menus and saving are frozen while a message is pending or the Guide is up.
            if (!Error.Show && !Guide.IsVisible)
            {
                // SaveGameRequested counts down from 30. SaveData runs on the update where the
                // value is 1, so a request made with 30 saves 29 updates later, after the SAVING
                // bar has been shown. Nav methods are skipped throughout.
                if (SaveGameRequested == 0)
                {
                    // The state handler runs only when no fade is moving. During a fade-out
                    // Fade_Target is nonzero, and during a fade-in Fade is above zero.
                    if (Fade == 0 && Fade_Target == 0)
                    {
                        if (State == state.Load)
                            Load();
                        else if (State == state.Splash)
                            Splash_Nav();
                        else if (State == state.Title)
                            Title_Nav();
                        else if (State == state.MIROVIA)
                            MIROVIA_Nav();
                        else if (State == state.Highscores)
                            Highscores_Nav();
                        else
                            Play_Nav();

                        // The profile and trial checks run on every idle frame in every state.
                        // Check_Profile itself does nothing before Press Start or during Load.
                        Check_Profile();
                        Check_Trial_Mode();
                    }
                }
                else
                {
                    if (SaveGameRequested == 1)
                        SaveData();
                    SaveGameRequested--;
                }
            }

            // The coin spins only on the two screens that draw it.
            if (State == state.Splash || State == state.MIROVIA)
            {
                Coin++;
                if (Coin == 360)
                    Coin = 0;
            }

            // If the Guide opens during unpaused play, the game pauses itself and marks
            // Guide_Paused. Without that mark, closing the Guide would also undo a pause the
            // player chose with Start.
            if (Guide.IsVisible && State == state.Play && !Pause)
            {
                Guide_Paused = true;
                Pause_Game();
            }
            // Resumes only a pause that the Guide caused. A Start pause stays until the player
            // resumes it.
            if (!Guide.IsVisible && State == state.Play && Pause && Guide_Paused)
                UnPause_Game();

            // Lets the audio engine advance cue playback and apply volume changes made in this
            // update.
            MyAudioEngine.Update();

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws everything inside one SpriteBatch Begin/End pair. Later calls paint over earlier
        /// ones, so the fade overlay comes last.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            spriteBatch.Begin();

            //*** SHOW PROGRESS
            if (State == state.Load)
            {
                spriteBatch.Draw(image_upsell, Vector2.Zero, Color.White);
                // The origin is half the unscaled text width. SpriteBatch scales the origin
                // together with the text, so the 0.75 scale still keeps it centered at x 640.
                spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 485), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
            else if (State == state.Title)
                Title_Draw();
            else if (State == state.Splash)
                Splash_Draw();
            else if (State == state.MIROVIA)
                MIROVIA_Draw();
            else if (State == state.Highscores)
                Highscores_Draw();
            else
                Play_Draw();

            // The SAVING and LOADING overlays cover the middle of any screen while storage work is
            // pending.
            if (Uses_Data)
            {
                if (SaveGameRequested > 0)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "SAVING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("SAVING").X / 2,
                        Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
                // Shown after Start until LoadData finishes. Error.No_Load keeps it hidden once a
                // memory-unit-removed message has been handled.
                if (!Press_Start && !DataLoaded && !Error.No_Load)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "LOADING", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("LOADING").X / 2,
                        Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
            }

            // FadeScreen advances the fade here in Draw, so state switches and Init methods run
            // during the draw pass, once per drawn frame.
            FadeScreen();
            // Opacity is Fade / Fade_Speed. With Fade_Speed 15, Fade 5 gives a black overlay at
            // about 0.33 opacity, and Fade 15 gives solid black.
            if (Fade > 0)
                spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), new Color(0, 0, 0) * MathHelper.Lerp(0, 1, (float)Fade / Fade_Speed));

            spriteBatch.End();
            base.Draw(gameTime);
        }
        #endregion

        #region Game State Methods

        /// <summary>
        /// Waits out Load_Wait before doing the blocking content loads, so the LOADING screen is
        /// drawn first.
        /// </summary>
        void Load()
        {
            // Load_Wait starts at 3: three updates count it down to 0, and the fourth update does
            // the loading.
            if (Load_Wait > 0)
                Load_Wait--;
            else
            {
                // The pause-screen video. Loading it here, before the textures, keeps all heavy
                // loading inside this one update.
                video = Content.Load<Microsoft.Xna.Framework.Media.Video>("video");

                //*** TEXTURES
                image_last_bolt = Content.Load<Texture2D>("last_bolt");
                image_help_normal = Content.Load<Texture2D>("help_normal");
                image_help_sniper = Content.Load<Texture2D>("help_sniper");
                image_dot_line = Content.Load<Texture2D>("dot_line");
                image_highscores = Content.Load<Texture2D>("highscores");
                image_targets = Content.Load<Texture2D>("targets");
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

                // Cover textures are named "cover (0)" to "cover (48)", one per entry in Titles.
                // image_covers and Titles must keep the same length, since MIROVIA.Image indexes
                // both.
                for (int a = 0; a < image_covers.Length; a++)
                    image_covers[a] = Content.Load<Texture2D>("MIROVIA/cover (" + a.ToString() + ")");
                // The loops below read sequentially numbered assets. lightning0 to lightning9 fill
                // the 10 lightning frames.
                for (int a = 0; a < image_lightning.Length; a++)
                    image_lightning[a] = Content.Load<Texture2D>("lightning" + a.ToString());
                // Person files are numbered from 1, so array slot a reads "People" + (a + 1),
                // giving People1 to People43.
                for (int a = 0; a < image_person.Length; a++)
                    image_person[a] = Content.Load<Texture2D>("people/People" + (a + 1));
                for (int a = 0; a < image_chunk.Length; a++)
                    image_chunk[a] = Content.Load<Texture2D>("chunks/chunk" + a.ToString());
                for (int a = 0; a < image_timer_point.Length; a++)
                    image_timer_point[a] = Content.Load<Texture2D>("timer_point" + a.ToString());
                for (int a = 0; a < image_background.Length; a++)
                    image_background[a] = Content.Load<Texture2D>("background" + a.ToString());
                for (int a = 0; a < image_foreground.Length; a++)
                    image_foreground[a] = Content.Load<Texture2D>("foreground" + a.ToString());
                

                //*** OTHER ROUTINES

                Init_Game();
                // Moves on to the splash screen. FadeScreen runs no Init for Splash, and
                // Splash_Counter starts at 0.
                FadeTo(state.Splash);
            }
        }

        /// <summary>
        /// Gives every table slot a fresh score object so Create_Set, Load_Set and Save_Set can set
        /// fields without null checks. This must run before any of them.
        /// </summary>
        void Init_Game()
        {
            // In trial mode the purchase latch is cleared so Check_Trial_Mode can notice when
            // trial mode later turns off.
            if (Guide.IsTrialMode)
                I_Bought_The_Game = false;

            // Uses the Highscore length to index savegamedata as well, so the savegamedata arrays,
            // which hold 10, must be at least that long.
            for (int a = 0; a < Highscore.Score_Play.Length; a++)
            {
                Highscore.Score_Play[a] = new score();
                savegamedata.Score_Play[a] = new score();
                Highscore.Score_Sniper[a] = new score();
                savegamedata.Score_Sniper[a] = new score();
            }

            // Moves system notifications to the bottom center of the screen.
            Guide.NotificationPosition = Microsoft.Xna.Framework.GamerServices.NotificationPosition.BottomCenter;
        }

        /// <summary>
        /// Runs from FadeScreen every time the title screen is entered. It resets the run so the
        /// next Play starts again from level 0.
        /// </summary>
        void Init_Title()
        {
            VO_Play("01");
            // Normal-mode starting values: a crowd of 10 with one target and five bolts. Point -1
            // makes the first Init_Level use marker 0.
            Max_People = 10;
            Max_Targets = 1;
            Point = -1;
            Bolts = 5;
            Timer_Inc = 0;
            Show_Help = true;
            // Stops whatever music is playing and starts a new title cue.
            Music.Stop(AudioStopOptions.Immediate);
            Music = MySoundBank.GetCue("title");
            Music.Play();
            // Stage, Level and Point are set to -1 because Init_Level adds 1 before using them.
            Stage = -1;
            Score = 0;
            Score_Target = 0;
            Score_Inc = 1;
            Level = -1;
            Person_Inc = 0;

            // Storage is reset only when returning to Press Start. Coming back from play or
            // another screen keeps the chosen device and the loaded scores.
            if (Press_Start)
            {
                StorageDeviceSelected = false;
                Storage_Device = null;
                Storage_Container = null;
                Container_Result = null;
            }

            Menu_Selection = 0;

            State = state.Title;
            // Returning to the title from a paused game, for example through the quit prompt, must
            // clear both pause flags.
            Pause = false;
            Guide_Paused = false;
        }

        /// <summary>
        /// Runs each time Play is entered, whether from the title menu or from "next level" after a
        /// win. It picks the stage, voice line, difficulty and crowd, and starts fresh object
        /// lists.
        /// </summary>
        void Init_Level()
        {
            // Cycles through the four stages: -1 becomes 0, and 3 wraps back to 0.
            Stage++;
            if (Stage == image_background.Length)
                Stage = 0;

            Bolt_Bonus = 0;
            Man_Bonus = 0;

            Enter_Highscores = false;
            Lose = false;
            Win = false;

            // Level counts from 0. The voice lines below play only for the levels they name; later
            // levels have no voice line.
            Level++;
            #region Level Music Stuff
            // Level 0 plays a mode-specific intro voice line.
            if (Level == 0)
            {
                if (Sniper == false)
                    VO_Play("8and9");
                else
                    VO_Play("13and14");
            }

            if (Sniper == false)
            {
                if (Level == 1)
                    VO_Play("03");
                if (Level == 2)
                    VO_Play("04");
                if (Level == 3)
                    VO_Play("05");
                if (Level == 4)
                    VO_Play("06");
                if (Level == 5)
                    VO_Play("07");
            }
            else
            {
                if (Level == 1)
                    VO_Play("11");
                if (Level == 2)
                    VO_Play("12");
            }
            #endregion

            #region Init Level
            // The cloud starts fully above the screen, where Play_Draw's darkening overlay is
            // fully transparent.
            Cloud_Y = -image_cloud.Height;
            Cloud_Target_Y = Cloud_Y;

            // The pointer starts at the horizontal center of the screen.
            Pointer = 640;
            // Creating fresh lists drops any timers, effects and people left over from the
            // previous level.
            Timer = new List<timer>();
            Bolt = new List<LightningBolt>();
            Spark = new List<spark>();
            Person = new List<person>();
            Target = new List<int>();
            Chunk = new List<chunk>();
            Num = new List<DamageNumber>();
            Ghost = new List<ghost>();

            Bonus = new bonus();

            // Sniper: Person_Inc grows by 0.25 per level, so the crowd is 6 for levels 0 to 2
            // (0.25, 0.5, 0.75) and 7 at level 3. Bolts stay 0 because sniper strikes are
            // unlimited, and marker 8 is the last marker image.
            if (Sniper)
            {
                Person_Inc += 0.25f;
                Max_People = 6 + (int)Person_Inc;
                Max_Targets = 1;
                Bolts = 0;
                Point = 8;
            }
            else
            {
                // Normal: the marker moves through its 9 images. Each wrap adds a target, so level
                // 9 has 2 targets, level 18 has 3 and level 36 has 5. At level 45 the count resets
                // to 1 and the strike delay grows by 60 frames.
                Point++;
                if (Point == image_timer_point.Length)
                {
                    Point = 0;
                    Max_Targets++;
                    if (Max_Targets > 5)
                    {
                        Max_Targets = 1;
                        Timer_Inc += 60;
                    }
                }
                // Normal mode gets five bolts every level, whatever was left unused.
                Bolts = 5;
            }

            //*** EASY WAY TO GET RANDOM TARGETS
            for (int a = 0; a < Max_Targets; a++)
                Target.Add(MyMath.GetRandomInteger(0, image_person.Length - 1));

            // One person is built for each target, so the targets are the first Max_Targets
            // entries of Person.
            for (int a = 0; a < Target.Count; a++)
                Person.Add(new person(Target[a]));

            // Fillers are re-rolled until their picture matches no target, so only targets look
            // like targets. With at most 5 target pictures out of 43, most rolls succeed.
            for (int a = 0; a < Max_People - Max_Targets; a++)
            {
                int value;
                bool good;
                do
                {
                    good = true;
                    value = MyMath.GetRandomInteger(0, image_person.Length - 1);
                    for (int b = 0; b < Target.Count; b++)
                    {
                        if (value == Target[b])
                        {
                            good = false;
                            break;
                        }
                    }
                } while (good == false);
                Person.Add(new person(value));
            }

            // Clears any pause carried over from the previous level.
            Pause = false;
            Guide_Paused = false;
            #endregion
        }

        /// <summary>
        /// The splash sound plays on the first update. The screen fades to the title after 120
        /// updates.
        /// </summary>
        void Splash_Nav()
        {
            Splash_Counter++;
            if (Splash_Counter == 1)
                MySoundBank.PlayCue("silverdollar");

            if (Splash_Counter == 120)
                FadeTo(state.Title);
        }

        /// <summary>
        /// The coin turns by Coin degrees behind the fixed logo, both centered on the screen.
        /// </summary>
        void Splash_Draw()
        {
            spriteBatch.Draw(image_mirovia_coin, new Vector2(640, 360), null, Color.White, MathHelper.ToRadians(Coin), 
                new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_mirovia_logo, new Vector2(640, 360), null, Color.White, 0, 
                new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Two phases. At Press Start, all four pads are read. After that, only the primary pad
        /// drives the menu, and only once storage has loaded, the device is connected and no save
        /// is pending.
        /// </summary>
        void Title_Nav()
        {
            if (Press_Start)
            {
                // Back_Pressed clears only when no pad holds Back. A Back still held from the "NEW
                // PROFILE" press would otherwise exit the game at once.
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Released &&
                    GamePad.GetState(PlayerIndex.Two).Buttons.Back == ButtonState.Released && 
                    GamePad.GetState(PlayerIndex.Three).Buttons.Back == ButtonState.Released && 
                    GamePad.GetState(PlayerIndex.Four).Buttons.Back == ButtonState.Released)
                        Back_Pressed = false;

                if (!Back_Pressed)
                {
                    // Checks the pads in order and stops at the first one holding Start, which
                    // becomes the primary pad.
                    for (int a = 0; a < 4; a++)
                    {
                        Control = GamePad.GetState((PlayerIndex)a);
                        if (Control.Buttons.Start == ButtonState.Pressed)
                        {
                            // Blanks both tables before LoadData fills them. Clearing DataLoaded
                            // makes Check_Profile start LoadData on the next idle frame.
                            if (Uses_Data)
                            {
                                Create_Set();
                                DataLoaded = false;
                                StorageDeviceSelected = false;
                            }
                            else
                                DataLoaded = true;

                            Menu_Selection = 0;
                            Press_Start = false;
                            Primary_Pad = a;
                            MySoundBank.PlayCue("click");
                            break;
                        }
                        // Back on any pad at the Press Start prompt closes the game.
                        if (Control.Buttons.Back == ButtonState.Pressed)
                            this.Exit();
                    }
                }
            }
            else if (!Uses_Data || (DataLoaded && Storage_Device != null && Storage_Device.IsConnected && SaveGameRequested == 0))
            {
                // From here on only the primary pad is read, and the Pressed flags make each press
                // act once.
                Control = GamePad.GetState((PlayerIndex)Primary_Pad);
                //*** RESET BUTTON PRESSED CODES
                if (Control.Buttons.A == ButtonState.Released)
                    A_Pressed = false;
                if (Control.Buttons.Back == ButtonState.Released)
                    Back_Pressed = false;

                // Short layout: A plays, Y opens MIROVIA, B toggles music and X starts the
                // purchase. Y has no latch and fades straight away.
                if (Menu_Short)
                {
                    if (Control.Buttons.B == ButtonState.Released)
                        B_Pressed = false;
                    if (Control.Buttons.X == ButtonState.Released)
                        X_Pressed = false;

                    if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (A_Pressed == false)
                        {
                            FadeTo(state.Play);
                            MySoundBank.PlayCue("click");
                            A_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.B == ButtonState.Pressed)
                    {
                        if (!B_Pressed)
                        {
                            if (Music_Is_On)
                            {
                                Music_Is_On = false;
                                Volume.SetVolume(0);
                            }
                            else
                            {
                                Music_Is_On = true;
                                Volume.SetVolume(1);
                            }
                            MySoundBank.PlayCue("click");
                            B_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.Y == ButtonState.Pressed)
                    {
                        FadeTo(state.MIROVIA);
                        MySoundBank.PlayCue("click");
                    }
                    else if (Control.Buttons.X == ButtonState.Pressed)
                    {
                        if (!X_Pressed)
                        {
                            // The purchase needs trial mode plus a profile signed in online that
                            // may buy content; otherwise an explanatory message box is queued.
                            if (Guide.IsTrialMode)
                            {
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                {
                                    MySoundBank.PlayCue("click");
                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else
                                {
                                    Error_Call((PlayerIndex)Primary_Pad,
                                    "MESSAGE FOR PLAYER " + (Primary_Pad + 1),
                                    "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.",
                                    new List<string>(new string[] { "Ok" }), MessageBoxIcon.Alert);
                                }
                            }
                            X_Pressed = true;
                        }
                    }
                }
                else
                {
                    // The move latch releases only when both D-pad directions are up and the
                    // stick's Y is exactly 0, so holding either moves the selection just one step.
                    if (Control.DPad.Down == ButtonState.Released && Control.DPad.Up == ButtonState.Released && Control.ThumbSticks.Left.Y == 0)
                        Move_Pressed = false;

                    if (Control.DPad.Down == ButtonState.Pressed || Control.ThumbSticks.Left.Y < 0)
                    {
                        if (!Move_Pressed)
                        {
                            Menu_Selection++;
                            // In full mode the last entry ("Unlock Full Game") is hidden. With 6
                            // items, selection 4 steps to 5, which equals Length - 1, and wraps to
                            // 0. In trial mode it wraps at 6.
                            if ((Guide.IsTrialMode && Menu_Selection == Menu_Items.Length) || (!Guide.IsTrialMode && Menu_Selection == Menu_Items.Length - 1))
                                Menu_Selection = 0;
                            MySoundBank.PlayCue("nav");
                            Move_Pressed = true;
                        }
                    }
                    else if (Control.DPad.Up == ButtonState.Pressed || Control.ThumbSticks.Left.Y > 0)
                    {
                        if (!Move_Pressed)
                        {
                            Menu_Selection--;
                            // Stepping up from 0 wraps to the last visible entry: 5 in trial mode,
                            // 4 in full mode.
                            if (Menu_Selection == -1)
                            {
                                if (Guide.IsTrialMode)
                                    Menu_Selection = Menu_Items.Length - 1;
                                else
                                    Menu_Selection = Menu_Items.Length - 2;
                            }
                            MySoundBank.PlayCue("nav");
                            Move_Pressed = true;
                        }
                    }
                    else if (Control.Buttons.A == ButtonState.Pressed)
                    {
                        if (!A_Pressed)
                        {
                            #region Main Menu
                            // Entries are handled by index. Entry 0 starts normal mode and
                            // switches to the in-game music.
                            if (Menu_Selection == 0)
                            {
                                Sniper = false;
                                FadeTo(state.Play);
                                Music.Stop(AudioStopOptions.Immediate);
                                Music = MySoundBank.GetCue("music");
                                Music.Play();
                            }

                            // Sniper mode is locked in trial mode. The press still plays the click
                            // below but does nothing else.
                            if (Menu_Selection == 1)
                            {
                                if (!Guide.IsTrialMode)
                                {
                                    Sniper = true;
                                    FadeTo(state.Play);
                                    Music.Stop(AudioStopOptions.Immediate);
                                    Music = MySoundBank.GetCue("music");
                                    Music.Play();
                                }
                            }

                            // The highscores screen always opens on the normal-mode table. X
                            // switches tables there.
                            if (Menu_Selection == 2)
                            {
                                Highscore.Sniper = false;
                                FadeTo(state.Highscores);
                            }

                            else if (Menu_Selection == 3)
                            {
                                if (Music_Is_On)
                                {
                                    Music_Is_On = false;
                                    Volume.SetVolume(0);
                                }
                                else
                                {
                                    Music_Is_On = true;
                                    Volume.SetVolume(1);
                                }
                            }
                            else if (Menu_Selection == 4)
                            {
                                FadeTo(state.MIROVIA);
                            }
                            else if (Menu_Selection == 5)
                            {
                                // Entry 5 is reachable only in trial mode. Menu_Selection is reset
                                // before the marketplace opens.
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                {
                                    Menu_Selection = 0;
                                    MySoundBank.PlayCue("click");
                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else
                                {
                                    Error_Call((PlayerIndex)Primary_Pad,
                                    "MESSAGE FOR PLAYER " + (Primary_Pad + 1),
                                    "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.",
                                    new List<string>(new string[] { "Ok" }), MessageBoxIcon.Alert);
                                }
                            }
                            #endregion
                            // Plays for every accepted A press, including the locked Sniper entry.
                            MySoundBank.PlayCue("click");
                            A_Pressed = true;
                        }
                    }
                }

                // Back returns to Press Start and forgets the storage device, so any pad can press
                // Start and choose storage again (the "NEW PROFILE" action).
                if (Control.Buttons.Back == ButtonState.Pressed)
                {
                    if (!Back_Pressed)
                    {
                        Press_Start = true;
                        StorageDeviceSelected = false;
                        Storage_Device = null;
                        Storage_Container = null;
                        Container_Result = null;
                        MySoundBank.PlayCue("click");
                        Back_Pressed = true;
                    }
                }
            }

            // Pulse advances on both title phases, so the prompt pulses and the menu arrow bobs
            // continuously.
            Pulse += 0.1f;
            if (Pulse >= 360)
                Pulse -= 360;
        }

        /// <summary>
        /// The menu appears only after loading finishes and while no save is pending. Until then
        /// Draw covers the middle of the screen with the LOADING or SAVING bar.
        /// </summary>
        void Title_Draw()
        {
            spriteBatch.Draw(image_title, Vector2.Zero, Color.White);
            // Scale is 0.75 + sin(Pulse)/20, so the prompt swells between 0.70 and 0.80.
            if (Press_Start)
                spriteBatch.DrawString(Font, "PRESS START", new Vector2(640, 600), Text_Color, 0, new Vector2(Font.MeasureString("PRESS START").X / 2,
                    Font.MeasureString("0").Y / 2), 0.75f + ((float)Math.Sin(Pulse) / 20), SpriteEffects.None, 0);
            else if (DataLoaded && SaveGameRequested == 0)
            {

                if (Menu_Short)
                    Draw_Main_Menu_Short();
                else
                    Draw_Main_Menu_Long();
            }

            // The Back legend sits at the bottom-left safe corner. It reads EXIT before Start and
            // NEW PROFILE after.
            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - (image_control_back.Height / 2)), null, Color.White, 
                0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
            if (Press_Start)
                spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2),
                    Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            else
                spriteBatch.DrawString(Font, "NEW PROFILE", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2),
                    Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Runs each time the cover screen is entered, so the selection is centered again. With 49
        /// covers, Image starts at 49 / 2 = 24 and Width is 1152 / 49 = 23. Scale then makes a
        /// 1280-pixel-wide cover shrink to exactly Width pixels in the thumbnail strip.
        /// </summary>
        void MIROVIA_Init()
        {
            MIROVIA.Image = image_covers.Length / 2;
            MIROVIA.Width = 1152 / image_covers.Length;
            MIROVIA.Scale = MIROVIA.Width / 1280f;
        }

        /// <summary>
        /// Each update advances any scroll in progress, reads one input (the first match in the
        /// else-if chain) and moves the zoom timer toward its target.
        /// </summary>
        void MIROVIA_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            if (Control.Buttons.Back == ButtonState.Released)
                Back_Pressed = false;
            if (Control.Buttons.A == ButtonState.Released)
                MIROVIA.A_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released)
                MIROVIA.B_Pressed = false;

            #region Scroll Covers
            // During a scroll, Move_Duration falls by |Move_Speed| each update while Move_Amount
            // gathers the same distance. The step ends only when Move_Duration lands exactly on 0,
            // so Duration_Max must be a whole multiple of each speed used.
            if (MIROVIA.Move_Duration > 0)
            {
                MIROVIA.Move_Duration -= Math.Abs(MIROVIA.Move_Speed);
                MIROVIA.Move_Amount += MIROVIA.Move_Speed;
                if (MIROVIA.Move_Duration == 0)
                {
                    // A negative speed (right input) slides the covers left and brings Image + 1
                    // to the center, wrapping from 48 to 0. A positive speed brings Image - 1,
                    // wrapping from 0 to 48.
                    if (MIROVIA.Move_Speed < 0)
                    {
                        MIROVIA.Image++;
                        if (MIROVIA.Image > image_covers.Length - 1)
                            MIROVIA.Image = 0;
                    }
                    else
                    {
                        MIROVIA.Image--;
                        if (MIROVIA.Image < 0)
                            MIROVIA.Image = image_covers.Length - 1;
                    }
                    MIROVIA.Move_Amount = 0;
                }
            }
            else
                MIROVIA.Move_Amount = 0;
            #endregion

            // A new scroll starts only when no zoom is showing and no scroll is running. Holding
            // the D-pad therefore moves one cover per completed step.
            if (Control.DPad.Left == ButtonState.Pressed)
            {
                if (MIROVIA.Zoom_Timer == 0 && MIROVIA.Move_Duration == 0)
                {
                    MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                    MIROVIA.Move_Speed = MIROVIA.Speed_Dpad;
                    MIROVIA.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.DPad.Right == ButtonState.Pressed)
            {
                if (MIROVIA.Zoom_Timer == 0 && MIROVIA.Move_Duration == 0)
                {
                    MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                    MIROVIA.Move_Speed = -MIROVIA.Speed_Dpad;
                    MIROVIA.Move_Amount = 0;
                    MySoundBank.PlayCue("nav");
                }
            }
            else if (Control.ThumbSticks.Left.X != 0)
            {
                if (MIROVIA.Zoom_Timer == 0 && MIROVIA.Move_Duration == 0)
                {
                    if (Control.ThumbSticks.Left.X < 0)
                    {
                        MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                        MIROVIA.Move_Speed = MIROVIA.Speed_LS;
                        MIROVIA.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                    if (Control.ThumbSticks.Left.X > 0)
                    {
                        MIROVIA.Move_Duration = MIROVIA.Duration_Max;
                        MIROVIA.Move_Speed = -MIROVIA.Speed_LS;
                        MIROVIA.Move_Amount = 0;
                        MySoundBank.PlayCue("nav");
                    }
                }
            }
            else if (Control.Buttons.Back == ButtonState.Pressed)
            {
                if (!Back_Pressed)
                {
                    if (MIROVIA.Move_Duration == 0 && MIROVIA.Is_Zoomed)
                        MIROVIA.Is_Zoomed = false;
                    else if (MIROVIA.Zoom_Timer == 0)
                        FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                    Back_Pressed = true;
                }
            }
            else if (Control.Buttons.A == ButtonState.Pressed)
            {
                // A toggles the zoom, but only between scroll steps, and it acts once per press.
                if (MIROVIA.Move_Duration == 0 && !MIROVIA.A_Pressed)
                {
                    if (!MIROVIA.Is_Zoomed)
                    {
                        MIROVIA.Is_Zoomed = true;
                        MIROVIA.Zoom_Timer = 0;
                    }
                    else
                        MIROVIA.Is_Zoomed = false;

                    MySoundBank.PlayCue("click");
                    MIROVIA.A_Pressed = true;
                }
            }
            else if (Control.Buttons.B == ButtonState.Pressed)
            {
                if (!MIROVIA.B_Pressed)
                {
                    if (MIROVIA.Move_Duration == 0 && MIROVIA.Is_Zoomed)
                        MIROVIA.Is_Zoomed = false;
                    else if (MIROVIA.Zoom_Timer == 0)
                        FadeTo(state.Title);
                    MySoundBank.PlayCue("click");
                    MIROVIA.B_Pressed = true;
                }
            }

            // Zoom_Timer climbs toward Zoom_Timer_Max while zoomed and falls back to 0 afterwards.
            // MIROVIA_Draw turns it into the zoom position and scale.
            if (MIROVIA.Is_Zoomed)
            {
                if (MIROVIA.Zoom_Timer < MIROVIA.Zoom_Timer_Max)
                    MIROVIA.Zoom_Timer++;
            }
            else if (MIROVIA.Zoom_Timer > 0)
                MIROVIA.Zoom_Timer--;
        }

        /// <summary>
        /// Draws the backdrop and logo, the title bar, the carousel at y 300, the thumbnail strip
        /// at y 154 with its arrow, the control legend and finally any zoomed cover on top.
        /// </summary>
        void MIROVIA_Draw()
        {
            int y = 300;
            int y2 = 154;

            spriteBatch.Draw(image_mirovia_back, Vector2.Zero, new Color(255, 255, 255, 255));
            spriteBatch.Draw(image_mirovia_coin, new Vector2(640, 467), null, Color.White, MathHelper.ToRadians(Coin), new Vector2(image_mirovia_coin.Width / 2, image_mirovia_coin.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_mirovia_logo, new Vector2(640, 467), null, Color.White, 0, new Vector2(image_mirovia_logo.Width / 2, image_mirovia_logo.Height / 2), 1, SpriteEffects.None, 0);

            #region Images
            spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - image_mirovia_bar.Width / 2, 72), Color.White);
            spriteBatch.DrawString(Font, Titles[MIROVIA.Image], new Vector2(640, 72 + (image_mirovia_bar.Height / 2)), Color.White, 0,
                new Vector2(Font.MeasureString(Titles[MIROVIA.Image]).X / 2, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            int incoming = 0;
            // Cover a sits at x = 640 + (a - Image) * Duration_Max + Move_Amount, so covers are
            // Duration_Max apart and one finished step moves exactly one slot. Scale is 0.25 -
            // 0.0001 * distance from the center; a cover 400 px away is drawn at 0.21.
            for (int a = 0; a < image_covers.Length; a++)
            {
                if (MIROVIA.Move_Duration > 0)
                {
                    // During a scroll the outgoing center cover shrinks from 0.3 toward its
                    // distance scale, and the neighbor on the incoming side grows the opposite
                    // way. Both follow Move_Duration / Duration_Max.
                    if (a == MIROVIA.Image)
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2),
                            MathHelper.Lerp(0.25f - (.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), 0.3f, (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
                    else if (MIROVIA.Move_Amount < 0 && a == MIROVIA.Image + 1)
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2),
                            MathHelper.Lerp(0.3f, 0.25f - (.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
                    else if (MIROVIA.Move_Amount > 0 && a == MIROVIA.Image - 1)
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2),
                            MathHelper.Lerp(0.3f, 0.25f - (.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0, 
                            new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2),
                            0.25f - (.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), SpriteEffects.None, 0);
                }
                else
                    spriteBatch.Draw(image_covers[a], new Vector2(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[a].Width / 2, image_covers[a].Height / 2),
                        0.25f - (.0001f * Math.Abs(640 + (a * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), SpriteEffects.None, 0);
            }

            // When idle, the selected cover is drawn a second time at 0.3, on top of its
            // neighbors.
            if (MIROVIA.Move_Duration == 0)
                spriteBatch.Draw(image_covers[MIROVIA.Image], new Vector2(640, y), null, Color.White, 0, new Vector2(image_covers[MIROVIA.Image].Width / 2, image_covers[MIROVIA.Image].Height / 2), 0.3f, SpriteEffects.None, 0);
            else
            {
                // During a scroll the incoming cover is drawn again on top, using the same wrapped
                // index that MIROVIA_Nav will select at the end of the step.
                if (MIROVIA.Move_Speed < 0)
                    incoming = MIROVIA.Image + 1;
                else
                    incoming = MIROVIA.Image - 1;
                if (incoming < 0)
                    incoming = image_covers.Length - 1;
                if (incoming > image_covers.Length - 1)
                    incoming = 0;
                spriteBatch.Draw(image_covers[incoming], new Vector2(640 + (incoming * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount, y), null, Color.White, 0, new Vector2(image_covers[incoming].Width / 2, image_covers[incoming].Height / 2),
                            MathHelper.Lerp(0.3f, 0.25f - (.0001f * Math.Abs(640 + (incoming * MIROVIA.Duration_Max) - (MIROVIA.Image * MIROVIA.Duration_Max) + MIROVIA.Move_Amount - 640)), (float)MIROVIA.Move_Duration / MIROVIA.Duration_Max), SpriteEffects.None, 0);
            }

            // The thumbnail strip starts at x 64 with covers Width pixels apart. The green arrow
            // sits under the center of thumbnail Image.
            for (int a = 0; a < image_covers.Length; a++)
                spriteBatch.Draw(image_covers[a], new Vector2(64 + (a * MIROVIA.Width), y2), null, Color.White, 0, new Vector2(0, image_covers[a].Height / 2), MIROVIA.Scale, SpriteEffects.None, 0);

            spriteBatch.Draw(image_mirovia_arrow, new Vector2(64 + ((image_covers[0].Width / 2) * MIROVIA.Scale) + (MIROVIA.Image * MIROVIA.Width), y2 + ((image_covers[0].Height / 2) * MIROVIA.Scale)), null, Color.LightGreen, 0, new Vector2(image_mirovia_arrow.Width / 2, 0), 1, SpriteEffects.None, 0);
            #endregion
            
            spriteBatch.Draw(image_mirovia_controls, new Vector2(640, 648 - image_mirovia_controls.Height), null, Color.White, 0, new Vector2(image_mirovia_controls.Width / 2, 0), 1, SpriteEffects.None, 0);
            spriteBatch.Draw(image_control_back, new Vector2(128, 648 - (image_control_back.Height / 2)), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "BACK", new Vector2(128 + image_control_back.Width + 5, 648 - (image_control_back.Height / 2) + 2),
                Color.White, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);

            // The zoomed cover moves from the carousel (y 300) to the screen center (y 360) and
            // grows from 0.3 to full size as Zoom_Timer / Zoom_Timer_Max rises.
            if (MIROVIA.Zoom_Timer > 0)
                spriteBatch.Draw(image_covers[MIROVIA.Image], Vector2.Lerp(new Vector2(640, y), new Vector2(640, 360), MIROVIA.Zoom_Timer / MIROVIA.Zoom_Timer_Max), null, Color.White, 0, new Vector2(image_covers[MIROVIA.Image].Width / 2, image_covers[MIROVIA.Image].Height / 2),
                    MathHelper.Lerp(0.3f, 1, MIROVIA.Zoom_Timer / MIROVIA.Zoom_Timer_Max), SpriteEffects.None, 0);


        }

        /// <summary>
        /// Handles pausing, aiming and placing strikes, the win and loss screens and the quit
        /// prompt. Then it advances every gameplay object by one frame.
        /// </summary>
        void Play_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            // A disconnected pad queues a message box. Update then skips Play_Nav until the box is
            // dismissed, so the message is not queued again every frame.
            if (!Control.IsConnected)
            {
                Error_Call((PlayerIndex)Primary_Pad, "GAMEPAD " + (Primary_Pad + 1) + " DISCONNECTED", "Your Xbox 360 Gamepad has become disconnected!", new List<string>(new string[] { "Ok" }), MessageBoxIcon.Alert);
            }

            // Start pauses play and starts the pause video. Start_Pressed keeps the held button
            // from unpausing on the next update.
            if (!Pause)
            {
                if (Control.Buttons.Start == ButtonState.Released)
                    Start_Pressed = false;

                if (Control.Buttons.Start == ButtonState.Pressed && !Start_Pressed)
                {
                    Pause_Game();
                    MySoundBank.PlayCue("click");
                    player.Play(video);
                    Start_Pressed = true;
                }
            }
            else
            {
                if (Control.Buttons.Start == ButtonState.Released)
                    Start_Pressed = false;
                if (Control.Buttons.B == ButtonState.Released)
                    B_Pressed = false;
                if (Control.Buttons.A == ButtonState.Released)
                    A_Pressed = false;

                // Start or B resumes. Both latches are set so the held button neither pauses again
                // nor counts as a second B.
                if (Control.Buttons.Start == ButtonState.Pressed || Control.Buttons.B == ButtonState.Pressed)
                {
                    if (!Start_Pressed && !B_Pressed)
                    {
                        UnPause_Game();
                        MySoundBank.PlayCue("click");
                        Start_Pressed = true;
                        B_Pressed = true;
                    }
                }
                else if (Control.Buttons.A == ButtonState.Pressed && !A_Pressed)
                {
                    if (!A_Pressed)
                    {
                        if (player.Volume == 1)
                            player.Volume = 0;
                        else
                            player.Volume = 1;
                        MySoundBank.PlayCue("click");
                        A_Pressed = true;
                    }
                }

                // Drives the blinking PAUSE text in Play_Draw.
                Pause_Counter++;
                if (Pause_Counter > 30)
                    Pause_Counter = 0;
            }
            if (!Pause)
            {
                #region Time Stop
                // Gameplay input runs only while the level is undecided. The Win and Lose branches
                // below handle the result screens.
                if (!Win && !Lose)
                {
                    // The help card waits for an A press (pressed now, released in Old_Control).
                    // That press plays the mode's voice line and starts the level without placing
                    // a strike.
                    if (Show_Help)
                    {
                        if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                        {
                            if (Sniper == false)
                                VO_Play("02");
                            else
                                VO_Play("10");

                            Show_Help = false;
                            MySoundBank.PlayCue("click");
                        }
                    }
                    else
                    {
                        // In trial mode, play stops at Trial_Stage. Aiming and striking are
                        // disabled, and A opens the purchase instead.
                        if (Guide.IsTrialMode == false || (Guide.IsTrialMode == true && Level != Trial_Stage))
                        {
                            // The pointer moves up to 15 px per update at full stick. Going past
                            // 1152 wraps it to 128 and the reverse, matching the dotted edge
                            // lines.
                            Pointer += Control.ThumbSticks.Left.X * 15;
                            if (Pointer > 1152)
                                Pointer = 128;
                            if (Pointer < 128)
                                Pointer = 1152;

                            // An A press places a timer at the pointer on the ground line, lasting
                            // 60 + Timer_Inc updates (one second at the default 60 updates per
                            // second when Timer_Inc is 0). Normal mode needs a bolt; sniper mode
                            // does not.
                            if ((Bolts > 0 || Sniper) && Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                            {
                                Timer.Add(new timer(Pointer, Stage_Y[Stage], 60 + Timer_Inc));

                                if (!Sniper)
                                {
                                    // With one bolt left, a warning graphic shows for 120 frames.
                                    // The spent bolt's icon rises from x 128 + Bolts * 25, the HUD
                                    // slot that just emptied.
                                    Bolts--;
                                    if (Bolts == 1)
                                    {
                                        Ghost.Add(new ghost(image_last_bolt, new Vector2(640, 360), 1, 0, 0.25f));
                                        Ghost[Ghost.Count - 1].Life_Max = 120;
                                        Ghost[Ghost.Count - 1].Life = Ghost[Ghost.Count - 1].Life_Max;
                                    }
                                    Ghost.Add(new ghost(image_bolt, new Vector2(128 + (Bolts * 25) + image_bolt.Width / 2, 72 + image_bolt.Height / 2), 1, 0, 5));
                                }

                                MySoundBank.PlayCue("place");
                            }
                        }
                        else
                        {
                            if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                            {
                                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsSignedInToLive && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Privileges.AllowPurchaseContent)
                                {
                                    Menu_Selection = 0;
                                    MySoundBank.PlayCue("click");
                                    Guide.ShowMarketplace((PlayerIndex)Primary_Pad);
                                }
                                else
                                {
                                    Error_Call((PlayerIndex)Primary_Pad,
                                    "MESSAGE FOR PLAYER " + (Primary_Pad + 1),
                                    "A signed in gamer profile is required to unlock the full game.  A LIVE profile is also required.  There are no profiles currently signed in, or the profile is not signed in to LIVE.",
                                    new List<string>(new string[] { "Ok" }), MessageBoxIcon.Alert);
                                }
                                MySoundBank.PlayCue("click");
                            }
                        }
                    }
                }
                else if (Win)
                {
                    // After a normal win, each remaining bolt is cashed for 50 points every 5
                    // updates, but only while the shown score has caught up. Then each survivor is
                    // cashed the same way. Three bolts and seven survivors give 150 + 350.
                    if (Bolts > 0 && Sniper == false)
                    {
                        if (Score == Score_Target)
                        {
                            Bonus_Counter--;
                            if (Bonus_Counter <= 0)
                            {
                                Bolts--;
                                Bonus_Counter = 5;
                                Score += 50;
                                Score_Target += 50;
                                Bolt_Bonus += 50;
                                Ghost.Add(new ghost(image_bolt, new Vector2(128 + (Bolts * 25) + image_bolt.Width / 2, 72 + image_bolt.Height / 2), 1, 0, 5));
                                MySoundBank.PlayCue("bonus");
                            }
                        }
                    }
                    else if (Person.Count > 0 && Sniper == false)
                    {
                        Bonus_Counter--;
                        if (Bonus_Counter <= 0)
                        {
                            Bonus_Counter = 5;
                            Score += 50;
                            Score_Target += 50;
                            Man_Bonus += 50;
                            Ghost.Add(new ghost(image_person[Person[0].Num], new Vector2(Person[0].XPosition, Stage_Y[Stage] - image_person[Person[0].Num].Height / 2), 0.5f, 0, 5));
                            Person.RemoveAt(0);
                            MySoundBank.PlayCue("bonus");
                        }
                    }
                    else if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                    {
                        // Only after all bonuses are cashed does A start the next level;
                        // FadeTo(Play) runs Init_Level again.
                        FadeTo(state.Play);
                        MySoundBank.PlayCue("click");
                    }
                }
                else
                {
                    // After a loss, A starts the highscore step. In trial mode that step goes
                    // straight back to the title.
                    if (!Enter_Highscores)
                    {
                        if (Control.Buttons.A == ButtonState.Pressed && Old_Control.Buttons.A == ButtonState.Released)
                        {
                            Enter_Highscores = true;
                            A_Pressed = true;
                            MySoundBank.PlayCue("click");
                        }
                    }
                    else
                    {
                        if (Guide.IsTrialMode == false)
                            Highscores_Name_Entry();
                        else
                            FadeTo(state.Title);
                    }
                }

                // Strikes are resolved before people move, so a hit is tested against where people
                // were at the end of the previous update.
                Timer_Move();
                Bolt_Move();
                Spark_Move();
                Person_Move();
                Chunk_Move();
                Num_Move();

                Ghost_Move();

                // The cloud closes an eighth of the remaining gap each update.
                Cloud_Y += (Cloud_Target_Y - Cloud_Y) / 8;

                if (Flash > 0)
                    Flash--;

                // Stored only while unpaused, so the press tests above compare with the last
                // gameplay frame.
                Old_Control = Control;

                #endregion
                // The multi-hit banner stays fully visible for Life updates, then fades over Fade
                // updates before switching off.
                if (Bonus.Active)
                {
                    if (Bonus.Life > 0)
                        Bonus.Life--;
                    if (Bonus.Life == 0)
                    {
                        Bonus.Fade--;
                        if (Bonus.Fade <= 0)
                            Bonus.Active = false;
                    }
                }

                // Each nonzero shake loses 1 from its size and flips sign every update. This gives
                // a damped wobble added to the banners' y.
                if (Shake_A != 0)
                {
                    if (Shake_A > 0)
                    {
                        Shake_A--;
                        Shake_A = -Shake_A;
                    }
                    else
                    {
                        Shake_A++;
                        Shake_A = -Shake_A;
                    }
                }

                if (Shake_B != 0)
                {
                    if (Shake_B > 0)
                    {
                        Shake_B--;
                        Shake_B = -Shake_B;
                    }
                    else
                    {
                        Shake_B++;
                        Shake_B = -Shake_B;
                    }
                }

                // The shown score climbs by a step that grows by 0.25 every update. From 0 the
                // steps are 1, 1, 1, 1, 2, 2 and so on, and it clamps on reaching the target. A
                // tick sound plays every fifth update while it climbs.
                if (Score < Score_Target)
                {
                    Score += (int)Score_Inc;
                    Score_Inc += .25f;
                    if (Score > Score_Target)
                    {
                        Score = Score_Target;
                        Score_Inc = 1;
                    }
                    Score_Sound++;
                    if (Score_Sound >= 5)
                    {
                        Score_Sound = 0;
                        MySoundBank.PlayCue("score");
                    }
                }

                // Both values are capped at 99999 so the score always fits five digits in the HUD.
                if (Score > 99999)
                    Score = 99999;
                if (Score_Target > 99999)
                    Score_Target = 99999;
            }

            // The quit prompt works whether or not the game is paused. Error_Show returns to the
            // title when its second button is chosen.
            if (Control.Buttons.Back == ButtonState.Released)
                Back_Pressed = false;

            if (Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed)
            {
                Error_Call((PlayerIndex)Primary_Pad, "WARNING", "QUIT GAME?", new List<string>(new string[] { "Keep Playing", "Return To Title Screen" }), MessageBoxIcon.Warning);
                MySoundBank.PlayCue("click");
                Back_Pressed = true;
            }
        }

        /// <summary>
        /// Paints back to front: background and darkening, effects and people, foreground and HUD,
        /// then the result banners, trial overlay and help card. The pause screen replaces all of
        /// this.
        /// </summary>
        void Play_Draw()
        {
            if (!Pause)
            {
                #region Time Stop

                #region Background
                spriteBatch.Draw(image_background[Stage], Vector2.Zero, Color.White);
                // The black overlay's opacity is lerp(1, 0, -Cloud_Y / cloud height). A hidden
                // cloud gives 0, a half-lowered cloud 0.5 and a fully lowered cloud solid black
                // behind the bolts and people.
                spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.Black * MathHelper.Lerp(1, 0, -Cloud_Y / image_cloud.Height));
                Bolt_Draw();
                Spark_Draw();
                Ghost_Draw();
                Person_Draw();
                Chunk_Draw();
                spriteBatch.Draw(image_foreground[Stage], new Vector2(0, 720 - image_foreground[Stage].Height), Color.White);
                spriteBatch.Draw(image_bolt, new Vector2(128 + 12, 640 - image_bolt.Height / 2), Color.White * 0.5f);
                // Shows the strike delay in whole seconds: (60 + Timer_Inc) / 60, so a Timer_Inc
                // of 60 reads "2 SECOND DELAY".
                spriteBatch.DrawString(Font2, "   " + (int)((60 + Timer_Inc) / 60) + " SECOND DELAY", new Vector2(128, 648 - (Font2.MeasureString("0").Y * 0.75f) + 14), Color.Yellow * 0.5f, 0, Vector2.Zero, 0.75f, SpriteEffects.None, 0);
                // Level is zero-based internally, so 1 is added for display.
                spriteBatch.DrawString(Font2, "LEVEL " + (Level + 1), new Vector2(1152 - Font2.MeasureString("LEVEL " + (Level + 1)).X, 648 - Font2.MeasureString("0").Y + 18), Color.LawnGreen, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                Timer_Draw();
                Num_Draw();
                #endregion

                #region Pointers
                // The pointer and marker preview use the same marker image as the hit test,
                // showing the strike's width before it lands.
                if (!Win && !Lose)
                {
                    spriteBatch.Draw(image_pointer, new Vector2(Pointer, Stage_Y[Stage]), null, Color.White * 0.5f, 0, new Vector2(image_pointer.Width / 2, image_pointer.Height), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_timer_point[Point], new Vector2(Pointer, Stage_Y[Stage]), null, Color.White * 0.5f, 0, new Vector2(image_timer_point[Point].Width / 2, 0), 1, SpriteEffects.None, 0);
                }
                #endregion

                spriteBatch.Draw(image_cloud, new Vector2(0, Cloud_Y), Color.White);

                // One portrait per remaining target, 60 px apart from x 887. Portraits vanish as
                // targets are struck.
                spriteBatch.Draw(image_targets, new Vector2(1007, 72), null, Color.White, 0, new Vector2(image_targets.Width / 2, 0), 1, SpriteEffects.None, 0);
                for (int a = 0; a < Target.Count; a++)
                    spriteBatch.Draw(image_person[Target[a]], new Vector2(887 + (a * 60), 95), null, Color.White, 0, new Vector2(image_person[Target[a]].Width / 2, 0), 1, SpriteEffects.None, 0);

                // One icon per bolt left, 25 px apart from x 128. The spent-bolt ghost rises from
                // the same slot.
                for (int a = 0; a < Bolts; a++)
                    spriteBatch.Draw(image_bolt, new Vector2(128 + (a * 25), 72), null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

                spriteBatch.Draw(image_score, new Vector2(640, 72 + Font2.MeasureString("0").Y / 2 + 3), null, Color.White, 0, new Vector2(image_score.Width / 2, image_score.Height / 2), 1, SpriteEffects.None, 0);

                spriteBatch.DrawString(Font2, "SCORE ", new Vector2(640, 72), Color.Black, 0, new Vector2(Font2.MeasureString("Score").X, 0), 1, SpriteEffects.None, 0);
                // The score jitters vertically while it is still counting toward the target.
                if (Score != Score_Target)
                    spriteBatch.DrawString(Font2, " " + Score, new Vector2(640, 72 + MyMath.Lerp(-5, 5)), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                else
                    spriteBatch.DrawString(Font2, " " + Score, new Vector2(640, 72), Color.Black, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

                if (Flash > 0)
                    spriteBatch.Draw(image_box, new Rectangle(0, 0, 1280, 720), Color.White * MathHelper.Lerp(0, 1, Flash / Flash_Max));

                #region Bonus
                if (Bonus.Active)
                    spriteBatch.Draw(Bonus.Image, new Vector2(640, 225 + Shake_B), null, Color.White * MathHelper.Lerp(0, 1, Bonus.Fade / Bonus.Fade_Max), 0, new Vector2(Bonus.Image.Width / 2, Bonus.Image.Height / 2), 1, SpriteEffects.None, 0);

                // The big A prompt appears once the win has finished cashing bonuses: no bolts and
                // no people left in normal mode, or at once in sniper mode.
                if (Win)
                    if (Bolts == 0 && (Person.Count == 0 || Sniper))
                        spriteBatch.Draw(image_big_a, new Vector2(640, 515), null, Color.White, 0, new Vector2(image_big_a.Width / 2, image_big_a.Height / 2), 1, SpriteEffects.None, 0);
                #endregion

                if (Win)
                {
                    spriteBatch.Draw(image_success, new Vector2(640, 425 + Shake_A), null, Color.White, 0, new Vector2(image_success.Width / 2, image_success.Height / 2), 1, SpriteEffects.None, 0);
                    if (Sniper == false)
                    {
                        // The label's left edge is set from the width of a four-digit sample, so
                        // it does not shift as the bonus grows.
                        spriteBatch.DrawString(Font2, "Lightning Bonus: " + Bolt_Bonus, new Vector2(640 - Font2.MeasureString("Lightning Bonus: 9999").X / 2, 285), Color.DarkRed, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                        spriteBatch.DrawString(Font2, "Survivor Bonus: " + Man_Bonus, new Vector2(640 - Font2.MeasureString("Survivor Bonus: 9999").X / 2, 315), Color.DarkRed, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                    }
                }

                if (Lose)
                {
                    spriteBatch.Draw(image_big_a, new Vector2(640, 515), null, Color.White, 0, new Vector2(image_big_a.Width / 2, image_big_a.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_game_over, new Vector2(640, 425 + Shake_A), null, Color.White, 0, new Vector2(image_game_over.Width / 2, image_game_over.Height / 2), 1, SpriteEffects.None, 0);
                }

                // The dotted lines mark x 128 and 1152, where the pointer wraps.
                spriteBatch.Draw(image_dot_line, new Vector2(128, 720), null, Color.White * 0.25f, 0, new Vector2(image_dot_line.Width / 2, image_dot_line.Height), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_dot_line, new Vector2(1152, 720), null, Color.White * 0.25f, 0, new Vector2(image_dot_line.Width / 2, image_dot_line.Height), 1, SpriteEffects.None, 0);

                if (Show_Help == true)
                {
                    if (Sniper == false)
                        spriteBatch.Draw(image_help_normal, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_help_normal.Width / 2, image_help_normal.Height / 2), 1, SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(image_help_sniper, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_help_sniper.Width / 2, image_help_sniper.Height / 2), 1, SpriteEffects.None, 0);
                }

                // The purchase prompt covers the level that trial players cannot play.
                if (Guide.IsTrialMode == true && Level == Trial_Stage)
                {
                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640, 360), null, Color.White, 0, new Vector2(image_mirovia_bar.Width / 2, image_mirovia_bar.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "Press [A] to Buy the FULL Version", new Vector2(640, 360), Color.White, 0, new Vector2(Font.MeasureString("Press [A] to Buy the FULL Version").X / 2,
                        Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_control_back, new Vector2(128, 360), null, Color.White, 0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, "EXIT", new Vector2(128 + image_control_back.Width + 5, 362), Text_Color, 0,
                        new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                }
                #endregion
            }
            else
            {

                // The video panel is drawn only for a pause started with Start. A Guide pause
                // leaves the screen black under the overlay.
                if (!Guide_Paused)
                {
                    // Takes a new frame only while the player is not stopped, so the last frame
                    // stays in videoTexture.
                    if (player.State != MediaState.Stopped)
                        videoTexture = player.GetTexture();

                    if (videoTexture != null)
                        spriteBatch.Draw(videoTexture, new Vector2(640, 360), null, Color.White, 0, new Vector2(videoTexture.Width / 2, videoTexture.Height / 2), 1, SpriteEffects.None, 0);

                    spriteBatch.Draw(image_mirovia_bar, new Vector2(640 - image_mirovia_bar.Width / 2, 360 + videoTexture.Height / 2 - image_mirovia_bar.Height / 2), Color.White);

                    if (Pause_Counter < 15)
                        spriteBatch.DrawString(Font, "PAUSE", new Vector2(640 - Font.MeasureString("PAUSE").X / 2, 360 + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2 + 2),
                            Color.Yellow, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);

                    spriteBatch.Draw(image_control_b, new Vector2(1152 - image_control_b.Width, 360 + videoTexture.Height / 2 - image_control_b.Height / 2), Color.White);
                    spriteBatch.DrawString(Font, "RETURN TO GAME", new Vector2(1152 - image_control_b.Width - 5 - Font.MeasureString("RETURN TO GAME").X,
                        360 + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2 + 2), Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);

                    spriteBatch.Draw(image_control_back, new Vector2(128, 360 + videoTexture.Height / 2 - image_control_back.Height / 2), Color.White);
                    spriteBatch.DrawString(Font, "QUIT GAME", new Vector2(128 + image_control_back.Width + 5, 360 + videoTexture.Height / 2 - Font.MeasureString("0").Y / 2 + 2),
                        Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0);
                    
                    spriteBatch.Draw(image_video_title, new Vector2(640, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(image_video_title.Width / 2, image_video_title.Height / 2), 1, SpriteEffects.None, 0);
                    spriteBatch.Draw(image_control_a, new Vector2(640 - videoTexture.Width / 2, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
                    if (player.Volume == 0)
                        spriteBatch.Draw(image_volume0, new Vector2((640 - videoTexture.Width / 2) + image_control_a.Width / 2 + 5, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(0, image_volume0.Height / 2), 1, SpriteEffects.None, 0);
                    else
                        spriteBatch.Draw(image_volume1, new Vector2((640 - videoTexture.Width / 2) + image_control_a.Width / 2 + 5, 360 - videoTexture.Height / 2), null, Color.White, 0, new Vector2(0, image_volume1.Height / 2), 1, SpriteEffects.None, 0);
                }
            }
        }

        /// <summary>
        /// Advances every pending strike. When a timer runs out it spawns the bolt and sparks,
        /// destroys everyone under the marker, scores target hits, decides win or loss and removes
        /// the timer. It also sets the cloud's target.
        /// </summary>
        void Timer_Move()
        {
            bool bad_weather = false;

            for (int a = 0; a < Timer.Count; a++)
            {
                // Each timer eases a fifth of the way toward its Target_Y every update.
                Timer[a].Position.Y +=
                    (Timer[a].Target_Y - Timer[a].Position.Y) / 5;
                Timer[a].Time--;
                // If any timer has less than 60 updates left, the cloud comes down. When none
                // does, it goes back up.
                if (Timer[a].Time < 60)
                    bad_weather = true;

                if (Timer[a].Time <= 0)
                {
                    // Starts the white flash at full strength.
                    Flash = Flash_Max;

                    // Each strike spawns one bolt and 25 sparks at the timer's position.
                    Bolt.Add(new LightningBolt(Timer[a].Position.X));
                    for (int b = 0; b < 25; b++)
                        Spark.Add(new spark(Timer[a].Position));

                    #region Check Collisions
                    int hits = 0,
                        percent = 0;
                    float location = 0;
                    bool lose = false;
                    for (int b = 0; b < Person.Count; b++)
                    {
                        // A person is caught when their horizontal extent overlaps the marker's
                        // extent around the timer x, shifted 5 px left. Everyone caught is
                        // destroyed, target or not.
                        if (Person[b].XPosition + (image_person[Person[b].Num].Width / 2) > Timer[a].Position.X - image_timer_point[Point].Width / 2 - 5 &&
                            Person[b].XPosition - (image_person[Person[b].Num].Width / 2) < Timer[a].Position.X + image_timer_point[Point].Width / 2 - 5)
                        {
                            // Set for each caught person and cleared when that person matches a
                            // target, so its final value follows the last caught person in list
                            // order.
                            lose = true;
                            for (int c = 0; c < Target.Count; c++)
                            {
                                if (Target[c] == Person[b].Num)
                                {
                                    //*** SUCCESS
                                    lose = false;
                                    // distance is the largest center gap that still overlaps.
                                    // Points fall from 200 at dead center to 100 at that gap. With
                                    // a 40 px marker and a 60 px person, distance is 50; a 10 px
                                    // gap scores 180 and adds 80 to percent.
                                    float distance = (image_timer_point[Point].Width / 2) + (image_person[Person[b].Num].Width / 2);
                                    Score_Target += (int)MathHelper.Lerp(200, 100, MathHelper.Clamp(Math.Abs(Timer[a].Position.X - Person[b].XPosition), 0, distance) / distance);
                                    if (Score_Target > 99999)
                                        Score_Target = 99999;
                                    hits++;
                                    percent += (int)MathHelper.Lerp(200, 100, MathHelper.Clamp(Math.Abs(Timer[a].Position.X - Person[b].XPosition), 0, distance) / distance) - 100;
                                    location = Timer[a].Position.X;
                                    // Removes only the matched entry, so a second target with the
                                    // same picture needs its own hit.
                                    Target.RemoveAt(c);
                                    break;
                                }
                            }
                            // Debris is scattered at random points inside the struck person's
                            // picture area.
                            for (int c = 0; c < 100; c++)
                                Chunk.Add(new chunk(new Vector2(MyMath.Lerp(Person[b].XPosition - (image_person[Person[b].Num].Width / 2), Person[b].XPosition + (image_person[Person[b].Num].Width / 2)),
                                    MyMath.Lerp(Stage_Y[Stage] - image_person[Person[b].Num].Height, Stage_Y[Stage]))));
                            Ghost.Add(new ghost(image_person[Person[b].Num], new Vector2(Person[b].XPosition, Stage_Y[Stage] - image_person[Person[b].Num].Height / 2), .5f, 0, 1));
                            // Stepping b back after RemoveAt keeps the loop from skipping the next
                            // person.
                            Person.RemoveAt(b);
                            b--;
                        }
                    }
                    // In sniper mode, a strike whose lose flag ends true ends the run.
                    if (Win == false && Lose == false && Sniper == true && lose == true)
                    {
                        Lose = true;
                        Shake_A = 15;
                    }
                    // The shown accuracy is the average over the target hits of this strike. Two
                    // hits at 80 and 60 show 70%.
                    if (hits > 0)
                        Num.Add(new DamageNumber(percent / hits, location));
                    // Two or more target hits in one strike add 100 per hit (300 for three) and
                    // show the matching banner with its shake.
                    if (hits > 1)
                    {
                        if (hits == 2)
                            Bonus = new bonus(image_double);
                        if (hits == 3)
                            Bonus = new bonus(image_triple);
                        if (hits > 3)
                            Bonus = new bonus(image_quad);

                        Score_Target += (100 * hits);
                        Shake_B = 15;
                    }
                    // Clearing the last target wins. Bonus_Counter 5 spaces out the bonus cashing
                    // in Play_Nav.
                    if (Win == false && Lose == false && Target.Count == 0)
                    {
                        Win = true;
                        Shake_A = 15;
                        Bonus_Counter = 5;
                    }
                    else if (Win == false && Lose == false)
                    {
                        // Normal mode loses when no bolts are left and this is the last pending
                        // timer. The count of 1 includes the timer being resolved.
                        if (Bolts == 0 && Sniper == false && Timer.Count == 1)
                        {
                            Lose = true;
                            Shake_A = 15;
                        }
                    }
                    #endregion

                    // Removed last, after its position has been used for the hit test and effects.
                    Timer.RemoveAt(a);
                    a--;
                    MySoundBank.PlayCue("thunder");
                }
            }
            // bad_weather covers every timer checked this update, so the cloud stays down while
            // any timer is close to striking.
            if (bad_weather == true)
                Cloud_Target_Y = 0;
            else
                Cloud_Target_Y = -image_cloud.Height;
        }

        /// <summary>
        /// Draws each timer's marker and the countdown gauge below it. The green bar's height and
        /// top edge follow Time / Time_Max, so it drains downward as the strike nears.
        /// </summary>
        void Timer_Draw()
        {
            for (int a = 0; a < Timer.Count; a++)
            {
                spriteBatch.Draw(image_timer_point[Point], Timer[a].Position, null, Color.White, 0, new Vector2(image_timer_point[Point].Width / 2, 0), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_timer_back, new Vector2(Timer[a].Position.X, Timer[a].Position.Y + image_timer_point[Point].Height +
                    image_timer_back.Height / 2), null, Color.White, 0, new Vector2(image_timer_back.Width / 2, image_timer_back.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_box, new Rectangle((int)Timer[a].Position.X - image_timer_back.Width / 2,
                    (int)MathHelper.Lerp(Timer[a].Position.Y + image_timer_point[Point].Height + image_timer_frame.Height,
                    Timer[a].Position.Y + image_timer_point[Point].Height, Timer[a].Time / Timer[a].Time_Max), image_timer_back.Width,
                    (int)MathHelper.Lerp(0, image_timer_back.Height, Timer[a].Time / Timer[a].Time_Max)),
                    new Color(0, 255, 0));
                spriteBatch.Draw(image_timer_frame, new Vector2(Timer[a].Position.X, Timer[a].Position.Y + image_timer_point[Point].Height + image_timer_frame.Height / 2),
                    null, Color.White, 0, new Vector2(image_timer_frame.Width / 2, image_timer_frame.Height / 2), 1, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Bolts lose one Life per update and are removed at 0. Bolt_Draw fades them by Life /
        /// Life_Max.
        /// </summary>
        void Bolt_Move()
        {
            for (int a = 0; a < Bolt.Count; a++)
            {
                Bolt[a].Life -= 1;
                if (Bolt[a].Life <= 0)
                {
                    Bolt.RemoveAt(a);
                    a--;
                }
            }
        }

        void Bolt_Draw()
        {
            // Bolts are drawn with their bottom center on the ground line, mirrored according to
            // Flip.
            for (int a = 0; a < Bolt.Count; a++)
                spriteBatch.Draw(image_lightning[Bolt[a].Num], new Vector2(Bolt[a].XPosition, Stage_Y[Stage]), null, Color.White * MathHelper.Lerp(0, 1, Bolt[a].Life / Bolt[a].Life_Max), 0, new Vector2(image_lightning[Bolt[a].Num].Width / 2, image_lightning[Bolt[a].Num].Height),
                    1, Bolt[a].Flip, 0);
        }

        /// <summary>
        /// Sparks move by their velocity, gain 0.5 downward speed each update and disappear once
        /// below the ground line.
        /// </summary>
        void Spark_Move()
        {
            for (int a = 0; a < Spark.Count; a++)
            {
                Spark[a].Position += Spark[a].Direction;
                Spark[a].Direction.Y += .5f;

                if (Spark[a].Position.Y > Stage_Y[Stage])
                {
                    Spark.RemoveAt(a);
                    a--;
                }
            }
        }

        void Spark_Draw()
        {
            for (int a = 0; a < Spark.Count; a++)
                spriteBatch.Draw(image_glow, Spark[a].Position, null, Color.White, Spark[a].Rotation, new Vector2(image_glow.Width / 2, image_glow.Height / 2), 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Chunks fall with 0.1 gravity and spin faster when moving right. At the ground their
        /// vertical speed becomes -speed + 2. One falling at 4 bounces up at 2; one falling slower
        /// than 2 comes out moving down and is removed.
        /// </summary>
        void Chunk_Move()
        {
            for (int a = 0; a < Chunk.Count; a++)
            {
                Chunk[a].Position += Chunk[a].Direction;
                Chunk[a].Direction.Y += .1f;
                if (Chunk[a].Direction.X > 0)
                    Chunk[a].Rotation += Chunk[a].Direction.Length() * 2;
                else
                    Chunk[a].Rotation -= Chunk[a].Direction.Length();
                // Glow counts down to 0, and Chunk_Draw fades the chunk from white to black by
                // Glow / Glow_Max.
                if (Chunk[a].Glow > 0)
                    Chunk[a].Glow--;
                if (Chunk[a].Position.Y > Stage_Y[Stage])
                {
                    Chunk[a].Direction.Y = -Chunk[a].Direction.Y + 2;
                    if (Chunk[a].Direction.Y > 0)
                    {
                        Chunk.RemoveAt(a);
                        a--;
                    }
                }
            }
        }

        void Chunk_Draw()
        {
            for (int a = 0; a < Chunk.Count; a++)
                spriteBatch.Draw(image_chunk[Chunk[a].Num], Chunk[a].Position, null, Color.Lerp(Color.Black, Color.White, Chunk[a].Glow / Chunk[a].Glow_Max),
                    MathHelper.ToRadians(Chunk[a].Rotation), new Vector2(image_chunk[Chunk[a].Num].Width / 2, image_chunk[Chunk[a].Num].Height / 2), Chunk[a].Scale,
                    SpriteEffects.None, 0);
        }

        /// <summary>
        /// People walk Distance_Max pixels, turn around and repeat. Anyone who leaves one side of
        /// the 1280 px screen by half their width comes back in on the other side.
        /// </summary>
        void Person_Move()
        {
            for (int a = 0; a < Person.Count; a++)
            {
                Person[a].XPosition += Person[a].Speed;
                Person[a].Distance += Math.Abs(Person[a].Speed);
                if (Person[a].Distance > Person[a].Distance_Max)
                {
                    Person[a].Distance = 0;
                    Person[a].Speed *= -1;
                }
                if (Person[a].XPosition > 1280 + (image_person[Person[a].Num].Width / 2))
                    Person[a].XPosition = -image_person[Person[a].Num].Width / 2;
                if (Person[a].XPosition < -(image_person[Person[a].Num].Width / 2))
                    Person[a].XPosition = 1280 + (image_person[Person[a].Num].Width / 2);
            }
        }

        void Person_Draw()
        {
            for (int a = 0; a < Person.Count; a++)
                spriteBatch.Draw(image_person[Person[a].Num], new Vector2(Person[a].XPosition, Stage_Y[Stage] - image_person[Person[a].Num].Height),
                    null, Color.White, 0, new Vector2(image_person[Person[a].Num].Width / 2, 0), 1, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Numbers stay for Life updates, then fade over Fade updates, and are removed.
        /// </summary>
        void Num_Move()
        {
            for (int a = 0; a < Num.Count; a++)
            {
                if (Num[a].Life > 0)
                    Num[a].Life--;

                if (Num[a].Life == 0)
                {
                    if (Num[a].Fade > 0)
                        Num[a].Fade--;
                    if (Num[a].Fade <= 0)
                    {
                        Num.RemoveAt(a);
                        a--;
                    }
                }
            }
        } 

        void Num_Draw()
        {
            // Accuracy text is centered on the strike's x, 75 px above the ground line.
            for (int a = 0; a < Num.Count; a++)
                spriteBatch.DrawString(Font2, Num[a].Value.ToString() + "%", new Vector2(Num[a].XPosition, Stage_Y[Stage] - 75), Color.White * 
                    MathHelper.Lerp(0, 1, Num[a].Fade / Num[a].Fade_Max), 0, new Vector2(Font2.MeasureString(Num[a].Value.ToString() + "%").X / 2, 0), 0.75f, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Ghosts rise by Speed each update and are removed when Life runs out.
        /// </summary>
        void Ghost_Move()
        {
            for (int a = 0; a < Ghost.Count; a++)
            {
                Ghost[a].Position.Y -= Ghost[a].Speed;
                Ghost[a].Life--;
                if (Ghost[a].Life <= 0)
                {
                    Ghost.RemoveAt(a);
                    a--;
                }
            }
        }

        void Ghost_Draw()
        {
            // Opacity moves from Start_Fade at full life to End_Fade at zero life, following Life
            // / Life_Max.
            for (int a = 0; a < Ghost.Count; a++)
                spriteBatch.Draw(Ghost[a].Image, Ghost[a].Position, null,
                    Color.White * MathHelper.Lerp(Ghost[a].End_Fade, Ghost[a].Start_Fade, Ghost[a].Life / Ghost[a].Life_Max), 0,
                    new Vector2(Ghost[a].Image.Width / 2, Ghost[a].Image.Height / 2), 1, SpriteEffects.None, 0);
        }

        void Highscores_Init()
        {
            // The rows shown are rebuilt from the table that Highscore.Sniper chooses. A name is drawn
            // at 0.75 like the other columns, smaller only when it would not fit between the left edge
            // of the safe area at x 128 and the column's end at x 540.
            score[] table = Highscore.Sniper ? Highscore.Score_Sniper : Highscore.Score_Play;
            for (int a = 0; a < table.Length; a++)
            {
                // Score text is cached once here, instead of being rebuilt every draw. A name
                // measuring 600 px gets scale 412 / 600 ≈ 0.69; anything under about 549 px stays
                // at 0.75.
                Highscore.Display[a] = table[a].Score.ToString();
                Highscore.Scale[a] = Math.Min(0.75f, (540 - 128) / Font.MeasureString(table[a].Name).X);
            }
        }

        /// <summary>
        /// X switches between the two tables and rebuilds the cached rows. Back or B return to the
        /// title, but not while a save countdown is running.
        /// </summary>
        void Highscores_Nav()
        {
            Control = GamePad.GetState((PlayerIndex)Primary_Pad);

            if (Control.Buttons.Back == ButtonState.Released)
                Back_Pressed = false;
            if (Control.Buttons.B == ButtonState.Released)
                B_Pressed = false;
            if (Control.Buttons.X == ButtonState.Released)
                X_Pressed = false;

            if (Control.Buttons.X == ButtonState.Pressed && !X_Pressed)
            {
                Highscore.Sniper = !Highscore.Sniper;
                Highscores_Init();
                MySoundBank.PlayCue("click");
                X_Pressed = true;
            }

            // Both latches are set so the held button is not read again after the fade.
            if (SaveGameRequested == 0 && ((Control.Buttons.Back == ButtonState.Pressed && !Back_Pressed) || (Control.Buttons.B == ButtonState.Pressed && !B_Pressed)))
            {
                FadeTo(state.Title);
                MySoundBank.PlayCue("click");
                Back_Pressed = true;
                B_Pressed = true;
            }
        }

        /// <summary>
        /// Draws the chosen table. Names are right-aligned to x 540, scores centered at 640 and
        /// levels left-aligned at 740, in rows 30 px apart starting at y 325.
        /// </summary>
        void Highscores_Draw()
        {
            spriteBatch.Draw(image_highscores, Vector2.Zero, Color.White);

            if (Highscore.Sniper == false)
            {
                spriteBatch.DrawString(Font, "NORMAL MODE", new Vector2(640, 230), Color.Black, 0, new Vector2(Font.MeasureString("NORMAL MODE").X / 2, Font.MeasureString("0").Y / 2),
                    1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_x, new Vector2(640 + Font.MeasureString("NORMAL MODE").X / 2 + 15 + image_control_x.Width / 2, 230), null, Color.White,
                    0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.DrawString(Font, "SNIPER MODE", new Vector2(640, 230), Color.Black, 0, new Vector2(Font.MeasureString("SNIPER MODE").X / 2, Font.MeasureString("0").Y / 2),
                    1, SpriteEffects.None, 0);
                spriteBatch.Draw(image_control_x, new Vector2(640 + Font.MeasureString("SNIPER MODE").X / 2 + 15 + image_control_x.Width / 2, 230), null, Color.White,
                    0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
            }

            spriteBatch.DrawString(Font, "NAME", new Vector2(540, 275), Color.Black, 0, new Vector2(Font.MeasureString("NAME").X, Font.MeasureString("0").Y / 2),
                1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "SCORE", new Vector2(640, 275), Color.Black, 0, new Vector2(Font.MeasureString("SCORE").X / 2, Font.MeasureString("0").Y / 2),
                    1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "LEVEL", new Vector2(740, 275), Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2),
                    1, SpriteEffects.None, 0);

            if (Highscore.Sniper == false)
            {
                for (int a = 0; a < Highscore.Score_Play.Length; a++)
                {
                    spriteBatch.DrawString(Font, Highscore.Score_Play[a].Name, new Vector2(540, a * 30 + 325), Color.Black, 0,
                        new Vector2(Font.MeasureString(Highscore.Score_Play[a].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[a],
                        SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, Highscore.Display[a], new Vector2(640, a * 30 + 325), Color.Black, 0,
                        new Vector2(Font.MeasureString(Highscore.Display[a]).X / 2, Font.MeasureString("0").Y / 2), 0.75f,
                        SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, Highscore.Score_Play[a].Level.ToString(), new Vector2(740, a * 30 + 325), Color.Black, 0,
                        new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                }
            }
            else
            {
                for (int a = 0; a < Highscore.Score_Sniper.Length; a++)
                {
                    spriteBatch.DrawString(Font, Highscore.Score_Sniper[a].Name, new Vector2(540, a * 30 + 325), Color.Black, 0,
                        new Vector2(Font.MeasureString(Highscore.Score_Sniper[a].Name).X, Font.MeasureString("0").Y / 2), Highscore.Scale[a],
                        SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, Highscore.Display[a], new Vector2(640, a * 30 + 325), Color.Black, 0,
                        new Vector2(Font.MeasureString(Highscore.Display[a]).X / 2, Font.MeasureString("0").Y / 2), 0.75f,
                        SpriteEffects.None, 0);
                    spriteBatch.DrawString(Font, Highscore.Score_Sniper[a].Level.ToString(), new Vector2(740, a * 30 + 325), Color.Black, 0,
                        new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
                }
            }
            // The Back legend is hidden during a save, matching Highscores_Nav, which ignores Back
            // then.
            if (SaveGameRequested == 0)
            {
                spriteBatch.Draw(image_control_back, new Vector2(1152 - image_control_back.Width, 648 - image_control_back.Height / 2), null, Color.White,
                    0, new Vector2(0, image_control_back.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "BACK", new Vector2(1152 - image_control_back.Width - 5 - Font.MeasureString("BACK").X * 0.75f, 648 - image_control_back.Height / 2 + 2),
                    Color.Black, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 0.75f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Called on each update after a loss once A was pressed. The first call checks whether the
        /// score beats the last table entry. If it does, a keyboard prompt opens and is polled
        /// until the name comes back. The entry is then inserted and sorted, a save is requested,
        /// and the game fades to the matching table. Otherwise it fades to the title.
        /// </summary>
        void Highscores_Name_Entry()
        {
            // Runs only while no prompt is open. New is recalculated each time, so once a name has
            // been inserted New turns false while Entered is still true.
            if (Highscore.Keyboard_Result == null)
            {
                Highscore.New = false;
                if (Highscore.Entered == false)
                    if ((Sniper == false && Score > Highscore.Score_Play[Highscore.Score_Play.Length - 1].Score) || (Sniper == true && Score > Highscore.Score_Sniper[Highscore.Score_Play.Length - 1].Score))
                    {
                        Highscore.Entered = true;
                        Highscore.New = true;
                    }
            }

            // Entered with New false means the name is in the table, so exactly one save countdown
            // of 30 is requested here.
            if (Highscore.New == false && Highscore.Entered == true)
            {
                Highscore.Entered = false;
                SaveGameRequested = 30;
            }

            if (Highscore.New == true)
            {
                if (Highscore.Keyboard_Result == null)
                {
                    try
                    {
                        // The default name is the signed-in gamertag or "Player " plus the
                        // zero-based pad index. If opening the prompt throws, Entered is cleared
                        // and the next call checks the score and tries again.
                        if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null)
                            Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", "Player " + Primary_Pad, null, null);
                        else
                            Highscore.Keyboard_Result = Guide.BeginShowKeyboardInput((PlayerIndex)Primary_Pad, "NEW HIGHSCORE!", "Enter Name", Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag, null, null);
                    }
                    catch
                    {
                        Highscore.Entered = false;
                    }
                }
                else
                {
                    if (Highscore.Keyboard_Result.IsCompleted == true)
                    {
                        // Closes the prompt. A null result falls back to the same default name the
                        // prompt offered.
                        string value = Guide.EndShowKeyboardInput(Highscore.Keyboard_Result);
                        if (value == null)
                        {
                            if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null)
                                value = "Player " + Primary_Pad;
                            else
                                value = Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].Gamertag;
                        }

                        // Names are cut to 15 characters.
                        if (value.Length > 15)
                            value = value.Remove(15, value.Length - 15);

                        if (Sniper == false)
                        {
                            // The new score replaces the lowest entry, the last slot. The table is
                            // then sorted from high to low, and a new best moves from the bottom
                            // to slot 0.
                            if (Score > Highscore.Score_Play[Highscore.Score_Play.Length - 1].Score)
                            {
                                Highscore.Score_Play[Highscore.Score_Play.Length - 1].Name = value;
                                Highscore.Score_Play[Highscore.Score_Play.Length - 1].Score = Score;
                                // Stores the level one-based, as shown on screen.
                                Highscore.Score_Play[Highscore.Score_Play.Length - 1].Level = Level + 1;

                                List<score> sortedList = new List<score>();
                                for (int a = 0; a < Highscore.Score_Play.Length; a++)
                                    sortedList.Add(Highscore.Score_Play[a]);

                                sortedList.Sort((s1, s2) => s2.Score.CompareTo(s1.Score));

                                for (int a = 0; a < Highscore.Score_Play.Length; a++)
                                    Highscore.Score_Play[a] = sortedList[a];
                            }
                        }
                        else
                        {
                            if (Score > Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Score)
                            {
                                Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Name = value;
                                Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Score = Score;
                                Highscore.Score_Sniper[Highscore.Score_Sniper.Length - 1].Level = Level + 1;

                                List<score> sortedList = new List<score>();
                                for (int a = 0; a < Highscore.Score_Sniper.Length; a++)
                                    sortedList.Add(Highscore.Score_Sniper[a]);

                                sortedList.Sort((s1, s2) => s2.Score.CompareTo(s1.Score));

                                for (int a = 0; a < Highscore.Score_Sniper.Length; a++)
                                    Highscore.Score_Sniper[a] = sortedList[a];
                            }
                        }
                        // Clearing the result makes the next call set New to false and request the
                        // save.
                        Highscore.Keyboard_Result = null;
                    }
                }
            }

            // A save request just made leads to the highscores screen of the mode played. A score
            // that did not qualify returns to the title. The fade waits until the save countdown
            // ends.
            if (!Highscore.New || SaveGameRequested == 30)
            {
                if (SaveGameRequested == 30)
                {
                    Highscore.Sniper = Sniper;
                    FadeTo(state.Highscores);
                }
                else
                    FadeTo(state.Title);
            }
        }

        /// <summary>
        /// Draws button legends for the short menu. The unlock legend appears only in trial mode,
        /// matching the X handling in Title_Nav.
        /// </summary>
        void Draw_Main_Menu_Short()
        {
            int x = 500;
            int text_x = x + 30;
            int spacing = 40;
            int y = 400;

            spriteBatch.Draw(image_control_a, new Vector2(x, y), null, Color.White, 0, new Vector2(image_control_a.Width / 2, image_control_a.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "Play", new Vector2(text_x, y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            spriteBatch.Draw(image_control_y, new Vector2(x, y + spacing), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
            spriteBatch.DrawString(Font, "AldaTia", new Vector2(text_x, y + spacing), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

            if (Guide.IsTrialMode == true)
            {
                spriteBatch.Draw(image_control_b, new Vector2(x, y + spacing * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1, SpriteEffects.None, 0);
                if (Music_Is_On)
                    spriteBatch.DrawString(Font, "Music (on)", new Vector2(text_x, y + spacing * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else
                    spriteBatch.DrawString(Font, "Music (off)", new Vector2(text_x, y + spacing * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

                spriteBatch.Draw(image_control_x, new Vector2(x, y + spacing * 3), null, Color.White, 0, new Vector2(image_control_x.Width / 2, image_control_x.Height / 2), 1, SpriteEffects.None, 0);
                spriteBatch.DrawString(Font, "Unlock Full Game", new Vector2(text_x, y + spacing * 3), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }
            else
            {
                spriteBatch.Draw(image_control_b, new Vector2(x, y + spacing * 2), null, Color.White, 0, new Vector2(image_control_b.Width / 2, image_control_b.Height / 2), 1, SpriteEffects.None, 0);
                if (Music_Is_On)
                    spriteBatch.DrawString(Font, "Music (on)", new Vector2(text_x, y + spacing * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                else
                    spriteBatch.DrawString(Font, "Music (off)", new Vector2(text_x, y + spacing * 2), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
            }


        }

        /// <summary>
        /// Shows every item in trial mode and all but the last in full mode, and relabels Sniper
        /// Mode for trial mode. The arrow bobs beside Menu_Selection.
        /// </summary>
        void Draw_Main_Menu_Long()
        {
            int x = 293;
            int spacing = 40;
            int y = 325;
            int count;
            if (Guide.IsTrialMode == true)
                count = Menu_Items.Length;
            else
                count = Menu_Items.Length - 1;

            if (Guide.IsTrialMode == true)
                Menu_Items[1] = "Sniper Mode (FULL Version ONLY)";
            else
                Menu_Items[1] = "Sniper Mode";

            for (int a = 0; a < count; a++)
            {
                // The music entry is found by its text, so renaming "Music" in Menu_Items drops
                // the on/off suffix.
                if (Menu_Items[a] == "Music")
                {
                    if (Music_Is_On)
                        spriteBatch.DrawString(Font, Menu_Items[a] + " (on)", new Vector2(x, a * spacing + y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                    else
                        spriteBatch.DrawString(Font, Menu_Items[a] + " (off)", new Vector2(x, a * spacing + y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);
                }
                else
                    spriteBatch.DrawString(Font, Menu_Items[a], new Vector2(x, a * spacing + y), Text_Color, 0, new Vector2(0, Font.MeasureString("0").Y / 2), 1, SpriteEffects.None, 0);

                if (a == Menu_Selection)
                    spriteBatch.Draw(image_menu_pointer, new Vector2(x - image_menu_pointer.Width - 5 + (float)Math.Sin(Pulse), a * spacing + y - image_menu_pointer.Height / 2), Color.White);
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Always stops the current voice line first. "stop" is a special value that plays nothing
        /// but leaves a fresh "01" cue in VO, so later Stop, Pause and IsPlaying calls still have a
        /// cue.
        /// </summary>
        void VO_Play(string vo)
        {
            VO.Stop(AudioStopOptions.Immediate);
            if (vo != "stop")
            {
                VO = MySoundBank.GetCue(vo);
                VO.Play();
            }
            else
                VO = MySoundBank.GetCue("01");
        }

        /// <summary>
        /// Only records the request. FadeScreen does the switch, and a second call before the
        /// switch replaces the target state.
        /// </summary>
        void FadeTo(state next_state)
        {
            TargetState = next_state;
            Fade_Target = Fade_Speed;
        }

        /// <summary>
        /// Fades from 0 up to Fade_Target over 15 drawn frames. At full black it switches State,
        /// runs the new state's Init and sets the target to 0, and the next 15 frames fade back in.
        /// Nothing moves during a save countdown.
        /// </summary>
        void FadeScreen()
        {
            if (SaveGameRequested == 0)
            {
                if (Fade < Fade_Target)
                {
                    Fade++;
                    if (Fade >= Fade_Target)
                    {
                        Fade = Fade_Target;
                        State = TargetState;

                        // MIROVIA has its own check because the following else-if chain covers
                        // only Title, Play and Highscores. Splash and Load need no Init.
                        if (State == state.MIROVIA)
                            MIROVIA_Init();
                        if (State == state.Title)
                            Init_Title();
                        else if (State == state.Play)
                            Init_Level();
                        else if (State == state.Highscores)
                            Highscores_Init();

                        Fade_Target = 0;
                    }
                }
                else if (Fade >= Fade_Target)
                {
                    Fade--;
                    if (Fade <= Fade_Target)
                        Fade = Fade_Target;
                }
            }
        }

        /// <summary>
        /// Pauses music and voice only if they are playing, so UnPause_Game resumes only what was
        /// paused.
        /// </summary>
        void Pause_Game()
        {
            if (Music.IsPlaying)
                Music.Pause();
            if (VO.IsPlaying)
                VO.Pause();
            Pause = true;
        }

        /// <summary>
        /// Stopping the video here covers every way of resuming, whether by Start, B or the Guide
        /// closing.
        /// </summary>
        void UnPause_Game()
        {
            if (Music.IsPaused)
                Music.Resume();
            if (VO.IsPaused)
                VO.Resume();
            Pause = false;
            Guide_Paused = false;
            player.Stop();
        }
        #endregion

        #region - Messages, Load/Save Data
        /// <summary>
        /// Records the message and marks it requested. Update stops all state handling while
        /// Error.Show is set, and Error_Show opens the box once the Guide is free.
        /// </summary>
        void Error_Call(PlayerIndex player, string title, string text, List<string> buttons, MessageBoxIcon alert)
        {
            Error.Player = player;
            Error.Show = true;
            Error.Requested = true;
            Error.Title = title;
            Error.Text = text;
            Error.Buttons = buttons;
            Error.Alert = alert;
        }

        /// <summary>
        /// Opens the pending message box when the Guide is free. When it completes, it acts on the
        /// answer according to the title.
        /// </summary>
        void Error_Show()
        {
            if (Error.Show)
            {
                if (Guide.IsVisible == false && Error.Requested)
                {
                    try
                    {
                        // If this call throws, Requested stays true and the box is tried again on
                        // the next update.
                        Error.Result = Guide.BeginShowMessageBox(Error.Player, Error.Title, Error.Text, Error.Buttons, 0, Error.Alert, null, null);
                        Error.Requested = false;
                    }
                    catch
                    {
                    }
                }

                // Polls until the player closes the box.
                if (Error.Requested == false && Error.Result.IsCompleted)
                {
                    int? choice = null;

                    // The quit prompt: button index 1 is "Return To Title Screen". It stops the
                    // voice line and the pause video, then fades to the title.
                    if (Error.Title == "WARNING")
                    {
                        choice = Guide.EndShowMessageBox(Error.Result);
                        if (choice != null)
                        {
                            if (choice == 1)
                            {
                                VO_Play("stop");
                                player.Stop();
                                FadeTo(state.Title);
                            }
                        }
                    }
                    else if (Error.Title == "Select Storage Device" || Error.Title == "Memory Unit Removed")
                    {
                        // For these titles the result is not ended. Loading is reset so
                        // Check_Profile asks for a device again. After a removal, the LOADING bar
                        // stays hidden.
                        if (Error.Title == "Memory Unit Removed")
                            Error.No_Load = true;

                        DataLoaded = false;
                        StorageDeviceSelected = false;
                    }
                    else
                        Guide.EndShowMessageBox(Error.Result);

                    Error.Show = false;
                }
            }
        }

        /// <summary>
        /// Runs on the update where the save countdown reaches 1. It opens the container, waiting
        /// for it, replaces the file, copies both tables into savegamedata and writes them as XML.
        /// Any exception queues the "Save Failed" message instead.
        /// </summary>
        void SaveData()
        {
            try
            {
                IAsyncResult result = Storage_Device.BeginOpenContainer(File_Name, null, null);
                // Blocks this update until the container has opened.
                result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = Storage_Device.EndOpenContainer(result);

                result.AsyncWaitHandle.Close();

                string filename = File_Name + ".sav";

                // The old file is deleted first so the new XML is written to an empty file.
                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SaveGameData));

                // The tables are copied into savegamedata right before serializing, so the file
                // holds their state at this moment.
                Save_Set();
                serializer.Serialize(stream, savegamedata);

                stream.Close();
                container.Dispose();
            }
            catch
            {
                Error_Call((PlayerIndex)Primary_Pad, "Save Failed", "Your highscores could not be saved to the Storage Device", new List<string>(new string[] { "Ok" }), MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Called from Check_Profile on each idle frame until DataLoaded is true. The first call
        /// opens the device selector. Later calls poll it, then open the container and either read
        /// the save or create an empty one and request a save.
        /// </summary>
        void LoadData()
        {
            try
            {
                if (!StorageDeviceSelected)
                {
                    Selector_Result = StorageDevice.BeginShowSelector((PlayerIndex)Primary_Pad, null, null);
                    StorageDeviceSelected = true;
                }

                else
                {
                    if (Selector_Result.IsCompleted)
                    {
                        // A device kept from an earlier attempt is reused instead of ending the
                        // selector a second time.
                        if (Storage_Device == null)
                            Storage_Device = StorageDevice.EndShowSelector(Selector_Result);

                        Container_Result = Storage_Device.BeginOpenContainer(File_Name, null, null);

                        // Waits for the container to open, the same way SaveData does.
                        Container_Result.AsyncWaitHandle.WaitOne();

                        Storage_Container = Storage_Device.EndOpenContainer(Container_Result);

                        Container_Result.AsyncWaitHandle.Close();

                        string filename = File_Name + ".sav";

                        // With no save file yet, an empty file is created, the tables are blanked,
                        // and a save in 30 updates is requested to fill the file.
                        if (!Storage_Container.FileExists(filename))
                        {
                            Stream stream = Storage_Container.CreateFile(filename);
                            stream.Close();
                            Create_Set();
                            SaveGameRequested = 30;

                            Storage_Container.Dispose();
                            DataLoaded = true;
                        }
                        else
                        {
                            using Stream stream = Storage_Container.OpenFile(filename, FileMode.Open);
                            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(SaveGameData));
                            // Replaces savegamedata with the file's contents. Load_Set then copies
                            // it into the tables, so the file must hold at least as many entries
                            // as the tables.
                            savegamedata = (SaveGameData)serializer.Deserialize(stream);
                            Load_Set();

                            stream.Close();
                            Storage_Container.Dispose();
                            DataLoaded = true;
                        }
                    }
                }
            }
            catch
            {
                // The message depends on how far loading got: no container open started, the open
                // failed, or the file could not be read. Every case returns to Press Start.
                if (Storage_Container != null)
                    Storage_Container.Dispose();

                if (Container_Result == null)
                    Error_Call((PlayerIndex)Primary_Pad, "Load Cancelled", "A Storage Device is required to play this game", new List<string>(new string[] { "Ok" }), MessageBoxIcon.Warning);
                else if (Storage_Container == null)
                    Error_Call((PlayerIndex)Primary_Pad, "Load Interrupted", "The Storage Device was removed while loading", new List<string>(new string[] { "Ok" }), MessageBoxIcon.Warning);
                else
                    Error_Call((PlayerIndex)Primary_Pad, "Save Corrupt", "Your SAVE file may have become corrupted.  Return to the Dashboard and delete " + File_Name + " from your Storage Device", new List<string>(new string[] { "Ok" }), MessageBoxIcon.Warning);

                Press_Start = true;
                FadeTo(state.Title);
            }
        }

        /// <summary>
        /// Fills every slot of both tables with a placeholder name of dots, score 0 and level 0. It
        /// depends on the score objects that Init_Game created.
        /// </summary>
        void Create_Set()
        {
            for (int a = 0; a < Highscore.Score_Play.Length; a++)
            {
                Highscore.Score_Play[a].Name = "........";
                Highscore.Score_Play[a].Score = 0;
                Highscore.Score_Play[a].Level = 0;

                Highscore.Score_Sniper[a].Name = "........";
                Highscore.Score_Sniper[a].Score = 0;
                Highscore.Score_Sniper[a].Level = 0;
            }
        }

        /// <summary>
        /// Copies fields into the existing Highscore objects, not the array references, and then
        /// rebuilds the cached display rows.
        /// </summary>
        void Load_Set()
        {
            for (int a = 0; a < Highscore.Score_Play.Length; a++)
            {
                Highscore.Score_Play[a].Name = savegamedata.Score_Play[a].Name;
                Highscore.Score_Play[a].Score = savegamedata.Score_Play[a].Score;
                Highscore.Score_Play[a].Level = savegamedata.Score_Play[a].Level;

                Highscore.Score_Sniper[a].Name = savegamedata.Score_Sniper[a].Name;
                Highscore.Score_Sniper[a].Score = savegamedata.Score_Sniper[a].Score;
                Highscore.Score_Sniper[a].Level = savegamedata.Score_Sniper[a].Level;
            }
            Highscores_Init();
        }

        /// <summary>
        /// The reverse of Load_Set, filling savegamedata from the tables right before SaveData
        /// serializes it.
        /// </summary>
        void Save_Set()
        {
            for (int a = 0; a < Highscore.Score_Play.Length; a++)
            {
                savegamedata.Score_Play[a].Name = Highscore.Score_Play[a].Name;
                savegamedata.Score_Play[a].Score = Highscore.Score_Play[a].Score;
                savegamedata.Score_Play[a].Level = Highscore.Score_Play[a].Level;

                savegamedata.Score_Sniper[a].Name = Highscore.Score_Sniper[a].Name;
                savegamedata.Score_Sniper[a].Score = Highscore.Score_Sniper[a].Score;
                savegamedata.Score_Sniper[a].Level = Highscore.Score_Sniper[a].Level;
            }
        }

        /// <summary>
        /// Runs on each idle frame after Start. If the primary pad's profile is gone or is a guest,
        /// the game returns to Press Start, showing a message for a guest or the sign-in panel
        /// otherwise. It then drives loading and watches for the storage device being disconnected.
        /// </summary>
        void Check_Profile()
        {
            if (Uses_Data && Press_Start == false && State != state.Load)
            {
                if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] == null || Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest == true)
                {
                    Press_Start = true;
                    FadeTo(state.Title);

                    if (Gamer.SignedInGamers[(PlayerIndex)Primary_Pad] != null && Gamer.SignedInGamers[(PlayerIndex)Primary_Pad].IsGuest == true)
                        Error_Call((PlayerIndex)Primary_Pad, "Guest Profile", "This game cannot be played using a GUEST profile.", new List<string>(new string[] { "Ok" }), MessageBoxIcon.Warning);
                    else
                        Microsoft.Xna.Framework.GamerServices.Guide.ShowSignIn(1, false);
                }
                else if (DataLoaded == false)
                    LoadData();
                else if (Storage_Device.IsConnected == false)
                {
                    Press_Start = true;
                    FadeTo(state.Title);
                }
            }
        }

        /// <summary>
        /// When trial mode ends, the selection resets once, because the menu loses its last entry
        /// and a selection of 5 would no longer be visible.
        /// </summary>
        void Check_Trial_Mode()
        {
            if (Guide.IsTrialMode == false && I_Bought_The_Game == false)
            {
                Menu_Selection = 0;
                I_Bought_The_Game = true;
            }
        }
        #endregion
    }
}
