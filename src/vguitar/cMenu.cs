/*
 * Runs the options screen. kind is the highlighted row, and val holds, for each row, the index of
 * its chosen value. str[language][row] keeps the row label at entry 0 and the choices from entry 1
 * on, so a row has one fewer choice than its length; Right, setVal and drawMenu all rely on this.
 * Up and Down move between rows and step over the trial row unless the last Update reported a
 * trial, while Left and Right change the chosen value. Callers read settings through getVal,
 * getGuitarKindString and setColor, and Draw shows the panel only between Start and End.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Globalization;


namespace vguitar
{
    class cMenu
    {
        /// <summary>
        /// Layout of the menu panel; drawspan also sets the 50 px spacing between rows.
        /// </summary>
        const int drawx = 30;
        const int drawy = 20;
        const int draww = 1180;
        const int drawh = 650;
        const int drawspan = 50;

        /// <summary>
        /// Bounds of the on-screen option button, used by getOnCursor and drawBtn.
        /// </summary>
        const int btnx = 1080;
        const int btny = 630;
        const int btnw = 150;
        const int btnh = 52;

        ContentManager content;
        Texture2D tex_b;
        Texture2D tex_start;
        Texture2D tex_panel;
        Texture2D tex_panel_add;
        Texture2D tex_chord_bg;

        /// <summary>
        /// Index of the highlighted menu row.
        /// </summary>
        private int kind;
        /// <summary>
        /// Sound names for each guitar choice, indexed by val[0] in the same order as the choices
        /// in str[*][0].
        /// </summary>
        private string[] se_guitar = { "se_gt_clean", "se_gt_chorus", "se_gt_jazz", "se_gt_jazzc", "se_gt_crunch", "se_gt_heavy", "se_gt_tremolo", "se_gt_acoustic" };
        bool openMenu;
        bool isTrial;
        int curX;
        int curY;
        public bool onCursor;
        int[] val = new int[(int)MENU.NUM];   //　0:ギター種類 1:チューニング 2:音量 3:ネック 4:R 5:G 6:B 7:言語　8:完全版ボタン　9:終了ボタン   
        /// <summary>
        /// Indexed [language][row][entry]; the language is chosen by val[7].
        /// </summary>
        string[][][] str = new string[2][][] ;
        // The values the constructor starts with, which setInitVal restores.
        int[] initVal;

        public cMenu(IServiceProvider serviceProvider)
        {
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";

            str[0] = new string[(int)MENU.NUM][];
            str[1] = new string[(int)MENU.NUM][];

            str[0][0] = new string[] { "Guitar", "Clean Guitar", "Chorus Guitar", "Jazz Guitar", "Jazz Chorus Guitar", "Crunch Guitar", "Heavy Guitar",   "Tremolo Guitar",    "Acoustic Guitar" };
            str[1][0] = new string[] { "ギター", "クリーン・ギター", "コーラス・ギター", "ジャズ・ギター", "ジャズコーラス・ギター", "クランチ・ギター", "ヘビー・ギター", "トレモロ・ギター", "アコースティック・ギター" };

            str[0][1] = new string[] { "Tuning", "Standard", "Open D", "Open E", "Open G", "Open A", "Open B", "Half Step Down", "Whole Step Down", "Drop D", "DADGAD" };
            str[1][1] = new string[] { "チューニング", "標準", "オープン D", "オープン E", "オープン G", "オープン A", "オープン B", "ハーフ・ステップ・ダウン", "ホール・ステップ・ダウン", "ドロップ D", "DADGAD" };

            str[0][2] = new string[] { "Volume (0-10)", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10"};
            str[1][2] = new string[] { "音量 (0-10)", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" };

            str[0][4] = new string[] { "BG Color R (0-7)" ,"0", "1", "2", "3", "4", "5", "6", "7"  };
            str[1][4] = new string[] { "背景色 赤 (0-7)", "0", "1", "2", "3", "4", "5", "6", "7" };

            str[0][5] = new string[] { "         G (0-7)","0", "1", "2", "3", "4", "5", "6", "7" }; 
            str[1][5] = new string[] { "       緑 (0-7)", "0", "1", "2", "3", "4", "5", "6", "7" }; 

            str[0][6] = new string[] { "         B (0-7)","0", "1", "2", "3", "4", "5", "6", "7"  };
            str[1][6] = new string[] { "       青 (0-7)", "0", "1", "2", "3", "4", "5", "6", "7" };

            str[0][7] = new string[] { "Language(言語)", "English(英語)", "日本語(Japanese)" };
            str[1][7] = new string[] { "言語(Language)", "English(英語)", "日本語(Japanese)" };

            str[0][3] = new string[] { "Neck ", "Maple", "Mahogany" };
            str[1][3] = new string[] { "ネック", "メイプル", "マホガニー" };

            str[0][8] = new string[] { "Unlock Full ver.", "" };
            str[1][8] = new string[] { "完全版を購入する", "" };

            str[0][9] = new string[] { "Exit (back to Dashboard)",""};
            str[1][9] = new string[] { "終了 (ダッシュボードへ戻る)","" };



            // Defaults: background 3/4/2, the first guitar and tuning, and volume 7. The language
            // stays 0 (English) unless the culture is Japanese, because a new int array starts at
            // 0.
            val[4] = 3;
            val[5] = 4;
            val[6] = 2;
            val[0] = 0;
            val[1] = 0;
            val[2] = 7;
            val[3] = 0;
            if (System.Globalization.CultureInfo.CurrentCulture.Name == "ja-JP")
            {
                val[7] = 1;
            }
            // Cloned so that later edits to val leave the defaults intact.
            initVal = (int[])val.Clone();

        }

        public void LoadContent()
        {

            tex_start = content.Load<Texture2D>("img\\btn\\xboxControllerStart");
            tex_b = content.Load<Texture2D>("img\\btn\\xboxControllerButtonB");
            tex_panel = content.Load<Texture2D>("img\\chord1_panel");
            tex_panel_add = content.Load<Texture2D>("img\\chord1_panel_add");
            tex_chord_bg = content.Load<Texture2D>("img\\chord1_bg");

        }

        public void Start()
        {
            openMenu = true;
            // Clears the 1000 marker that getVal may have left on the exit row.
            val[(int)MENU.EXIT] = 0;
        }

        public void End()
        {
            openMenu = false;
        }


        public bool Up()
        {
            bool moved = false;
            if (kind > 0)
            {
                kind--;
                moved = true;
            }
            // The trial row is hidden outside trial mode, so the cursor steps past it; moved still
            // reports the first step.
            if (!isTrial && kind == (int)MENU.TRIAL)
            { 
                kind--;
            }
            return moved;
        }

        public bool Down()
        {
            bool moved = false;
            // Stops at the exit row.
            if (kind < (int)MENU.EXIT)
            {
                kind++;
                moved = true;
            }
            if (!isTrial && kind == (int)MENU.TRIAL)
            {
                kind++;
            }
            return moved;
        }

        public bool Left()
        {
            bool moved = false;
            if (val[kind] > 0)
            {
                val[kind]--;
                moved = true;
            }
            return moved;
        }

        public bool Right()
        {
            bool moved = false;
            // Entry 0 is the label, so the highest value index is Count - 2. For example, Neck has
            // 3 entries and allows 0 or 1, and the exit row has 2 entries and cannot go above 0.
            if (val[kind] < str[0][kind].Count()-1-1)
            {
                val[kind]++;
                moved = true;
            }
            return moved;
        }

        public void setInitVal()
        {
            for (int i = 0; i < (int)MENU.NUM; i++)
            {
                val[i] = initVal[i];
            }
        }

        public string getGuitarKindString()
        {
            return se_guitar[val[0]];
        }

        /// <summary>
        /// Returns the live array. When the exit row is highlighted it first writes 1000 into that
        /// row's value as a marker, which Start clears.
        /// </summary>
        public int[] getVal()
        {

            if (kind == (int)MENU.EXIT)
            {
                val[(int)MENU.EXIT] = 1000;
            }
            return val;
        }

        public void setVal(int[] data)
        {
            for (int i = 0; i < (int)MENU.NUM; i++)
            {
                // Any value that is not below the row's choice count falls back to 0; for example,
                // a stored neck value of 2 against 2 choices becomes 0. data needs at least
                // MENU.NUM entries.
                val[i] = data[i] < str[0][i].Count() - 1 ? data[i] : 0;
            }
        }
            

        public bool isExitA()
        {
            bool ret = false;
            if (kind == (int)MENU.EXIT)
            {
                ret = true;
            }
            return ret;
        }

        public int getCurX()
        {
            // Fixed pointer position over the highlighted row; for example, kind 2 gives y 203.
            return 530;
        }

        public int getCurY()
        {
            return 103 + kind * drawspan;
        }

        public int getKind()
        {
            return kind;
        }

        private bool getOnCursor()
        {
            // Strict bounds of the option button rectangle that drawBtn draws.
            if (this.curX > btnx && this.curX < btnx + btnw && this.curY > btny && this.curY < btny + btnh)
            {
                return true;
            }
            return false;
        }

        public Color setColor()
        {
            // Maps each 0-7 setting to 59-255 in steps of 28; for example, R 3 gives 143 and 7
            // gives 255.
            Color color1 = new Color((byte)(val[4] * 28 + 59), (byte)(val[5] * 28 + 59), (byte)(val[6] * 28 + 59));
            return color1;
        }

        public void Update(int x, int y, bool trial)
        {
            // Stores the trial flag that Up and Down use to skip the trial row.
            isTrial = trial;
            this.curX = x;
            this.curY = y;
            this.onCursor = this.getOnCursor ();
        }

        public void Draw(SpriteBatch spriteBatch)
        {

            spriteBatch.Begin();

            if (openMenu)
            {
                drawMenu(spriteBatch);
            }
 
            spriteBatch.End();
        }


        private void drawMenu(SpriteBatch spriteBatch)
        {

            spriteBatch.Draw(tex_panel, new Rectangle(drawx, drawy, draww, drawh), new Color(80, 80, 80, 220));


            String[] tmp = {"Option", "設定"};

            // val[7] picks the language for the title, the rows and the Back label.
            Game1.drawString_com(spriteBatch, 2, tmp[val[7]], new Vector2(80, 50), Color.White, Color.Black);


            if (str != null)
            {
                for (int i = 0; i < (int)MENU.NUM; i++)
                {
                    // The trial row is drawn only in trial mode, matching the cursor skip in Up
                    // and Down.
                    if (isTrial || i != (int)MENU.TRIAL)
                    {
                        if (i == kind)
                        {
                            // The exit row label is longer, so its highlight is wider.
                            int addWidth = i == (int)MENU.EXIT ? 800 : 450;
                            spriteBatch.Draw(tex_panel_add, new Rectangle(110, 120 + i * drawspan, addWidth, 48  ), new Color(255, 255, 255, 200));
                        }


                        Color tmpColor = i == (int)MENU.EXIT ? Color.Red : Color.Green;
                        Game1.drawString_com(spriteBatch, 2, str[val[7]][i][0], new Vector2(130, 120 + i * drawspan), Color.White, tmpColor);
                        // Value text is drawn only when an entry exists for it. The exit row at 0
                        // shows its empty entry, and after getVal sets it to 1000 nothing is
                        // drawn.
                        if (val[i] < str[val[7]][i].Count() - 1)
                        {
                            Game1.drawString_com(spriteBatch, 2, str[val[7]][i][val[i] + 1], new Vector2(630, 120 + i * drawspan), Color.White, Color.Blue);
                        }
                    }
                }
            }

            spriteBatch.Draw(tex_b, new Rectangle(1015, 568, drawspan, drawspan), Color.White);
            String[] tmp2 = { "Back", "戻る"}; 
            Game1.drawString_com(spriteBatch, 2, tmp2[val[7]], new Vector2(1070, 568), Color.White, Color.Blue);
        }

        public void drawBtn(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(tex_panel,new Rectangle(btnx,btny,btnw, btnh), new Color(0,0,90,170));
            spriteBatch.Draw(tex_start, new Rectangle(1090, 640, 40, 40), Color.White);
            string[] tmp = { "option", " 設定" };
            Game1.drawString(spriteBatch, 0, tmp, new Vector2(1135, 643), Color.White, new Color(80, 80, 80));
            spriteBatch.End();

        }
    }
}
