/*
 * Holds a three-part chord choice and draws it near a fixed screen anchor: a root index (0–11), a
 * chord-type index (0–23, or 0–2 in trial mode) and an L/M/H index (0–2). Input code steps the
 * indices with the Up/Down methods, and Update passes in the cursor position and trial flag each
 * frame and recomputes the hover flags. Draw picks between compact labels and full scrolling lists
 * depending on the MODE it is given. searchChord reads indices back from a cGen through
 * cChord.matchChord, and setChord writes the current indices into a cGen through
 * cChord.setPosition. While match is false, the compact labels show a gray "-" and pushA_chord3
 * ignores input.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace vguitar
{
    /// <summary>
    /// コード選択
    /// </summary>
    class cChord_select
    {
        /// <summary>
        /// drawx/drawy anchor every label, panel and hit area here; drawh is the row pitch of the
        /// scrolling lists, so row i is drawn (i - selected) * 55 pixels below the anchor.
        /// </summary>
        const int drawx = 530;   // 描画場所x座標
        const int drawy = 440;   // 描画場所y座標
        const int drawh = 55;    // 描画高さ

        // コンテンツマネージャー
        ContentManager content;

        // コードの状態を保持
        int chord1;
        /// <summary>
        /// Ranges kept by the step methods: chord1 0–11, chord2 0–23 (0–2 in trial mode), chord3
        /// 0–2; at a bound they return false instead of wrapping.
        /// </summary>
        int chord2;
        int chord3;


        // 選択されたHPRが設定されているか
        bool match;

        // カーソルが上にあるかどうか
        int curX;           // カーソルのx座標
        int curY;           // カーソルのy座標
        /// <summary>
        /// Public hover flags recomputed by Update from getOnCusor types 0 to 3, for the caller to
        /// read.
        /// </summary>
        public bool onCursor0;
        public bool onCursor1;
        public bool onCursor2;
        public bool onCursor3;

        // ガイド表示用
        bool isTrial = false;      // 体験版実行か？

        // 描画するもの
        Texture2D tex_x;
        Texture2D tex_y;
        Texture2D tex_panel;       // 半透明のパネル
        Texture2D tex_panel_add;   // 青のパネル
        Texture2D tex_chord_bg;    // 背景



        // コンストラクタ
        public cChord_select(IServiceProvider serviceProvider)
        {
            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");
            // Textures stay null until LoadContent runs, so it must be called before Draw.
            content.RootDirectory = "Content";
        }



        // コンテンツ読み込み
        public void LoadContent()
        {
            // 表
            tex_x = content.Load<Texture2D>(@"img/btn/xboxControllerButtonX");
            tex_y = content.Load<Texture2D>(@"img/btn/xboxControllerButtonY");
            tex_panel = content.Load<Texture2D>(@"img/chord1_panel");
            tex_panel_add = content.Load<Texture2D>(@"img/chord1_panel_add");
            tex_chord_bg = content.Load<Texture2D>(@"img/chord1_bg");
        }

        // コードデータに選択されたコードを上書き
        public void setChord(ref cGen gen)
        {
            // match is set to true before the write, whatever setPosition does, so the compact
            // labels show the chosen names afterwards.
            cChord c = new cChord();
            match = true;
            c.setPosition(ref gen, chord1, chord2, chord3);
        }

        // 選択要素の上下
        public bool chord1Up()
        {
            // Up decrements because the lists lay rows downward by increasing index, so Up moves
            // the selection to the row above.
            if (chord1 <= 0) return false;
            chord1--;
            return true;
        }
        public bool chord1Down()
        {
            if (chord1 >= 11) return false;
            chord1++;
            return true;
        }

        public bool chord2Up()
        {
            if (chord2 <= 0) return false;
            chord2--;
            return true;
        }
        public bool chord2Down()
        {
            // The trial cap of 2 matches drawChord2_win, which grays entries above index 2.
            int max = 23;
            if (isTrial)
            {
                max = 2;
            }
            if (chord2 >= max) return false;
            chord2++;
            return true;
        }

        public bool chord3Down()
        {
            if (chord3 <= 0) return false;
            chord3--;
            return true;
        }

        /// <summary>
        /// For chord3 the pair is reversed: Up increments, moving right from L toward H.
        /// </summary>
        public bool chord3Up()
        {
            if (chord3 >= 2) return false;
            chord3++;
            return true;
        }

        // i,VのC#,Eb,F#,Gb,Bbだったらtrue
        private bool isChordSharp()
        {
            // 0:I 1:I# 3:V# 3:Vb 6:V 8:Vb 10:V#
            if (chord1 == 1 || chord1 == 3 || chord1 == 6 || chord1 == 8 || chord1 == 10)
                return true;

            // Returns true only for root indices 1, 3, 6, 8 and 10; both chord-type draw methods
            // then start the second label at drawx + 70 instead of drawx + 40.
            return false;
        }

        // 2か3の時はtrueを返す
        private bool isChordSelect(MODE mode)
        {
            // The range test follows enum order, so it is true for CHORD1, CHORD2 and any MODE
            // value declared between them.
            if (mode >= MODE.CHORD1 && mode <= MODE.CHORD2)
                return true;

            return false;
        }


        // 3分音符の場合は適合するコードを見つけて強制上書きする
        public void searchChord(cGen gen)
        {
            cChord c = new cChord();
            int d0 = 0;
            int d1 = 0;
            int d2 = 0;

            // On success all three indices are overwritten together; on failure they keep their
            // old values and only match is cleared, so the labels show "-" while the indices are
            // unchanged.
            if (c.matchChord(gen, ref d0, ref d1, ref d2))
            {
                chord1 = d0;
                chord2 = d1;
                chord3 = d2;
                match = true;
                return;
            }

            match = false;
        }

        // マッチしているかどうか
        public bool getMatch()
        {
            return match;
        }

        // カーソルが自分のエリア内か？
        bool getOnCusor(int type)
        {
            // Base box is x from drawx-32 to drawx+260 and y from drawy-4 to drawy+65, with strict
            // comparisons so edge pixels do not count. Example: cursor (600, 460) is inside types
            // 0 and 1, not type 2 (needs x > 570), and not type 3 (needs y > 470).
            int x1 = -32, x2 = 260, y1 = -4, y2 = 65;
            switch (type)
            {
                case 1: // 2小節目
                    x2 = 40;
                    break;
                case 2: // 4小節目
                    x1 = 40;
                    break;
                case 3: // L M H
                    x1 = 280;
                    x2 = 370;
                    y1 = 30;
                    break;
                default: // 1小節目 
                    break;
            }
            if (curY > drawy + y1 && curY < drawy + y2 && curX > drawx + x1 && curX < drawx + x2)
            {
                return true;
            }
            return false;
        }

        // ダブルタップLMH対応
        public bool pushA_chord3()
        {
            // マッチしていないなら
            if (match == false) return false;

            // Column edges fall at x 840, 870 and 900: x 855 fails 855 < 840 and passes 855 < 870,
            // so chord3 becomes 1 (M). Any x below 840 picks L, and x of 900 or more leaves chord3
            // unchanged but still returns true.
            for (int i = 0; i < 3; i++)
            {
                if (curX < (810 + (i * 30) + 30))
                {
                    chord3 = i;
                    break;
                }
            }

            return true;
        }

        // カーソル座標更新
        public void Update(int x, int y, bool trial)
        {
            curX = x;
            curY = y;
            onCursor0 = getOnCusor(0);
            onCursor1 = getOnCusor(1);
            onCursor2 = getOnCusor(2);
            onCursor3 = getOnCusor(3);
            // isTrial is stored after the hit tests; chord2Down and drawChord2_win read it.
            isTrial = trial;
        }


        // 描画関連


        //　大元
        public void Draw(SpriteBatch spriteBatch, MODE mode, Color color1)
        {
            // Compact labels are drawn before the list windows, so an open window paints over
            // them.
            spriteBatch.Begin();

            // 背景描画
            spriteBatch.Draw(tex_chord_bg, new Vector2(500, 438), color1);

            // 操作ガイド
            spriteBatch.Draw(tex_x, new Rectangle(510, 510, 30, 30), Color.White);
            spriteBatch.Draw(tex_y, new Rectangle(540, 510, 30, 30), Color.White);
            string[] draw = new string[2] { "Chord Select", "コード選択" };
            // drawString receives an English and a Japanese form of the same caption.
            Game1.drawString(spriteBatch, 0, draw, new Vector2(580, 513), Color.White, new Color(0x50, 0x50, 0x50));

            // 1小節目
            if (mode != MODE.CHORD1)
                drawChord1(spriteBatch, mode);

            // 3小節目
            if (mode != MODE.CHORD2)
                drawChord2(spriteBatch, mode);


            // 2小節目
            if (mode == MODE.CHORD1)
                drawChord1_win(spriteBatch, color1);

            // 4小節目
            if (mode == MODE.CHORD2)
                drawChord2_win(spriteBatch, color1);

            // 3分音符の3つ
            drawChord3(spriteBatch, mode, color1);

            spriteBatch.End();
        }


        // 1小節目 ウィンドウ
        public void drawChord1_win(SpriteBatch spriteBatch, Color color1)
        {
            // コード文字列の作成
            cChordString cs = new cChordString();

            // 0,1,2小節の描画
            for (int i = 0; i < 12; i++)
            {
                Texture2D tex;
                Color color;

                // The selected row uses the blue panel at alpha 200; every other row uses the
                // translucent panel tinted from color1.
                if (i == chord1)
                {
                    tex = tex_panel_add;
                    color = new Color(0xff, 0xff, 0xff, 200);
                }
                else
                {
                    tex = tex_panel;
                    color = Game1.transColor(color1, 200);
                }
                // Rows are offset by (i - chord1), so the selected row always sits at y 445 and
                // earlier rows move upward; with chord1 = 3, row 0 is at 445 - 165 = 280.
                spriteBatch.Draw(tex, new Rectangle(drawx - 30, 445 + ((i - chord1) * drawh), 130, drawh), color);
            }


            // Text is drawn in a second loop so that no later panel covers it.
            for (int i = 0; i < 12; i++)
            {
                Game1.drawString_com(spriteBatch, 3, cs.get_chord1string(i), new Vector2(drawx, drawy + ((i - chord1) * drawh)), Color.White, Color.Blue);
            }
        }


        // 1小節目 非アクティブ
        public void drawChord1(SpriteBatch spriteBatch, MODE mode)
        {
            // 何も選択されていないときの表示
            string draw = "-";
            Color c1 = Color.Gray;
            Color c2 = Color.DimGray;

            // A name is shown only after searchChord or setChord has set match.
            if (match)
            {
                cChordString cs = new cChordString();
                draw = cs.get_chord1string(chord1);
                c1 = Color.White;
                c2 = Color.Blue;
            }
            Game1.drawString_com(spriteBatch, 3, draw, new Vector2(drawx, 440), c1, c2);
        }



        // 2小節目 アクティブ描画
        public void drawChord2_win(SpriteBatch spriteBatch, Color color1)
        {
            // コード文字列の作成
            cChordString cs = new cChordString();

            // x_scale moves the chord-type column right so that it clears the root column.
            int x_scale = 40;
            // I# V# Vb だったら
            if (isChordSharp())
                x_scale = 70;


            // 0,1,2小節の描画
            for (int i = 0; i < 24; i++)
            {
                Texture2D tex;
                Color color;

                if (i == chord2)
                {
                    tex = tex_panel_add;
                    color = new Color(0xff, 0xff, 0xff, 200);
                }
                else
                {
                    tex = tex_panel;
                    color = Game1.transColor(color1, 200);
                }
                // The panel starts 20 pixels left of the text and is 210 wide, wider than the root
                // list's 130.
                spriteBatch.Draw(tex, new Rectangle(drawx + x_scale - 20, 445 + ((i - chord2) * drawh), 210, drawh), color);
            }


            for (int i = 0; i < 24; i++)
            {
                Color draw = Color.White;
                Color draw2 = Color.Blue;
                // In trial mode, entries beyond the reachable range 0–2 are grayed.
                if (isTrial && i > 2)
                {
                    draw = Color.Gray;
                    draw2 = Color.DimGray;
                }
                Game1.drawString_com(spriteBatch, 3, cs.get_chord2string(i), new Vector2(drawx + x_scale, drawy + ((i - chord2) * drawh)), draw, draw2);
            }
        }



        // 2小節目 非アクティブ
        public void drawChord2(SpriteBatch spriteBatch, MODE mode)
        {
            // I# V# Vb だったら
            int x_scale = 40;
            if (isChordSharp())
                x_scale = 70;


            // 何も選択されていないときの表示
            string draw = "-";
            Color c1 = Color.Gray;
            Color c2 = Color.DimGray;

            if (match)
            {
                cChordString cs = new cChordString();
                draw = cs.get_chord2string(chord2);
                c1 = Color.White;
                c2 = Color.Blue;
            }
            // Same x_scale shift as the window version, so the label lines up with the list.
            Game1.drawString_com(spriteBatch, 3, draw, new Vector2(drawx + x_scale, 440), c1, c2);
        }


        // 3分音符 LMH に押さないと判定されない
        private void drawChord3(SpriteBatch spriteBatch, MODE mode, Color color1)
        {
            // 座標決め
            int offx = 290;
            // Letters are placed at x 820, 850 and 880 and y 475, inside the type-3 hover box.
            int drawspan = 30;

            string[] draw = new string[3] { "L", "M", "H" };
            for (int i = 0; i < 3; i++)
            {
                Color color1_1 = Color.Gray;
                Color color1_2 = Color.DimGray;

                // Only the selected letter gets a panel, with the blue overlay added only in
                // chord-select modes; it turns white only while match is true, and the other
                // letters stay gray.
                if (i == chord3)
                {
                    spriteBatch.Draw(tex_panel, new Rectangle(drawx + offx + drawspan * i - 8, 475, 32, 33), color1);
                    if (isChordSelect(mode)) spriteBatch.Draw(tex_panel_add, new Rectangle(drawx + offx + drawspan * i - 8, 475, 32, 33), Game1.transColor(Color.White, 200));
                    if (match)
                    {
                        color1_1 = Color.White;
                        color1_2 = Color.Blue;
                    }
                }

                Game1.drawString_com(spriteBatch, 1, draw[i], new Vector2(drawx + offx + drawspan * i, 475), color1_1, color1_2);
            }
        }
    }
}
