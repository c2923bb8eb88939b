/*
 * Keeps five metronome settings in val, indexed by METRO, with matching min and max arrays, and
 * draws a settings window plus a separate launch button. left/right move kind across the settings,
 * and Down/Up step val[kind] within its bounds, returning false at a limit. tap1 estimates a tempo
 * from four taps timed with GameTime and writes it into val[2]. open/close control whether Draw
 * shows the window, begin/end only switch the Start/Stop caption, and Update refreshes onCursor
 * for the button drawn by drawBtn. getValue returns the array itself, so changes a caller makes to
 * it change this object.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace vguitar
{
    /// <summary>
    /// メトロノームウィンドウ
    /// </summary>
    class cMetro
    {
        const int drawx = 170;     // 描画位置X
        const int drawy = 150;     // 描画位置Y
        const int drawspan = 50;   // ボタン描画間隔
        /// <summary>
        /// Indexed by kind: cx1 is each setting's highlight x offset from drawx and cx2 its width,
        /// so each array needs one entry per METRO value (five here).
        /// </summary>
        readonly int[] cx1 = { 0, 105, 245, 385, 700 };
        readonly int[] cx2 = { 70, 70, 105, 280, 70 };
        const int fx = 35;        // 値とボタン間隔

        const int btnx = 860;
        const int btny = 630;
        const int btnw = 215;
        /// <summary>
        /// Launch button rectangle, shared by getOnCursor and drawBtn so the hover area matches
        /// what is drawn.
        /// </summary>
        const int btnh = 52;


        // コンテンツの読み込みに必要
        ContentManager content;

        // 画像
        Texture2D tex_back;
        Texture2D tex_panel;       // 半透明のパネル
        Texture2D tex_panel_add;   // 青のパネル
        Texture2D tex_chord_bg;    // 背景

        // ボタン画像
        Texture2D tex_a;
        Texture2D tex_b;
        Texture2D tex_y;
        Texture2D tex_x;


        /// <summary>
        /// kind starts at 0, the first setting.
        /// </summary>
        int kind;         // 何番目が選択されているか

        // 各メトロノームの値
        int[] val;
        int[] max;
        int[] min;

        int curX;         // カーソルのx地
        int curY;         // カーソルのy地
        bool openMetro;   // 開いているか
        public bool onCursor;   // カーソルが上にのってるか

        // タップ関連
        int tapCount;
        double tapAvarageTime;
        /// <summary>
        /// tapOldTime starts at 0, so the first interval measures from game start; it is discarded
        /// because tapCount is 0 then.
        /// </summary>
        double tapOldTime;


        string[,] inst;


        // そのほか
        bool playState;

        public cMetro(IServiceProvider serviceProvider)
        {
            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";

            // Index meanings as drawn: 0 beats, 1 exponent of the note value shown as 2^val[1] (2
            // gives 4), 2 tempo, 3 tone index into inst, 4 volume; the defaults display as 4/4 at
            // 120.
            val = new int[(int)METRO.MAX] { 4, 2, 120, 2, 7 };
            min = new int[(int)METRO.MAX] { 1, 0, 30, 0, 0 };
            max = new int[(int)METRO.MAX] { 16, 4, 500, 2, 10 };
        }

        public void LoadContent()
        {
            // 表
            tex_back = content.Load<Texture2D>(@"img/btn/xboxControllerBack");
            tex_a = content.Load<Texture2D>(@"img/btn/xboxControllerButtonA");
            tex_b = content.Load<Texture2D>(@"img/btn/xboxControllerButtonB");
            tex_y = content.Load<Texture2D>(@"img/btn/xboxControllerButtonY");
            tex_x = content.Load<Texture2D>(@"img/btn/xboxControllerButtonX");
            tex_panel = content.Load<Texture2D>(@"img/chord1_panel");
            tex_panel_add = content.Load<Texture2D>(@"img/chord1_panel_add");
            tex_chord_bg = content.Load<Texture2D>(@"img/chord1_bg");
        }

        public void open()
        {
            openMetro = true;
        }

        public void close()
        {
            openMetro = false;
        }

        public void begin()
        {
            playState = true;
        }

        public void end()
        {
            playState = false;
        }

        public bool left()
        {
            if (kind <= 0) return false;
            kind--;
            return true;
        }

        public bool right()
        {
            if (kind >= (int)METRO.MAX - 1) return false;
            kind++;
            return true;
        }


        public bool Down()
        {
            if (val[kind] <= min[kind]) return false;
            val[kind]--;
            return true;
        }

        public bool Up()
        {
            if (val[kind] >= max[kind]) return false;
            val[kind]++;
            return true;
        }

        public int[] getValue()
        {
            return val;
        }

        public void tap1(GameTime gameTime)
        {

            double tap;
            // タップタップの時間をとる
            tap = gameTime.TotalGameTime.TotalMilliseconds - tapOldTime;

            // 平均時間を求める
            if (tapCount == 0) // 1回目はとれないので平均時間は0
            {
                tapAvarageTime = 0;
            }
            else if (tapCount == 1) // 2回目はカウント間隔の時間を平均時間とする
            {
                tapAvarageTime = tap;
            }
            else //3回目以降はタップを押している人の平均とする
            {
                // If the new interval is outside half to 1.5 times the ratio test (e.g. average
                // 500 ms, tap 1200 ms gives about 0.42), tapCount resets. The average is still
                // updated, and the increment below makes this tap count as the first, so the next
                // tap replaces the average.
                double n = (tapAvarageTime / tap);
                // 時間が1.5倍はなれていれば最初からやり直し
                if (n < 0.5 || n > 1.5)
                {
                    tapCount = 0;
                }
                tapAvarageTime += tap; // 平均時間は新しいタップが入る毎に平均をとる
                // Each new interval gets half the weight, e.g. (500 + 520) / 2 = 510 ms.
                tapAvarageTime /= 2;
            }

            // 時間を更新
            tapOldTime = gameTime.TotalGameTime.TotalMilliseconds;

            // 4回タップでTempoを上書き
            tapCount++;
            // Reached on the fourth counted tap, after three intervals; tapCount then restarts at
            // 0.
            if (tapCount == 4)
            {
                // The beat interval is scaled to quarter-note BPM by 4/2^val[1]. For example,
                // val[1]=2 (quarter note) and an average of 500 ms gives 60000*1/500 = 120.
                val[2] = (int)(60000.0 * (4.0 / Math.Pow(2, val[1])) / tapAvarageTime);
                // The tempo is kept within min[2] and 500, as Down and Up keep it.
                if (val[2] > 500) val[2] = 500;
                if (val[2] < min[2]) val[2] = min[2];
                tapCount = 0;
            }
        }


        public int getCurX()
        {
            // Anchor for a marker under the selected setting, e.g. kind 2 gives 170 + 245 - 30 =
            // 385; the y value is fixed at 310.
            return drawx + cx1[kind] - 30;
        }

        public int getCurY()
        {
            return 310;
        }

        bool getOnCursor()
        {
            // Strict bounds: x 861..1074 and y 631..681 count as over the button.
            if (curX > btnx && curX < btnx + btnw && curY > btny && curY < btny + btnh)
            {
                return true;
            }
            return false;
        }

        public void Update(int x, int y)
        {
            curX = x;
            curY = y;
            onCursor = getOnCursor();
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Begin/End run even while the window is closed.
            if (openMetro) drawMetro(spriteBatch);
            spriteBatch.End();
        }

        // メトロを表示させる画面
        void drawMetro(SpriteBatch spriteBatch)
        {

            // 背景
            spriteBatch.Draw(tex_panel, new Rectangle(drawx, drawy, 900, 400), new Color(0x50, 0x50, 0x50, 0xdc));


            // Metro
            string[] draw = new string[2] { "Metronome", "メトロノーム" };
            Game1.drawString(spriteBatch, 2, draw, new Vector2(200, 180), Color.White, Color.Black);

            // 背景
            spriteBatch.Draw(tex_panel_add, new Rectangle(drawx + cx1[kind] + 58, 303, cx2[kind] + 4 , 60), Color.White);

            // 変更する値の表示
            draw = new string[2] { "Time              Tempo      Tone                    Volume", "拍子              テンポ     音色                    音量" };
            Game1.drawString(spriteBatch, 0, draw, new Vector2(228, 270), Color.White, Color.Green);
            // val[1] is printed as the power of two it encodes, val[3] is left out here because
            // the tone is drawn as a name below, and val[4] is the volume.
            draw[0] = string.Format("{0,2}/{1,2}  {2,3}          {3,2}", val[0], Math.Pow(2, val[1]) , val[2], val[4]);
            Game1.drawString_com(spriteBatch, 3, draw[0], new Vector2(230, 300), Color.White, Color.Blue);

            // 音色名
            inst = new string[2, 3] { {"Drums", "Digital", "Analog" }, { "ドラム", "デジタル", "アナログ" } };
            draw[0] = inst[0, val[3]];
            draw[1] = inst[1, val[3]];
            Game1.drawString(spriteBatch, 3, draw, new Vector2(615, 300), Color.White, Color.Blue);


            // 各ボタン表示
            if ( !playState ) draw = new string[2] { "Start", "開始" };
            else draw = new string[2] { "Stop", "停止" };
            spriteBatch.Draw(tex_a, new Rectangle(570, 450, drawspan, drawspan), Color.White);
            Game1.drawString(spriteBatch, 2, draw, new Vector2(625, 450), Color.White, Color.Black);
            
            draw = new string[2] { "Close", "戻る" };
            spriteBatch.Draw(tex_b, new Rectangle(770, 450, drawspan, drawspan), Color.White);
            Game1.drawString(spriteBatch, 2, draw, new Vector2(825, 450), Color.White, Color.Black);


            // タップテンポ
            draw = new string[2] { "Tap Tempo", "タップテンポ" };
            spriteBatch.Draw(tex_y, new Rectangle(490, 380, 30, 30), Color.White);
            Game1.drawString(spriteBatch, 0, draw, new Vector2(525, 380), Color.White, Color.Black);

        }

        public void drawBtn(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Drawn at the same rectangle getOnCursor tests, at alpha 170.
            spriteBatch.Draw(tex_panel, new Rectangle(btnx, btny, btnw, btnh), new Color(0x0, 0x0, 0x5a, 170));
            spriteBatch.Draw(tex_back, new Rectangle(btnx + 10, btny + 10, 40, 40), Color.White);
            string[] sb = new string[2] { " Metronome", "メトロノーム" };
            Game1.drawString(spriteBatch, 0, sb, new Vector2(915, 643), Color.White, new Color(0x50, 0x50, 0x50));
            spriteBatch.End();
        }
    }
}
