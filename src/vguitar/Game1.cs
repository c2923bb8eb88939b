/*
 * Runs a guitar game loop. Each frame polls the pads and lets every panel see the cursor. Then,
 * unless a system dialog is showing, it either counts down a pause or runs the routine for the
 * current phase. In the main phase, button presses go to at most one open panel, or otherwise to
 * chord, stroke and note input that edits the shared string model gen. The mode field says which
 * panel owns input, and delayTime pauses input for some frames after most dialogs open. Guide
 * dialogs open directly or through trig_ flags that phase_main consumes on a later frame; their
 * completion callbacks load or save settings and numbered chord slot files in a storage container,
 * while Draw layers background, panels, fade overlay and title.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.Collections.Generic;
using System.IO;


namespace vguitar
{
    /// <summary>
    /// Owns every panel plus the shared gen model, and coordinates input, storage dialogs and
    /// drawing between them.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Gamer tag used while nobody is signed in. The env file name starts with the tag, so
        /// settings saved without a signed-in gamer go to a file of their own.
        /// </summary>
        const string NOTAG = "notag";

        GraphicsDeviceManager graphicsDeviceManager;
        SpriteBatch spriteBatch;

        cKey key;
        cChord_select chordSelect;
        cPenta penta;
        cMenu menu;
        cQCSave QC;
        cMetro metro;
        cSound sound;
        /// <summary>
        /// String and fret state handed to most panels every frame. Several calls take it by ref
        /// and so may replace the instance, so read it through this field each time.
        /// </summary>
        cGen gen = new cGen();
        cPianoRoll pianoRoll;
        cTab tab;
        cFlet flet;
        cCursor cursor;
        cChordDefine chordDefine;
        Texture2D tex_back, tex_fade, tex_title;
        AudioManager audioManager;
        cMetroCount metroCount;
        /// <summary>
        /// Alpha of the full-screen fade overlay: 0 is invisible and 255 covers the whole scene,
        /// which is the value phase_exit waits for.
        /// </summary>
        Color colorFade = new Color(255, 255, 255, 0);
        /// <summary>
        /// Title image alpha. It starts opaque and is lowered only inside phase_main.
        /// </summary>
        Color colorTitle = new Color(255, 255, 255, 255);

        string STORAGECONTAINER = "PlayPlayGuitar";
        string ENVNAME = "env";
        string QCNAME = "saveqc";
        /// <summary>
        /// Prefix of the env file name, kept current by the sign-in and sign-out handlers.
        /// </summary>
        string gamerTag = NOTAG;

        /// <summary>
        /// Name that passed validation in CallbackShowKeyBoardInput. It is kept until the save
        /// confirmation callback or the SAVEQC selector callback writes the slot.
        /// </summary>
        string saveFileName;

        /// <summary>
        /// Set to 90 by the menu's exit entry. phase_main only tests whether it is above zero, and
        /// nothing in this class lowers it.
        /// </summary>
        int exitTime = 0;
        /// <summary>
        /// Which panel owns input. NONE makes keyInput return at once and hides the cursor, and
        /// NORMAL is restored at the end of every keyInput pass that no panel consumed.
        /// </summary>
        MODE mode = MODE.NONE;
        /// <summary>
        /// The game starts in TITLE; Update advances it through nextPhase.
        /// </summary>
        PHASE phase = PHASE.TITLE;
        Color color1 = Color.White;
        Color color2 = Color.White;
        /// <summary>
        /// Refreshed from Guide.IsTrialMode at the top of every Update, so a purchase made
        /// mid-session takes effect on the next frame.
        /// </summary>
        bool isTrial;

        /// <summary>
        /// When either device is still null, the first selector callback copies its result into the
        /// other, so one selection can serve both the settings file and the chord slots.
        /// </summary>
        StorageDevice storageDeviceEnv, storageDeviceQC;
        /// <summary>
        /// -1 means no selector is pending. Any other value is a STORAGE kind that phase_main
        /// passes to openStorageSelector on its next frame.
        /// </summary>
        int flag_openStorageSelector = 0;

        /// <summary>
        /// Set by trig_openKeyBoardInput and consumed by phase_main, which opens the keyboard when
        /// no Guide dialog is visible.
        /// </summary>
        bool flag_openKeyBoardInput = false;
        PlayerIndex keyboard_PlayerIndex;

        /// <summary>
        /// Index into every two-element text array here, where English sits at 0 and Japanese at 1.
        /// It is static so the static drawString can read it; init sets it from val[7].
        /// </summary>
        static int language;

        PlayerIndex playerIndex;
        int fadeCount;
        /// <summary>
        /// Frames during which phase routines, and with them all keyInput handling, are skipped.
        /// setDelay adds to it and Update counts it down; at 0 the stored fade step is applied and,
        /// if delayTimeNextPhase is set, the phase advances.
        /// </summary>
        long delayTime;
        int delayTimeFade;
        bool delayTimeNextPhase;
        int framePerSec;
        double t;

        public Game1()
        {
            // The back buffer is sized from the SCREEN constants, which Draw also uses for the
            // full-screen background and overlay rectangles.
            graphicsDeviceManager = new GraphicsDeviceManager(this);
            graphicsDeviceManager.PreferredBackBufferWidth = (int)SCREEN.WIDTH;
            graphicsDeviceManager.PreferredBackBufferHeight = (int)SCREEN.HEIGHT;
            Content.RootDirectory = "Content";
            //add gamercomponent
            Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this));
            //compornent新規生成
            chordSelect = new cChord_select(this.Services);
            // The panels only receive the service provider here; their textures are loaded later
            // in LoadContent.
            flet = new cFlet(this.Services);
            pianoRoll = new cPianoRoll(this.Services);
            cursor = new cCursor(this.Services);
            chordDefine = new cChordDefine(this.Services);
            penta = new cPenta(this.Services);
            metro = new cMetro(this.Services);
            tab = new cTab(this.Services);
            menu = new cMenu(this.Services);
            QC = new cQCSave(this.Services);
            key = new cKey();
            sound = new cSound();

            // These handlers keep gamerTag and playerIndex current. gamerTag changes the env file
            // path built in later saves and loads, and playerIndex is passed to the marketplace.
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedIn +=
                new EventHandler<Microsoft.Xna.Framework.GamerServices.SignedInEventArgs>(GamerSignedIn);
            Microsoft.Xna.Framework.GamerServices.SignedInGamer.SignedOut +=
                new EventHandler<Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs>(GamerSignedOut);

            // Both are added as components, so base.Update and base.Draw drive them; cMetroCount
            // gets the same AudioManager instance.
            audioManager = new AudioManager(this, 0);
            Components.Add(audioManager);
            metroCount = new cMetroCount(this, audioManager);
            Components.Add(metroCount);
        }

        /// <summary>
        /// The last sign-in wins: with several gamers, only the tag and index of the most recent
        /// one are kept.
        /// </summary>
        void GamerSignedIn(object sender, Microsoft.Xna.Framework.GamerServices.SignedInEventArgs e)
        {
            gamerTag = e.Gamer.Gamertag;
            playerIndex = e.Gamer.PlayerIndex;
        }

        /// <summary>
        /// Any sign-out resets to NOTAG and player one, whichever gamer left.
        /// </summary>
        void GamerSignedOut(object sender, Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs e)
        {
            gamerTag = NOTAG;
            playerIndex = PlayerIndex.One;
        }

        protected override void Initialize()
        {
            // Setting NORMAL lets keyInput run once phase_main is reached. The ENV request only
            // waits in the flag until phase_main polls it.
            mode = MODE.NORMAL;
            //ストレージ選択画面
            trig_openStorageSelector((int)STORAGE.ENV);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Content paths are relative to the "Content" root set in the constructor.
            tex_back = Content.Load<Texture2D>(@"img\back");
            tex_fade = Content.Load<Texture2D>(@"img\fade");
            tex_title = Content.Load<Texture2D>(@"img\package");

            flet.LoadContent();
            chordSelect.LoadContent();
            pianoRoll.LoadContent();
            tab.LoadContent();
            cursor.LoadContent();
            chordDefine.LoadContent();
            penta.LoadContent();
            menu.LoadContent();
            QC.LoadContent();
            metro.LoadContent();

            // Fonts go into the static array read by drawString, so they must be loaded before any
            // panel draws text.
            font[(int)FONT.IPAG18] = Content.Load<SpriteFont>(@"Fonts/IPAG18");
            font[(int)FONT.IPAG25] = Content.Load<SpriteFont>(@"Fonts/IPAG25");
            font[(int)FONT.IPAG35] = Content.Load<SpriteFont>(@"Fonts/IPAG35");
            font[(int)FONT.IPAG50] = Content.Load<SpriteFont>(@"Fonts/IPAG50");
            font[(int)FONT.IPAM60] = Content.Load<SpriteFont>(@"Fonts/IPAM60");

            // Applies the menu's current values so sound, tuning, neck, language and colors are
            // set before the first frame.
            init(menu.getVal());
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            isTrial = Guide.IsTrialMode;

            // Pad states are refreshed for device indices 1 through MAXDEV − 1 before any handler
            // reads them; index 0 is not updated here.
            for (byte p = 1; p < (byte)KEY.MAXDEV; p++)
            {
                key.Update(p);
            }

            // The position is read before cursor.Update below, so every panel works with the
            // position from the end of the previous frame.
            int curX = cursor.getx();
            int curY = cursor.gety();

            // Only flet and chordDefine receive gen here; the other panels get just the cursor
            // position and, for three of them, the trial flag.
            flet.Update(gen, curX, curY);
            chordDefine.Update(gen, curX, curY);

            chordSelect.Update(curX, curY, isTrial);
            penta.Update(curX, curY, isTrial);
            tab.Update(curX, curY);
            menu.Update(curX, curY, isTrial);
            QC.Update(curX, curY);
            metro.Update(curX, curY);

            cursor.Update();

            // While a Guide dialog is up, the countdown, phase routines and fade all freeze. Pads,
            // panels and cursor above keep updating.
            if (!Guide.IsVisible)
            {
                if (delayTime > 0)
                {
                    // Input stays paused until the counter reaches 0. For example, after
                    // setDelay(30) the phase routine next runs on the 31st unpaused frame.
                    delayTime--;
                    if (delayTime == 0)
                    {
                        // A stored step of 0 makes fadeOut(0) clear fadeCount, which stops any
                        // fade still in progress.
                        fadeOut(delayTimeFade);
                        delayTimeFade = 0;
                        if (delayTimeNextPhase)
                        {
                            nextPhase();
                            delayTimeNextPhase = false;
                        }
                    }
                }
                else
                {
                    // Runs only on frames with no pending delay, so a routine that calls
                    // nextPhase(delay) runs once and then waits until the phase has moved on.
                    phase_routine(gameTime, phase);
                }
                // Runs even during a delay, so a fade started earlier keeps moving while input is
                // paused.
                fadeRoutine();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// A phase without a case here does nothing, and Update keeps calling this each frame.
        /// </summary>
        void phase_routine(GameTime gameTime, PHASE phase)
        {
            switch (phase)
            {
                case PHASE.START://スタート画面
                    phase_start();
                    break;
                case PHASE.TITLE://タイトル(スタートボタンの入力待ち)
                    phase_title();
                    break;
                case PHASE.MAIN://main画面
                    phase_main(gameTime);
                    break;
                case PHASE.END://終了時
                    phase_end();
                    break;
                case PHASE.END_TRIAL://終了時、体験版の場合
                    phase_endTrial();
                    break;
                case PHASE.EXIT://終了
                    phase_exit();
                    break;
            }
        }

        /// <summary>
        /// Makes the title fully opaque and the overlay partly covering at 150, then advances with
        /// no delay.
        /// </summary>
        void phase_start()
        {
            colorTitle.A = 255;
            colorFade.A = 150;
            nextPhase();
        }

        void phase_title()
        {
            // Opens the ENV selector directly here, instead of through the flag that only
            // phase_main reads.
            openStorageSelector((int)STORAGE.ENV);
            // Runs one frame only. After 300 frames the overlay starts dropping by 3 per frame;
            // from 150 that takes 50 frames to reach 0.
            nextPhase(300, -3);
        }

        void phase_main(GameTime gameTime)
        {
            // Any queued selector request is attempted here. openStorageSelector clears the flag
            // itself, even if the Guide call fails.
            if (flag_openStorageSelector != -1)
            {
                openStorageSelector(flag_openStorageSelector);
            }

            if (flag_openKeyBoardInput)
            {
                openKeyBoardInput();
            }

            keyInput(gameTime);

            // 255 is a multiple of 5, so the byte reaches exactly 0 after 51 frames. A step that
            // does not divide 255 would wrap the byte below zero.
            if (colorTitle.A > 0)
            {
                colorTitle.A -= 5;
            }

            // One frame of delay, then the overlay starts rising by 5 per frame and the phase
            // advances.
            if (exitTime > 0)
            {
                nextPhase(1, 5);
            }
        }

        void phase_end()
        { 
            // Stops the metronome count so nothing plays during the closing fade.
            metroCount.end();
            fadeOut(3);
            // The overlay rises by 3 per frame now. After 120 frames the step flips to −5 and the
            // phase advances.
            nextPhase(120, -5);
        }

        void phase_endTrial()
        {
            // Full version: the game exits at once, with no trial screen.
            if (!isTrial)
            {
                Exit();
                return;
            }

            // The trial screen stays for 600 frames. Then the overlay rises by 5 per frame and the
            // phase advances.
            nextPhase(600, 5);
        }

        void phase_exit()
        { 
            // Exit waits until fadeRoutine has clamped the overlay to fully opaque; from 0 at 5
            // per frame that is 51 frames.
            if(colorFade.A == 255)
                Exit();
        }

        void setDelay(long delay)
        {
            // Delays add up: two setDelay(30) calls in the same frame pause input for 60 frames.
            delayTime += delay;
        }

        void nextPhase(long delay, int fade)
        {
            // Only the delayed overloads store a fade step. It is applied when the countdown in
            // Update reaches 0.
            delayTimeFade = fade;
            nextPhase(delay);
        }

        void nextPhase(long delay)
        {
            setDelay(delay);
            delayTimeNextPhase = true;
        }

        void nextPhase()
        {
            // Advances to the next PHASE value in declaration order, so reordering the enum
            // changes the whole sequence.
            phase ++;
        }

        void fadeIn(int val)
        {
            // fadeIn(n) is the same as fadeOut(−n). A positive fadeCount raises the overlay alpha
            // and a negative one lowers it.
            fadeCount = - val;
        }

        void fadeOut(int val)
        {
            fadeCount = val;
        }

        void fadeRoutine()
        {
            // Worked case: alpha 250 with step 3 becomes 253, then 256 exceeds 255, so it clamps
            // to 255 and the fade stops. Alpha 4 with step −5 clamps to 0 and stops too.
            if (fadeCount != 0)
            {
                if(colorFade.A + fadeCount > 255){
					colorFade.A = 255;
					fadeCount = 0;
                }
				else if(colorFade.A + fadeCount < 0){
					colorFade.A = 0;
					fadeCount = 0;
				}else{
                    colorFade.A = (byte)(colorFade.A + fadeCount);
				}
			}
        }

        public void init(int[] val)
        {
            // Colors come from menu.setColor() rather than val[4..6]. color1 is the brightened
            // copy used for panels, and color2 tints the background.
            colorSet(menu.setColor());              // カラー設定
            // Tuning is set on gen before the chord search and name rebuild below, because both
            // read gen.
            gen.setTuning(val[1]);                              // チューニング
            audioManager.bankSet(val[0]);           // bank
            chordDefine.resetcursorIdx();
            chordSelect.searchChord(gen);
            sound.setVolume(val[2]);                 // 音量
            flet.setNeck(val[3]);                   // ネック
            // Indices used: 0 bank, 1 tuning, 2 volume, 3 neck, 7 language. Other entries of val
            // are not read here.
            language = val[7];                      //言語
            chordDefine.setNameAll(gen);            // FENでのコード名表示
        }

        public bool isMode_CHORD()
        {
            // Depends on MODE declaring CHORD1 through CHORD2 as a contiguous range; any value
            // declared between them also counts as a chord mode.
            if (mode >= MODE.CHORD1 && mode <= MODE.CHORD2) return true;
            return false;
        }

        //開始以外のキー処理
        void keyInput(GameTime gameTime)
        {
            //開始処理中ならreturn
            if (mode == MODE.NONE)
            {
                // NONE blocks all input, including the menu and the other panels.
                return;
            }

            // The three panel checks exclude each other through their mode guards. Menu is skipped
            // while QC or METRO is open, metro while QC or MENU, and QC while METRO or MENU. Any
            // check that handled the frame ends keyInput.
            if (mode != MODE.QC && mode != MODE.METRO)
            {
                if (keyInputMenuOn()) return;

            }
            if (mode != MODE.QC && mode != MODE.MENU)
            {
                if (keyInputMetroOn(gameTime)) return;
            }
            if (mode != MODE.METRO && mode != MODE.MENU)
            {
                if (keyInputQCSaveOn()) return;
            }

            // Runs in every normal frame before the chord checks, so shoulder moves still apply on
            // frames that then return early into a chord panel.
            keyInputFletMove();//fret選択の左右移動

            //Xキー　に対応して　chord select画面がopen
            if (key.get_isPushXKey_all(0) || ((chordSelect.onCursor1) && (key.get_isPushAKey_all(0))))
            {
                // mode stays CHORD1 only on frames that take this branch. Any frame that reaches
                // the end of keyInput resets it to NORMAL.
                mode = MODE.CHORD1;
                keyInputChord1();//mode:2
                return;
            }

            if (key.get_isPushYKey_all(0) || ((chordSelect.onCursor2) && (key.get_isPushAKey_all(0))))
            {
                mode = MODE.CHORD2;
                keyInputChord2();//mode:3
                return;
            }

            if (penta.onCursor && key.get_isPushAKey_all(0))
            {
                mode = MODE.PENTA;
                keyInputPenta();
                return;
            }

            if (tab.onCursor && key.get_isPushAKey_all(0))
            {
                mode = MODE.TAB;
                keyInputTAB();//mode:5
                return;
            }

            // gen changes only when pushA_chord3 reports true; the remaining handlers then run in
            // the same frame.
            if (chordSelect.onCursor3 && key.get_isPushAKey_all(65535))
            {
                if (chordSelect.pushA_chord3())
                {
                    chordSet();
                }
            }

            //ゲームパッドのスティック左・上下左右移動
            cursor.move(key.get_isPushLStickX_all(), key.get_isPushLStickY_all());

            //fretを弾く処理
            keyInputStroke();
            // After the stroke above, the A/B, trigger-note, chord-define, pitch and mute handlers
            // run in this fixed order on the same frame.
            keyInputAB();
            keyInputPlayNote();
            keyInputChordDefine();
            keyInputPitch();
            keyInputMute();
            // Clears any chord, penta or tab mode left from earlier frames, so those panels count
            // as active only on frames that handle them.
            mode = MODE.NORMAL;
        }

        bool keyInputMetroOn(GameTime gameTime)
        {
            if (mode != MODE.METRO)
            {
                if (key.get_isPushBackKey_all(65535) || ((metro.onCursor) && (key.get_isPushAKey_all(65535))))
                {
                    metro.open();
                    mode = MODE.METRO;
                    // The counter is loaded from the panel's value on opening, so it starts from
                    // the tempo the panel shows.
                    metroCount.setValue(metro.getValue());
                    sound.se_open(audioManager);
                    return true;
                }
            }
            else
            {
                // While the metronome panel is open, every frame is handled here and reported as
                // consumed.
                keyInputMetro(gameTime);
                return true;
            }
            return false;
        }

        void keyInputMetro(GameTime gameTime)
        {
            if (key.get_isPushBKey_all(65535))
            {
                metro.close();
                mode = MODE.NORMAL;
                sound.se_close(audioManager);
                return;
            }

            if (key.get_isPushAKey_all(65535))
            {
                // The counter and the panel are started or stopped together, based on the
                // counter's own playing state.
                if(! metroCount.isPlay()){
                    metroCount.begin();
                    metro.begin();
                }else{
                    metroCount.end();
                    metro.end();
                }
                return;
            }
            if (key.get_isPushYKey_all(65535))
            {
                // The tap uses this frame's GameTime; the resulting value is copied into the
                // counter right away.
                metro.tap1(gameTime);
                metroCount.setValue(metro.getValue());
                sound.se_select(audioManager);
            }

            switch (keyInputStick(30))
            {
                case 1://up
                    // Only a change that metro.Up or metro.Down accepts is copied into the counter
                    // and gets cursor feedback and a sound.
                    if (metro.Up())
                    {
                        metroCount.setValue(metro.getValue());
                        cursor.pushUp();
                        sound.se_select(audioManager);
                    }
                    break;
                case 2://down
                    if (metro.Down())
                    {
                        metroCount.setValue(metro.getValue());
                        cursor.pushDown();
                        sound.se_select(audioManager);
                    }
                    break;
                case 3:
                    if (metro.left())
                        sound.se_select_index(audioManager);
                    break;
                case 4:
                    if (metro.right())
                        sound.se_select_index(audioManager);
                    break;
                default:
                    break;
            }
        }

        bool keyInputMenuOn()
        {
            if (mode != MODE.MENU)
            {
                // Start opens the menu from anywhere, or A opens it when the cursor is over the
                // menu button.
                if (key.get_isPushStartKey_all(65535) || ((menu.onCursor) && (key.get_isPushAKey_all(65535))))
                {
                    menu.Start();
                    mode = MODE.MENU;
                    sound.se_open(audioManager);
                    return true;
                }
            }
            else
            {
                keyInputMenu();
                return true;
            }
            return false;
        }

        void keyInputMenu()
        {
            if (key.get_isPushBKey_all(65535))
            {
                // Closing applies the values with init, then saves them and mutes all strings.
                // saveEnv reads menu.getVal() again, so it stores the values just applied.
                init(menu.getVal());
                menu.End();
                mode = MODE.NORMAL;
                saveEnv();
                mute();
                sound.se_close(audioManager);
                return;
            }
            if (key.get_isPushAKey_all(65535))
            {
                int k = menu.getKind();
                switch (k)
                {
                    case (int)MENU.GUITAR:
                        // A on the guitar entry plays a sample of the selected guitar kind without
                        // closing the menu.
                        sound.se_guitar(audioManager, menu.getGuitarKindString());
                        break;
                    case (int)MENU.TRIAL:// marketplace
                        if (!Guide.IsVisible)
                        {
                            // The marketplace opens only when no other Guide dialog is visible,
                            // and input then pauses for 30 frames.
                            Guide.ShowMarketplace(playerIndex);
                            setDelay(30);
                        }
                        break;
                    case (int)MENU.EXIT:// exit
                        // Closes the menu and starts the exit path that phase_main checks through
                        // exitTime.
                        exitTime = 90;
                        menu.End();
                        mode = MODE.NORMAL;
                        sound.se_end(audioManager);
                        return;
                    default:
                        break;
                }
            }

            switch (keyInputStick(30))
            {
                case 1://up
                    if (menu.Up())
                        sound.se_select_index(audioManager);
                    break;
                case 2://down
                    if (menu.Down())
                        sound.se_select_index(audioManager);
                    break;
                case 3://left
                    if (menu.Left())
                    {
                        cursor.pushLeft();
                        sound.se_select(audioManager);
                    }
                    break;
                case 4://right
                    if (menu.Right())
                    {
                        cursor.pushRight();
                        sound.se_select(audioManager);
                    }
                    break;
                default:
                    break;
            }
            // Runs every frame the menu is open, so color changes preview at once.
            colorSet(menu.setColor());
        }

        bool keyInputQCSaveOn()
        {
            bool inputs = false;
            if (mode != MODE.QC)
            {
                if (QC.onCursor && key.get_isPushAKey_all(65535))
                {
                    QC.Start();
                    // With no device chosen yet, the selector is queued and its QC callback fills
                    // the slot list; otherwise the list is read right away.
                    if (storageDeviceQC == null)
                    {
                        trig_openStorageSelector((int)STORAGE.QC);
                    }
                    else
                    {
                        loadQCIndex();
                    }
                    sound.se_open(audioManager);
                    mode = MODE.QC;
                    inputs = true;
                }
            }
            else
            {
                keyInputQC();
                inputs = true;
            }
            return inputs;
        }

        void keyInputQC()
        {
            if (key.get_isPushBKey_all(65535))
            {
                QC_end();
                sound.se_close(audioManager);
                return;
            }

            // The name is read before any button is handled; the load and delete confirmations
            // show this value.
            string name = QC.getName(QC.getSaveIndex());

            if (key.get_isPushAKey_all(65535))
            {
                // In trial mode, A only shows the trial message and neither saves nor loads.
                if (!isTrial)
                {
                    if (QC.isSave())
                    {
                        // The keyboard belongs to the pad that pressed A; the save then continues
                        // through the keyboard callback and a confirmation.
                        keyboard_PlayerIndex = key.get_playerIndex();
                        trig_openKeyBoardInput();
                    }
                    else
                    {
                        // Load is offered only for a slot whose name is not "*none"; delete uses
                        // the same test below.
                        if (QC.getName(QC.getSaveIndex()) != "*none")
                        {
                            showMessageLoad(name);
                        }
                    }
                }
                else
                {
                    showMessageTrial();
                }
            }
            if (key.get_isPushYKey_all(65535))
            {
                // Y queues the QC selector again, whose callback reloads the slot list from the
                // new device.
                trig_openStorageSelector((int)STORAGE.QC);
            }
            if (key.get_isPushXKey_all(65535))
            {
                if (QC.getName(QC.getSaveIndex()) != "*none")
                {
                    showMessageDelete(name);
                }
            }
            if (key.get_isPushLKey_all(65535))
            {
                if (QC.LB())
                    sound.se_select_index(audioManager);
            }
            if (key.get_isPushRKey_all(65535))
            {
                if (QC.RB())
                    sound.se_select_index(audioManager);
            }

            switch (keyInputStick(30))
            {
                case 1://up
                    if (QC.Up())
                    {
                        cursor.pushUp();
                        sound.se_select(audioManager);
                    }
                    break;

                case 2://down
                    if (QC.Down())
                    {
                        cursor.pushDown();
                        sound.se_select(audioManager);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Each stick step edits gen through tab and re-runs the chord search, even when tab.Up or
        /// tab.Down reports no move.
        /// </summary>
        void keyInputTAB()
        {
            switch (keyInputStick(30))
            {
                case 1://up
                    if (tab.Up(ref gen))
                    {
                        cursor.pushUp();
                    }
                    chordSelect.searchChord(gen);
                    break;
                case 2://down
                    if (tab.Down(ref gen))
                    {
                        cursor.pushDown();
                    }
                    chordSelect.searchChord(gen);
                    break;
                default:
                    break;
            }
            // Runs on every frame the tab panel is active, not only after a move.
            chordDefine.resetcursorIdx();

        }

        void keyInputPenta()
        {
            switch (keyInputStick(30))
            {
                case 1://up
                    if (penta.Up())
                    {
                        cursor.pushUp();
                    }

                    // The fret display is refreshed after every up or down step, even if penta.Up
                    // or penta.Down refused it.
                    flet.setPentaFlet();
                    break;

                case 2://down
                    if (penta.Down())
                    {
                        cursor.pushDown();
                    }
                    flet.setPentaFlet();
                    break;

                case 3:
                    // The cursor moves sideways only when the fret view accepted the move and
                    // getKind() is not 0.
                    if (flet.pentaLeft() && penta.getKind() != 0)
                        cursor.pushLeft();
                    break;
                case 4:
                    if (flet.pentaRight() && penta.getKind() != 0)
                        cursor.pushRight();
                    break;

                default:
                    break;
            }
            // Writes the current scale into gen on every frame this panel is active.
            penta.setPenta(ref gen);
        }

        //RTを引いていたら、最低の弦から、浅く押さえて弾く
        void keyInputPlayNote()
        {
            int triggerR = key.get_isPushRTrigger_all();
            // Trigger values below 2 count as released and clear the last played position.
            if (triggerR >= 2)
            {
                int fletPos = flet.get_posGen();
                int posFlet = flet.get_posFlet();
                if ((fletPos != -1) && (posFlet != -1))
                {
                    // The note is found from the string, the current fret offset and the position
                    // under the cursor.
                    int note = gen.posFlet2note(fletPos, flet.getFlet(), posFlet);
                    // Each string and fret pair sounds once per pull. Moving to a new position
                    // plays again, and releasing the trigger lets the same spot play on the next
                    // pull.
                    if ((gen.enable_gen != fletPos) || (gen.enable_flet != posFlet))
                    {
                        playNote(fletPos, note);
                        gen.enable_gen = fletPos;
                        gen.enable_flet = posFlet;
                    }
                }
            }
            else
            {
                gen.enable_gen = -1;
                gen.enable_flet = -1;
            }
            // The fret view gets the raw trigger value every frame, including values below 2.
            this.flet.pushRT(triggerR);
        }

        void keyInputPitch()
        {
            int triggerL = key.get_isPushLTrigger_all();
            // The left trigger value goes straight to the pitch every frame, so releasing it
            // returns the pitch to whatever setPitch gives for 0.
            sound.setPitch(triggerL);
            this.flet.pushLT(triggerL);
        }

        void keyInputMute()
        {
            if (key.get_isPushStickR_all(65535))
            {
                mute();
            }
        }

        void mute()
        {
            for (int j = 0; j < (int)GEN.NUM; j++)
                flet.setGen_yure(j, 0);
            sound.allMute(audioManager);
        }

        void keyInputAB()
        {
            if (key.get_isPushAKey_all(65535))
            {
                // A applies to both the fret view and the chord editor. The editor's cursor is
                // then reset and the chord name search re-run on the changed gen.
                flet.pushA(gen);
                chordDefine.pushA(gen);
                chordDefine.resetcursorIdx();
                chordSelect.searchChord(gen);
            }

            if (key.get_isPushBKey_all(65535))
            {
                flet.pushB(gen);
            }
        }

        //キー操作を反映
        void chordSet()
        {
            // Called on every frame a chord panel is active, even with no stick input, so gen
            // always matches the current selection. setFletMinPos then updates the fret view from
            // the new gen.
            chordSelect.setChord(ref gen);
            chordDefine.resetcursorIdx();
            flet.setFletMinPos(gen);
        }

        //mode2:chord1画面 dif:押さえる数が変化
        void keyInputChord1()
        {
            // Up and down use the chord1 list, while left and right step the chord3 list through
            // chord3Up and chord3Down.
            switch (keyInputStick(30))
            {
                case 1://up
                    if (chordSelect.chord1Up())
                        cursor.pushUp();
                    break;
                case 2://down
                    if (chordSelect.chord1Down())
                        cursor.pushDown();
                    break;
                case 4://right
                    if (chordSelect.chord3Up())
                        cursor.pushRight();
                    break;
                case 3://left
                    if (chordSelect.chord3Down())
                        cursor.pushLeft();
                    break;
                default:
                    break;
            }
            chordSet();
        }

        //mode3:chord2画面 type:押さえ方が変化
        void keyInputChord2()
        {
            // Same as keyInputChord1 except that up and down step the chord2 list.
            switch (keyInputStick(30))
            {
                case 1://up
                    if (chordSelect.chord2Up())
                        cursor.pushUp();
                    break;
                case 2://down
                    if (chordSelect.chord2Down())
                        cursor.pushDown();
                    break;
                case 4://right
                    if (chordSelect.chord3Up())
                        cursor.pushRight();
                    break;
                case 3://left
                    if (chordSelect.chord3Down())
                        cursor.pushLeft();
                    break;
                default:
                    break;
            }
            chordSet();
        }

        //Chordselect以外の画面で、
        void keyInputFletMove()
        {
            // L and R shift the fret view left and right, independent of which list the chord
            // panels show.
            if (key.get_isPushLKey_all(30))
            {
                this.flet.moveL();
            }
            if (key.get_isPushRKey_all(30))
            {
                this.flet.moveR();
            }
        }

        void keyInputStroke()
        {
            // The right stick's vertical value sets how far the stroke reaches, and its sign sets
            // the direction.
            int depth = key.get_isPushRStickY_all();
            int depthString = get_trigger2string(depth);
            // A stick within the smallest threshold re-arms every string, so the next stroke can
            // sound each one again.
            if (depthString == -1)
            {
                for (int i = 0; i < (int)GEN.NUM; i++)
                {
                    gen.enable[i] = true;
                }
            }
            else
            {
                // Worked case: depth 80 gives index 1, so i runs 5 down to 1 and strings 5, 4, 3,
                // 2, 1 play. Depth −80 maps each i to 5 − i, so strings 0 to 4 play in rising
                // order.
                for (int i = 5; i >= depthString; i--)
                {
                    int playgen = i;
                    if (depth < 0)
                    {
                        playgen = 5 - i;
                    }
                    // playNote disables each string it sounds, so holding the stick plays every
                    // string once until the stick returns near centre.
                    if (gen.enable[playgen] && (gen.pos[playgen] != -1))
                    {
                        playNote(playgen, gen.pos2note(playgen));
                    }
                }
            }
            // The raw depth is passed to the fret view every frame for display.
            this.flet.setStrokeDepth(depth);
        }

        void keyInputChordDefine()
        {
            if (key.get_isPushDpadUpKey_all(30))
            {
                // Each D-pad step writes the edited chord into gen, then refreshes the chord
                // search and fret view from it.
                chordDefine.Up();
                chordDefine.def2pos(ref gen);
                chordSelect.searchChord(gen);
                flet.setFletMinPos(gen);
            }
            if (key.get_isPushDpadDownKey_all(30))
            {
                chordDefine.Down();
                chordDefine.def2pos(ref gen);
                chordSelect.searchChord(gen);
                flet.setFletMinPos(gen);
            }
            if (key.get_isPushDpadLeftKey_all(65535))
            {
                chordDefine.Left();
                chordDefine.def2pos(ref gen);
                chordSelect.searchChord(gen);
                flet.setFletMinPos(gen);
            }
            if (key.get_isPushDpadRightKey_all(65535))
            {
                chordDefine.Right();
                chordDefine.def2pos(ref gen);
                chordSelect.searchChord(gen);
                flet.setFletMinPos(gen);
            }
        }

        int keyInputStick(ushort chat)
        {
            // Codes: 0 none, 1 up, 2 down, 3 left, 4 right. Later checks overwrite earlier ones,
            // so up and right together return 4.
            int rst = 0;
            if (key.get_isPushStickUpKey_all(30) || key.get_isPushDpadUpKey_all(30))
            {
                rst = 1;
            }
            if (key.get_isPushStickDownKey_all(30) || key.get_isPushDpadDownKey_all(30))
            {
                rst = 2;
            }
            if (key.get_isPushStickLeftKey_all(30) || key.get_isPushDpadLeftKey_all(30))
            {
                rst = 3;
            }
            if (key.get_isPushStickRightKey_all(30) || key.get_isPushDpadRightKey_all(30))
            {
                rst = 4;
            }
            return rst;
        }

        void playNote(int playgen, int note)
        {
            // String indices above 5 are ignored, so only indices 0–5 ever sound.
            if (playgen <= 5)
            {
                sound.play(audioManager, note, playgen);
                flet.setGen_yure(playgen, 1);
                // Clearing the enable flag is what stops keyInputStroke from replaying the string
                // until it is re-armed.
                gen.enable[playgen] = false;
            }
        }

        public static int get_trigger2string(int depth)
        {
            // The first threshold that |depth| exceeds wins. For example, |depth| 100 gives 0, 55
            // gives 3 (only 50 is passed), and 26 or less gives −1.
            int[] fix_trigger = { 90, 74, 62, 50, 38, 26 };
            int rst = -1;
            for (int i = 0; i < 6; i++)
            {
                if (Math.Abs(depth) > fix_trigger[i])
                {
                    rst = i;
                    break;
                }
            }
            return rst;
        }

        void colorSet(Color col)
        {
            // Each channel is scaled by 1.2, then 20 is added, with a cap at 255. R 100 becomes
            // 140, and R 200 would be 260, so it becomes 255.
            byte R = (byte)(col.R * 1.2 + 20 < 255 ? col.R * 1.2 + 20 : 255);
            byte G = (byte)(col.G * 1.2 + 20 < 255 ? col.G * 1.2 + 20 : 255);
            byte B = (byte)(col.B * 1.2 + 20 < 255 ? col.B * 1.2 + 20 : 255);
            color1 = new Color(R, G, B);
            color2 = col;
        }

        /// <summary>
        /// Static so the static drawing helpers work without an instance. Entries stay null until
        /// LoadContent fills them.
        /// </summary>
        private static SpriteFont[] font = new SpriteFont[(int)FONT.MAX];
        public static void drawString(SpriteBatch spriteBatch, int fontKind, string[] str, Vector2 vector2,
            Color col1, Color col2)
        {
            // Any exception, such as a null font or a language index outside str, is caught and
            // the text is simply not drawn.
            SpriteFont f = font[fontKind];
            try
            {
                // The col2 pass goes first at the given position; the col1 pass is then drawn on
                // top, 2 pixels left and 2 down.
                spriteBatch.DrawString(f, str[language], vector2, col2);

                vector2.X += -2;
                vector2.Y += 2;
                spriteBatch.DrawString(f, str[language], vector2, col1);
            }
            catch { }
        }

        public static void drawString_com(SpriteBatch spriteBatch, int fontKind, string str, Vector2 vector2,
            Color col1, Color col2)
        {
            // Duplicating the string makes language 0 and 1 show the same text.
            drawString(spriteBatch, fontKind, new string[2] { str, str}, vector2, col1, col2);
        }

        public static Color transColor(Color c, byte trans)
        {
            // Color is a struct, so this changes only the local copy and returns it with the new
            // alpha.
            c.A = trans;
            return c;
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(new Color(50, 100, 50));

            spriteBatch.Begin();
            // The background is tinted with the raw menu color, while panels use the brightened
            // color1.
            spriteBatch.Draw(tex_back, new Rectangle(0, 0, (int)SCREEN.WIDTH, (int)SCREEN.HEIGHT), this.color2);
            spriteBatch.End();

            // Depends on PHASE order: phases declared before END_TRIAL draw the main screen, and
            // the rest draw the trial screen.
            if (phase < PHASE.END_TRIAL)
            {
                drawMain(gameTime);
            }
            else
            {
                drawTrial();
            }
            spriteBatch.Begin();
            // Overlay and title go in a final batch, so they cover everything drawn before them.
            if (colorFade.A != 0)
                spriteBatch.Draw(tex_fade, new Rectangle(0, 0, (int)SCREEN.WIDTH, (int)SCREEN.HEIGHT), colorFade);
            if (colorTitle.A != 0)
                spriteBatch.Draw(tex_title, new Vector2(420, 100), colorTitle);
            spriteBatch.End();
            base.Draw(gameTime);
        }

        void drawMain(GameTime gameTime)
        {
            chordDefine.Draw(spriteBatch, gen, color1);
            pianoRoll.Draw(spriteBatch, gen);
            tab.Draw(spriteBatch, gen);
            flet.Draw(spriteBatch, gen);

            // The active panel is drawn last: penta on top while in PENTA mode, and the chord
            // panel on top otherwise.
            if (mode == MODE.PENTA)
            {
                chordSelect.Draw(spriteBatch, mode, color1);
                penta.Draw(spriteBatch, mode, color1);
            }
            else
            {
                penta.Draw(spriteBatch, mode, color1);
                chordSelect.Draw(spriteBatch, mode, color1);
            }

            menu.drawBtn(spriteBatch);
            metro.drawBtn(spriteBatch);
            QC.drawBtn(spriteBatch);

            // Panel bodies are drawn after all buttons, so an open panel covers the other buttons.
            menu.Draw(spriteBatch);
            metro.Draw(spriteBatch);
            QC.Draw(spriteBatch);
            // getcursorKind runs before cursor.Draw, and for panel modes it also moves the cursor
            // to the panel's own position.
            cursor.Draw(spriteBatch, getcursorKind());
        }

        void drawTrial()
        {
            spriteBatch.Begin();
            // The trial screen has its own Begin/End because Draw does not open a batch around it.
            spriteBatch.Draw(tex_title, new Vector2(40, 100), Color.White);
            string[] str;

            Game1.drawString(spriteBatch, 1, new string[2]{"The full version is...", 
                                                        "完全版をご購入していただくと、"}, 
                                                        new Vector2(500, 150), Color.White, Color.Tomato);
            str = new string[2] {"・The chords that can be used is\n" +
              "  added to 7th, sus4, and dim etc,\n" +
              "  it's increases from 108 to 864 kinds.",
              "・使用できるコードに、7th,sus4,dim\n" +
              "  などが追加され、108種類から864種類\n" +
              "  に増えます。"};

            Game1.drawString(spriteBatch, 1, str,
                new Vector2(520, 250), Color.White, Color.Navy);
            str = new string[2] {"・The pentatonic scales is increases \n" +
              "  to 10 kinds.",
            "・表示できるペンタトニック・スケール\n" +
              "  が10種類に増えます。"};

            Game1.drawString(spriteBatch, 1, str,
                new Vector2(520, 400), Color.White, Color.Navy);

            Game1.drawString(spriteBatch, 1, new string[2]{"・You can save/load the quick chords.",
                                                        "・クイックコードの読み込み/保存が可能\n" +
                                                        "  になります。"}, 
                new Vector2(520, 500), Color.White, Color.Navy);
            spriteBatch.End();
        }

        //cursorのスプライトシート
        public int getcursorKind()
        {
            int rst = 1;//default:left_hand
            // During any pending delay the kind is 0, whatever the mode.
            if (delayTime == 0)
            {
                switch (mode)
                {
                    case MODE.NONE://no cursor FADE IN・OUT
                        rst = 0;
                        break;
                    case MODE.QC://QC_save
                        cursor.posSave(QC.getCurX(), QC.getCurY());
                        rst = 4;
                        break;
                    case MODE.TAB://tab
                        cursor.posSave(tab.getCurX(), tab.getCurY());
                        rst = 4;
                        break;
                    case MODE.CHORD1://chord1
                        cursor.posSave(400, 430);
                        rst = 7;
                        break;
                    case MODE.CHORD2://chord2
                        cursor.posSave(455, 430);
                        rst = 7;
                        break;
                    case MODE.PENTA://penta
                        cursor.posSave(430, 550);
                        rst = 7;
                        break;
                    case MODE.METRO://metronome
                        cursor.posSave(metro.getCurX(), metro.getCurY());
                        rst = 4;// hand
                        break;
                    case MODE.MENU://menu
                        // The cursor kind depends on the highlighted menu entry; the position
                        // always comes from the menu.
                        switch (menu.getKind())
                        {
                            case (int)MENU.TRIAL:
                            case (int)MENU.EXIT:
                                rst = 0;
                                break;
                            case (int)MENU.GUITAR://guitar
                                rst = 6;
                                break;
                            default:
                                rst = 5;
                                break;
                        }
                        cursor.posSave(menu.getCurX(), menu.getCurY());
                        break;

                    default://Mode = 1:
                        // A hovered button or chord area gives 2. The fret area is checked last,
                        // so it overrides with 3.
                        if (chordDefine.onCursor || (chordSelect.onCursor3 && chordSelect.getMatch()) ||
                            (menu.onCursor || QC.onCursor || metro.onCursor || tab.onCursor ||
                            chordSelect.onCursor0 || penta.onCursor))
                        {
                            rst = 2;
                        }
                        if (flet.onCursor)
                        {
                            rst = 3;
                        }
                        break;
                }
            }
            else
            {
                rst = 0;
            }
            return rst;
        }

        //開発者用FPSチェック
        void drawFps(GameTime gameTime, SpriteBatch spriteBatch)
        {
            framePerSec++;
            t += gameTime.ElapsedGameTime.TotalMilliseconds;

            if (t >= 1000)
            {
                int tmp = framePerSec;
                framePerSec = 0;
                t = 0;
            }
        }

        void trig_openStorageSelector(int kind)
        {
            // Only records the request; phase_main opens the selector on a later frame when no
            // Guide dialog is visible.
            flag_openStorageSelector = kind;
        }

        int openStorageSelector(int kind)
        {
            int ret = -1;
            // If a Guide dialog is already visible, nothing is opened, the flag stays set and −1
            // is returned, so phase_main tries again next frame.
            if (!Guide.IsVisible)
            {
                AsyncCallback func;
                switch (kind)
                {
                    case (int)STORAGE.ENV:
                        func = new AsyncCallback(CallbackStorageDeviceSelectorEnv);
                        break;
                    case (int)STORAGE.QC:
                        func = new AsyncCallback(CallbackStorageDeviceSelectorQC);
                        break;
                    case (int)STORAGE.LOADQC:
                        func = new AsyncCallback(CallbackStorageDeviceSelectorLoadQC);
                        break;
                    case (int)STORAGE.SAVEQC:
                        func = new AsyncCallback(CallbackStorageDeviceSelectorSaveQC);
                        break;
                    default:
                        // An unknown kind opens the selector with no callback, so the chosen
                        // device is not stored.
                        func = null;
                        break;
                }

                ret = 0;
                try
                {
                    Guide.BeginShowStorageDeviceSelector(func, null);
                    // On success the delay grows by 60 frames, from this call and the one after
                    // the catch; on failure it grows by 30.
                    setDelay(30);
                }
                catch
                {
                    ret = -1;
                }
                // The request is cleared even when the Guide call threw, so it is not tried again
                // until something triggers it anew.
                flag_openStorageSelector = -1;
                setDelay(30);
            }
            return ret;
        }

        void CallbackStorageDeviceSelectorEnv(IAsyncResult ar)
        {
            storageDeviceEnv = Guide.EndShowStorageDeviceSelector(ar);
            // Either device filled first also fills in the other when that one is still null.
            if (storageDeviceQC == null)
                storageDeviceQC = storageDeviceEnv;

            StorageContainer container = openStorageContainer(storageDeviceEnv);
            if (container != null)
            {
                // The file name includes the gamer tag, so each signed-in gamer and the no-gamer
                // case have separate settings files.
                string path = Path.Combine(container.Path, gamerTag + ENVNAME);
                loadEnvFile(path);
                container.Dispose();
            }
            setDelay(30);
        }

        void CallbackStorageDeviceSelectorQC(IAsyncResult ar)
        {
            storageDeviceQC = Guide.EndShowStorageDeviceSelector(ar);
            if (storageDeviceEnv == null)
                storageDeviceEnv = storageDeviceQC;

            bool isLoad = false;
            // A missing or disconnected device clears the slot list instead of reading it.
            if ((storageDeviceQC != null) && storageDeviceQC.IsConnected)
            {
                loadQCIndex();
                isLoad = true;
            }

            if (!isLoad)
            {
                QC.init();
            }
            setDelay(30);
        }

        void CallbackStorageDeviceSelectorLoadQC(IAsyncResult ar)
        {
            storageDeviceQC = Guide.EndShowStorageDeviceSelector(ar);
            if (storageDeviceEnv == null)
                storageDeviceEnv = storageDeviceQC;
            if ((storageDeviceQC != null) && storageDeviceQC.IsConnected)
            {
                // A successful load plays the load sound and closes the QC panel; a failure has
                // already shown the storage error.
                if (loadQC(QC.getSaveIndex()))
                {
                    sound.se_load(audioManager);
                    QC_end();
                }
            }
            setDelay(30);
        }

        void CallbackStorageDeviceSelectorSaveQC(IAsyncResult ar)
        {
            storageDeviceQC = Guide.EndShowStorageDeviceSelector(ar);
            if (storageDeviceEnv == null)
                storageDeviceEnv = storageDeviceQC;
            if ((storageDeviceQC != null) && storageDeviceQC.IsConnected)
            {
                // Writes the current slot using the name stored earlier in saveFileName.
                saveQC(QC.getSaveIndex(), saveFileName);
            }

            setDelay(30);
        }

        StorageContainer openStorageContainer(StorageDevice storageDevice)
        {
            // Returns null for a null device or when OpenContainer throws. A non-null container
            // must be disposed by the caller, which every caller here does.
            StorageContainer container = null;
            if (storageDevice != null)
            {
                try
                {
                    container = storageDevice.OpenContainer(STORAGECONTAINER);
                }
                catch
                {
                    storageDevice = null;
                }
            }
            return container;
        }

        /// <summary>
        /// The read order must match saveEnvFile exactly. Neck is stored before volume, and
        /// language before the three color bytes, so env[3] is read before env[2] and env[7] before
        /// env[4..6]. If the read fails midway, the menu is reset to its initial values, and those
        /// are what setVal is given.
        /// </summary>
        void loadEnvFile(string path)
        {
            // A missing file is created from the current menu values instead, and the menu is left
            // unchanged.
            if (File.Exists(path))
            {
                // Ten entries to match the menu array. Entries 8 and 9 are not in the file, and 9
                // is forced to 0 before setVal.
                int[] env = new int[10];
                using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        try
                        {
                            env[0] = reader.ReadInt32();//bank
                            env[1] = reader.ReadInt32();//guitar tuning  
                            env[3] = reader.ReadInt32();//neck                    
                            env[2] = reader.ReadInt32();//volume
                            env[7] = reader.ReadInt32();//langage
                            env[4] = reader.ReadInt32();//color(R)
                            env[5] = reader.ReadInt32();//color(G)
                            env[6] = reader.ReadInt32();//color(B)
                        }
                        catch
                        {
                            menu.setInitVal();    //失敗時　初期化
                            env = menu.getVal();
                        }
                    }
                }
                env[9] = 0;
                menu.setVal(env);
                init(menu.getVal());     // 初期値セットの呼び出し
            }
            else
            {
                //ファイル作成
                saveEnvFile(menu.getVal(), path);
            }
        }

        void saveEnv()
        {
            int[] val = menu.getVal();
            // Entry 9 is zeroed before saving, though saveEnvFile does not write it.
            val[9] = 0;//flag_del 現在未使用
            // On failure the ENV selector is queued. Its callback then loads the file from the
            // chosen device, or creates it from the menu values if absent.
            if (!saveEnvStorage(val))
            {
                trig_openStorageSelector((int)STORAGE.ENV);
            }
        }

        /// <summary>
        /// Returns false when no container could be opened or the file cannot be written.
        /// </summary>
        bool saveEnvStorage(int[] data)
        {
            bool res = false;
            StorageContainer container = openStorageContainer(storageDeviceEnv);
            if (container != null)
            {
                res = true;
                // Same per-gamer path as CallbackStorageDeviceSelectorEnv, so a save and the next
                // load use one file.
                string path = Path.Combine(container.Path, gamerTag + ENVNAME);
                try
                {
                    saveEnvFile(data, path);
                }
                catch
                {
                    res = false;
                }
                container.Dispose();
            }
            return res;
        }

        void saveEnvFile(int[] data, string path)
        {
            // OpenOrCreate does not truncate, but every write is eight Int32 values (32 bytes), so
            // an existing file is fully overwritten. Exceptions go up to the caller;
            // saveEnvStorage turns them into false.
            using (FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(data[0]);//bank
                    writer.Write(data[1]);//guitar tuning  
                    writer.Write(data[3]);//neck     
                    writer.Write(data[2]);//volume
                    writer.Write(data[7]);//langage
                    writer.Write(data[4]);//color(R)
                    writer.Write(data[5]);//color(G)
                    writer.Write(data[6]);//color(B)
                }
            }
        }

        void showMessageLoad(string name)
        {
            string[] str, str2;
            string[][] inputb;
            str = new string[2] { "Load", "ロード" };
            str2 = new string[2] { "Would you like to load?\n\n" + " File name: " + name,
                                    "読み込みますか？\n\n" + " ファイル名: " + name};
            inputb = new string[2][];
            inputb[0] = new string[2] { "Yes", "No" };
            inputb[1] = new string[2] { "はい", "いいえ" };
            while (Guide.IsVisible) { };
            // Button 0 is Yes, and each message callback acts only on result 0; any other result,
            // including null, does nothing.
            Guide.BeginShowMessageBox(str[language], str2[language], inputb[language], 0, MessageBoxIcon.None, new AsyncCallback(callBackShowMessageLoad), null);
            setDelay(30);
        }

        void showMessageDelete(string name)
        {
            string[] str, str2;
            string[][] inputb;
            str = new string[2] { "Delete", "消去" };
            str2 = new string[2] { "Would you like to delete?\n\n" + " File name:" + name + "\n", 
                                    "このファイルを消去しますか？\n\n" + " ファイル名: " + name + "\n"};
            inputb = new string[2][];
            inputb[0] = new string[2] { "Yes", "No" };
            inputb[1] = new string[2] { "はい", "いいえ" };
            while (Guide.IsVisible) { };
            // The delete confirmation follows the same pattern, with callBackShowMessageDelete
            // acting on Yes.
            Guide.BeginShowMessageBox(str[language], str2[language], inputb[language], 0, MessageBoxIcon.None, new AsyncCallback(callBackShowMessageDelete), null);
            setDelay(30);
        }

        void showMessageSave(string name)
        {
            string[] str, str2;
            string[][] inputb;
            str = new string[2] { "Save", "セーブ" };
            // Shows the slot's current name next to the new one; only saveFileName is written if
            // the user confirms.
            str2 = new string[2] { "Would you like to save?\n\n" + 
                                    " Old file name: "+ QC.getName(QC.getSaveIndex()) +"\n"+
                                    " New file name: "+ name , 
                                    "保存しますか？\n\n" + 
                                    " 旧ファイル: "+ QC.getName(QC.getSaveIndex()) + "\n"+
                                    " 新ファイル: "+ name };
            inputb = new string[2][];
            inputb[0] = new string[2] { "Yes", "No" };
            inputb[1] = new string[2] { "はい", "いいえ" };
            while (Guide.IsVisible) { };
            Guide.BeginShowMessageBox(str[language], str2[language], inputb[language], 0, MessageBoxIcon.None, new AsyncCallback(callBackShowMessageSave), null);
            setDelay(30);
        }

        void callBackShowMessageLoad(IAsyncResult ar)
        {
            int? result = Guide.EndShowMessageBox(ar);
            // mode is set back to QC first, so the panel stays active after the dialog, whatever
            // the answer.
            mode = MODE.QC;
            if (result == 0)
            {
                if (loadQC(QC.getSaveIndex()))
                {
                    sound.se_load(audioManager);
                    QC_end();
                }
            }
            setDelay(30);
        }

        void callBackShowMessageSave(IAsyncResult ar)
        {
            int? result = Guide.EndShowMessageBox(ar);
            mode = MODE.QC;
            if (result == 0)
            {
                // Writes to the slot selected now, using the name validated in the keyboard
                // callback.
                saveQC(QC.getSaveIndex(), saveFileName);
            }
            setDelay(30);
        }

        void callBackShowMessageDelete(IAsyncResult ar)
        {
            int? result = Guide.EndShowMessageBox(ar);
            mode = MODE.QC;
            if (result == 0)
            {
                // The panel's entry is cleared only after the file deletion succeeded.
                if (deleteQC(QC.getSaveIndex()))
                {
                    QC.deleteIndex(QC.getSaveIndex());
                }
            }
            setDelay(30);
        }

        void QC_end()
        {
            // Closes the panel and returns input to normal handling after a 30-frame pause.
            QC.End();
            mode = MODE.NORMAL;
            setDelay(30);
        }

        void loadQCIndex()
        {
            // The list is cleared first, so a failed container open leaves it empty while the
            // selector is queued.
            QC.init();
            StorageContainer container = openStorageContainer(storageDeviceQC);
            if (container != null)
            {
                // Base path only; loadQCFileName and loadQCFileTime append the slot number, so
                // slot 3 reads QCNAME followed by "3".
                string path = Path.Combine(container.Path, QCNAME);
                QC.setFileNameAll(loadQCFileName(path));
                QC.setFileTimeAll(loadQCFileTime(path));
                container.Dispose();
            }
            else
            {
                trig_openStorageSelector((int)STORAGE.QC);
            }
        }

        /// <summary>
        /// Loads slot index into a new array cleared to -1, and copies it over every quick chord
        /// only when the load succeeds, so a failed load keeps the current chords. Chord names are
        /// rebuilt from gen even when loading fails.
        /// </summary>
        bool loadQC(int index)
        {
            bool res = true;
            // Pre-filled with −1, so rows missing from a short or broken file load as empty
            // positions.
            int[, ,] data = new int[(int)BOX.PAGE, (int)BOX.NUM, (int)GEN.NUM];
            for (int i = 0; i < (int)BOX.PAGE; i++)
            {
                for (int j = 0; j < (int)BOX.NUM; j++)
                {
                    for (int k = 0; k < (int)GEN.NUM; k++)
                    {
                        data[i, j, k] = -1;
                    }
                }
            }
            if (!loadQCStorage(index, ref data))
            {
                showStorageError();
                res = false;
            }
            else
            {
                // Copies element by element in row-major order, so chordDefine.getData() must hold
                // an int array of at least this many elements.
                Array.Copy(data, chordDefine.getData(), data.Length);
            }

            // Names are rebuilt from gen, not from the loaded array.
            chordDefine.setNameAll(gen);
            return res;
        }


        bool loadQCStorage(int index, ref int[, ,] data)
        {
            bool ret = false;
            StorageContainer container = openStorageContainer(storageDeviceQC);
            if (container != null)
            {
                // true means only that the container opened. A missing file or an unknown version
                // still returns true and leaves data as passed in.
                ret = true;
                // Slot files are named QCNAME plus the index, without the gamer tag, so all gamers
                // on a device share them.
                string path = Path.Combine(container.Path,
                    string.Format(QCNAME + "{0}", index));
                if (File.Exists(path))
                {
                    using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(stream))
                        {
                            int ver = 0;
                            // Only version 0 is parsed. Any other leading int leaves the slot name
                            // and data untouched. A file too short for the version reads as
                            // version 0, whose reader reports it as "**BrokenFile".
                            try
                            {
                                ver = reader.ReadInt32();//version
                            }
                            catch
                            {
                            }
                            string str;
                            switch (ver)
                            {
                                case 0:
                                    {
                                        str = loadQCFileVer0(reader, ref data);
                                        QC.setName(index, str);
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                }
                container.Dispose();
            }
            return ret;
        }

        string loadQCFileVer0(BinaryReader reader, ref int[, ,] data)
        {
            int count = 0;
            int i = 0, j = 0, k = 0;
            string readname = "";
            int max = 0;

            try
            {
                // Header: name, then the row count. A truncated header or a name that fails
                // get_okstring yields "**BrokenFile" and no rows.
                readname = reader.ReadString();
                max = reader.ReadInt32();
            }
            catch
            {
                return "**BrokenFile";
            }
            if (!get_okstring(readname)) return "**BrokenFile";

            // max counts rows, and each row ends with byte 254. With max 0 or less, no rows are
            // read and the name is still returned.
            while (count < max)
            {
                byte tmp;
                try
                {
                    while (true)
                    {
                        tmp = reader.ReadByte();
                        // Worked case: bytes 3, 2, 0, 255, 1, 0, 254 fill data[0,0,*] with 3, 2,
                        // 0, −1, 1, 0 and then move to row 1 of the same page.
                        if (tmp == 254)
                        {
                            k = 0;
                            j++;
                            if (j >= (int)BOX.NUM)
                            {
                                j = 0;
                                i++;
                                // Past the last page, count is set to max so the outer loop stops
                                // even if max promised more rows.
                                if (i >= (int)BOX.PAGE)
                                {
                                    count = max;
                                }
                            }
                            break;
                        }
                        // Bytes past GEN.NUM in one row are read and dropped, and 255 is stored as
                        // −1.
                        if (k < (int)GEN.NUM)
                            data[i, j, k] = (tmp != 255 ? tmp : -1);
                        k++;
                    }
                    count++;
                }
                catch
                {
                    // End of stream or any other read error keeps the rows read so far and still
                    // returns the name.
                    break;
                }
            }
            return readname;
        }

        string[] loadQCFileName(string path)
        {
            string[] tmp = new string[(int)QCSAVE.NUM];
            for (int i = 0; i < (int)QCSAVE.NUM; i++)
            {
                string path2 = string.Format(path + "{0}", i);
                // A slot without a file gets an empty name.
                tmp[i] = "";
                if (File.Exists(path2))
                {
                    using (FileStream stream = File.Open(path2, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(stream))
                        {
                            try
                            {
                                // The version is skipped, not checked, so any file whose name
                                // reads and passes get_okstring is listed.
                                int ver = reader.ReadInt32();
                                tmp[i] = reader.ReadString();
                            }
                            catch
                            {
                                tmp[i] = "**BrokenFile";
                            }
                        }
                    }
                    if (!(get_okstring(tmp[i])))
                    {
                        tmp[i] = "**BrokenFile";
                    }
                }
            }
            return tmp;
        }

        DateTime[] loadQCFileTime(string path)
        {
            DateTime[] tmp = new DateTime[(int)QCSAVE.NUM];
            for (int i = 0; i < (int)QCSAVE.NUM; i++)
            {
                string path2 = string.Format(path + "{0}", i);
                if (File.Exists(path2))
                {
                    // Slots without a file keep default(DateTime), which is DateTime.MinValue.
                    tmp[i] = File.GetLastWriteTime(path2);
                }
            }
            return tmp;
        }

        bool saveQC(int index, string name)
        {
            bool res = true;
            // Filled by saveQCStorage from the file's last write time.
            DateTime date = new DateTime();
            int[, ,] data = chordDefine.getData();
            if (saveQCStorage(index, data, name, ref date))
            {
                // The panel is updated only after a successful write; a failure shows the storage
                // error, whose callback closes the panel.
                QC.setFileName(name);
                QC.setFileTime(date);
                sound.se_save(audioManager);
            }
            else
            {
                showStorageError();
                res = false;
            }
            return res;
        }

        /// <summary>
        /// Writes one slot file in the format loadQCFileVer0 reads. That is int version 0, the
        /// name, int 35, then 5×7 rows of 6 bytes, each row followed by 254. The total body is 35 ×
        /// 7 = 245 bytes after the header. Returns false when the container cannot be opened or the
        /// file cannot be written.
        /// </summary>
        bool saveQCStorage(int index, int[, ,] data, string name, ref DateTime date)
        {
            bool ret = false;
            StorageContainer container = openStorageContainer(storageDeviceQC);
            if (container != null)
            {
                string path = Path.Combine(container.Path,
                    string.Format(QCNAME+"{0}", index));
                ret = true;
                try
                {
                    // OpenOrCreate does not truncate. Bytes left past a shorter new file are never
                    // read, because the loader stops once it has read the 35 rows.
                    using (FileStream stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.Write))
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            writer.Write(0);//ver0
                            writer.Write(name);
                            writer.Write(35);//5*7 = 35行分、各行6弦+区切り(254)
                            for (int i = 0; i < (int)BOX.PAGE; i++)
                            {
                                for (int j = 0; j < (int)BOX.NUM; j++)
                                {
                                    for (int k = 0; k < (int)GEN.NUM; k++)
                                    {
                                        byte tmp;
                                        // −1 is written as 255, which loadQCFileVer0 maps back to
                                        // −1.
                                        if (data[i, j, k] != -1)
                                        {
                                            tmp = (byte)data[i, j, k];
                                        }
                                        else
                                        {
                                            tmp = 255;
                                        }
                                        writer.Write(tmp);//ver0
                                    }
                                    writer.Write((byte)254);//ver0
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // A device removed or full mid-write fails the save.
                    ret = false;
                }
                // Read even when the write failed, since it runs after the catch.
                date = File.GetLastWriteTime(path);
                container.Dispose();
            }
            return ret;
        }

        bool deleteQC(int index)
        {
            bool res = true;
            if (!deleteQCStorage(index))
            {
                showStorageError();
                res = false;
            }
            return res;
        }

        bool deleteQCStorage(int index)
        {
            bool ret = false;
            StorageContainer container = openStorageContainer(storageDeviceQC);
            if (container != null)
            {
                ret = true;
                string path = Path.Combine(container.Path,
                    string.Format(QCNAME + "{0}", index));
                try
                {
                    // A slot with no file still counts as a successful delete.
                    if (File.Exists(path))
                        File.Delete(path);
                }
                catch
                {
                    ret = false;
                }
                container.Dispose();
            }
            return ret;
        }

        void showMessageTrial()
        {
            string[] str, str2;
            str = new string[2]{"Message",
        "メッセージ"};
            str2 = new string[2]{"This function can't be used in the trial version.",
        "体験版では、この機能は使えません。\n" };
            while (Guide.IsVisible) { };
            // No callback is given, so mode and the QC panel stay as they are when the message
            // closes.
            Guide.BeginShowMessageBox(str[language], str2[language], new String[1] { "OK" }, 0,
                    MessageBoxIcon.Warning, null, null);
            setDelay(30);
        }

        void showStorageError()
        {
            string[] str, str2;
            str = new string[2] {"Error",
        "エラー"};
            str2 = new string[2]{"Storage Device Error",
        "ストレージ・デバイス・エラー"};
            while (Guide.IsVisible) { };
            // Its callback closes the QC panel once the message is dismissed.
            Guide.BeginShowMessageBox(str[language], str2[language], new String[1] { "OK" }, 0,
                    MessageBoxIcon.Error, new AsyncCallback(callBackShowStorageError), null);
            setDelay(30);
        }

        void callBackShowStorageError(IAsyncResult ar)
        {
            QC_end();
            setDelay(30);
        }

        void showMessageFilenameError()
        {
            string[] str, str2;
            str = new string[2]{"Filename Error",
            "ファイル名エラー"};
            str2 = new string[2]{"Illegal Filename.",
            "ファイル名が不正です。"};
            while (Guide.IsVisible) { };
            // Its callback reopens the keyboard, so a bad name loops back to input until the user
            // enters a valid one or cancels.
            Guide.BeginShowMessageBox(str[language], str2[language], new String[1] { "back" }, 0,
                    MessageBoxIcon.None, new AsyncCallback(callBackShowMessageFilenameError), null);
            setDelay(10);
        }

        void callBackShowMessageFilenameError(IAsyncResult ar)
        {
            trig_openKeyBoardInput();
            setDelay(10);
        }


        void trig_openKeyBoardInput()
        {
            // Consumed by phase_main, which calls openKeyBoardInput on the next frame.
            flag_openKeyBoardInput = true;
        }


        void openKeyBoardInput()
        {
            if (!Guide.IsVisible)
            {
                string[] content, description;
                content = new string[2] {"Save  - Quick Chord ", 
                    "保存  -クイックコード"};
                description = new string[2]{"Input file name. \n (within 15 characters, \n  only A-Z/ a-z/ 0-9/ @/ _ / -/ ./)",
                    "ファイル名を入力して下さい。\n (15文字以内、A-Z/ a-z/ 0-9/ @/ _ / -/ ./ のみ)"};
                // Cleared before the Guide call; the catch sets it again so the keyboard is
                // retried on a later frame.
                flag_openKeyBoardInput = false;
                try
                {
                    // The default text is the slot's current name with '*' trimmed from both ends,
                    // so "*none" shows as "none".
                    Guide.BeginShowKeyboardInput(
                        keyboard_PlayerIndex,
                        content[language],
                        description[language],
                        QC.getName(QC.getSaveIndex()).Trim('*'),
                        new AsyncCallback(CallbackShowKeyBoardInput), null);
                    setDelay(10);
                }
                catch
                {
                    flag_openKeyBoardInput = true;
                }
            }
        }

        void CallbackShowKeyBoardInput(IAsyncResult ar)
        {
            string input = Guide.EndShowKeyboardInput(ar);

            if (input != null)
            {
                // Input is cut to its first 15 characters, so "abcdefghijklmnopq" becomes
                // "abcdefghijklmno" before validation.
                if (input.Length > 15)
                {
                    input = input.Remove(15, input.Length - 15);
                }
                if (get_okstring(input))
                {
                    saveFileName = input;
                    showMessageSave(input);
                }
                else
                {
                    showMessageFilenameError();
                }
            }
            else
            {
                // Cancel returns null and keeps the QC panel active without saving.
                mode = MODE.QC;
            }
            setDelay(30);
        }

        bool get_okstring(string str)
        {
            // null is rejected, while an empty string passes. Only ASCII letters, digits, '_',
            // '-', '@', '.' and space are allowed, so "song 2" passes and "a/b" fails.
            if (str == null) return false;
            bool ret = true;
            for (int i = 0; i < str.Length; i++)
            {
                if (((str[i] < 'a') || (str[i] > 'z')) &&
                    ((str[i] < 'A') || (str[i] > 'Z')) &&
                    ((str[i] < '0') || (str[i] > '9')) &&
                    ((str[i] != '_') && (str[i] != '-') && (str[i] != '@') && (str[i] != '.') && (str[i] != ' ')))
                {
                    ret = false;
                }
            }
            return ret;
        }
    }
}
