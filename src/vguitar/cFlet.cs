/*
 * Draws the neck and turns the cursor into a string and a fret slot. Update maps the cursor to
 * posGen (string) and posFlet (0 for the nut slot, 1..SHOWN for the frets on screen) and counts
 * down each string's vibration timer. pushA and pushB then use the mapping from the latest Update
 * to fret or mute that string in gen. flet is the scroll offset that moveL, moveR and
 * setFletMinPos keep within 0..FLET.MAX-SHOWN. pentaFlet anchors the scale box, which Draw places
 * relative to flet alongside the strings, the fingering, the cursor highlight and the trigger and
 * stroke guides.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace vguitar
{
    /// <summary>
    /// The neck: the open slot at the nut, then SHOWN frets of DRAW.W pixels each, strings DRAW.SPAN
    /// apart with string 0 at the top as in the TAB.
    /// </summary>
    class cFlet
    {
        const int NUT = 50;      // 開放弦の幅
        const int SHOWN = 6;     // 表示するフレット数
        /// <summary>
        /// Centres the five spans between string 0 and string 5 in the neck's height.
        /// </summary>
        const int TOP = (int)DRAW.Y + ((int)DRAW.H - 5 * (int)DRAW.SPAN) / 2;   // 0弦のy座標

        ContentManager content;
        Texture2D tex_neck;
        Texture2D tex_string;
        Texture2D tex_panel;
        Texture2D tex_panel_add;
        Texture2D tex_on;

        /// <summary>
        /// 0 draws the neck texture untinted; any other value tints it brown.
        /// </summary>
        int neck;
        /// <summary>
        /// Kept within 0..FLET.MAX-SHOWN by moveL, moveR and setFletMinPos.
        /// </summary>
        int flet;          // 表示の先頭フレット-1
        /// <summary>
        /// pentaRight keeps pentaFlet+5 at or below FLET.MAX, so the box's five frets
        /// pentaFlet+1..pentaFlet+5 stay on the neck.
        /// </summary>
        int pentaFlet;     // スケールの箱の先頭フレット-1
        /// <summary>
        /// posGen and posFlet are both -1 while the cursor is off the neck.
        /// </summary>
        int posGen = -1;
        int posFlet = -1;
        /// <summary>
        /// Draw makes each trigger bar value*2 pixels wide, and triggerR also raises the cursor
        /// highlight's alpha.
        /// </summary>
        int triggerR, triggerL, strokeDepth;
        /// <summary>
        /// Frames of vibration left per string, set by setGen_yure and lowered by one on each
        /// Update.
        /// </summary>
        int[] yure = new int[(int)GEN.NUM];
        public bool onCursor;

        public cFlet(IServiceProvider serviceProvider)
        {
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";
        }

        public void LoadContent()
        {
            tex_neck = content.Load<Texture2D>(@"img/flet_bg");
            tex_string = content.Load<Texture2D>(@"img/string1");
            tex_panel = content.Load<Texture2D>(@"img/chord1_panel");
            tex_panel_add = content.Load<Texture2D>(@"img/chord1_panel_add");
            tex_on = content.Load<Texture2D>(@"img/roll_on");
        }

        /// <summary>0 maple, 1 mahogany.</summary>
        public void setNeck(int kind)
        {
            neck = kind;
        }

        public void Update(cGen gen, int curX, int curY)
        {
            posGen = -1;
            posFlet = -1;
            // Shifting by half a span gives each string a band of DRAW.SPAN pixels centred on its
            // line, so dy / SPAN picks the nearest string.
            int dy = curY - TOP + (int)DRAW.SPAN / 2;
            int dx = curX - (int)DRAW.X;
            if (dx >= 0 && dx < NUT + SHOWN * (int)DRAW.W && dy >= 0 && dy < (int)GEN.NUM * (int)DRAW.SPAN)
            {
                posGen = dy / (int)DRAW.SPAN;
                // For example, dx = NUT + 2 * DRAW.W + 1 gives posFlet 3, which pushA turns into
                // fret flet + 3.
                posFlet = dx < NUT ? 0 : (dx - NUT) / (int)DRAW.W + 1;
            }
            onCursor = posGen != -1;
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                // The countdown runs once per Update, so a vibration lasts DRAW.YURE_COUNT
                // updates.
                if (yure[i] > 0) yure[i]--;
            }
        }

        public int get_posGen() { return posGen; }
        public int get_posFlet() { return posFlet; }
        public int getFlet() { return flet; }

        public void moveL()
        {
            if (flet > 0) flet--;
        }

        public void moveR()
        {
            if (flet < (int)FLET.MAX - SHOWN) flet++;
        }

        /// <summary>Scrolls so that the lowest fretted position is the first fret shown.</summary>
        public void setFletMinPos(cGen gen)
        {
            // Only fretted strings count; open and muted strings are ignored, and if none is
            // fretted the scroll stays as it is.
            int min = int.MaxValue;
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (gen.pos[i] > 0 && gen.pos[i] < min) min = gen.pos[i];
            }
            if (min != int.MaxValue)
            {
                // The lowest fret 5 gives flet 4, so fret 5 fills the first shown slot; the clamp
                // stops the view from running past the last fret.
                flet = Math.Min(min - 1, (int)FLET.MAX - SHOWN);
            }
        }

        public void pushA(cGen gen)
        {
            if (posGen != -1)
            {
                // The nut slot sets an open string whatever the scroll; otherwise the fret is
                // absolute, so flet 4 with posFlet 2 gives fret 6.
                gen.setPos(posGen, posFlet == 0 ? 0 : flet + posFlet);
            }
        }

        public void pushB(cGen gen)
        {
            if (posGen != -1)
            {
                gen.setPos(posGen, -1);
            }
        }

        public void setGen_yure(int str, int on)
        {
            // on == 1 restarts the full timer; any other value stops the vibration at once.
            yure[str] = on == 1 ? (int)DRAW.YURE_COUNT : 0;
        }

        public void pushRT(int val) { triggerR = val; }
        public void pushLT(int val) { triggerL = val; }
        public void setStrokeDepth(int val) { strokeDepth = val; }

        public void setPentaFlet()
        {
            // The scale box starts at the first fret on screen when it is anchored.
            pentaFlet = flet;
        }

        public bool pentaLeft()
        {
            if (pentaFlet <= 0) return false;
            pentaFlet--;
            return true;
        }

        public bool pentaRight()
        {
            if (pentaFlet + 5 >= (int)FLET.MAX) return false;
            pentaFlet++;
            return true;
        }

        int fletX(int slot)
        {
            // Slot 0 is the left edge of the neck; slot k from 1 up is the left edge of the k-th
            // fret cell on screen.
            return slot == 0 ? (int)DRAW.X : (int)DRAW.X + NUT + (slot - 1) * (int)DRAW.W;
        }

        public void Draw(SpriteBatch spriteBatch, cGen gen)
        {
            int w = NUT + SHOWN * (int)DRAW.W;
            spriteBatch.Begin();
            spriteBatch.Draw(tex_neck, new Rectangle((int)DRAW.X, (int)DRAW.Y, w, (int)DRAW.H),
                neck == 0 ? Color.White : new Color(150, 85, 55));
            // SHOWN + 1 lines are drawn: the nut at k = 0 is 8 pixels wide and each fret is 4,
            // centred on x. Each label flet + k sits above the middle of the cell to the left of
            // line k.
            for (int k = 0; k <= SHOWN; k++)
            {
                // ナット(太)とフレット
                int x = (int)DRAW.X + NUT + k * (int)DRAW.W;
                spriteBatch.Draw(tex_string, new Rectangle(x - (k == 0 ? 4 : 2), (int)DRAW.Y, k == 0 ? 8 : 4, (int)DRAW.H), Color.Silver);
                if (k > 0)
                {
                    Game1.drawString_com(spriteBatch, 0, (flet + k).ToString(), new Vector2(x - (int)DRAW.W / 2 - 8, (int)DRAW.Y - 28), Color.White, Color.Black);
                }
            }

            // スケール
            for (int s = 0; s < (int)GEN.NUM; s++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // Column j of the box is fret pentaFlet+1+j; subtracting flet gives its slot
                    // on screen, and slots outside 1..SHOWN are skipped, so a box scrolled partly
                    // away shows only the part still on screen.
                    int slot = pentaFlet + 1 + j - flet;
                    if (gen.penta[s, j] != 0 && slot >= 1 && slot <= SHOWN)
                    {
                        spriteBatch.Draw(tex_panel, new Rectangle(fletX(slot) + (int)DRAW.W / 2 - 12, TOP + s * (int)DRAW.SPAN - 12, 24, 24),
                            gen.penta[s, j] == 2 ? new Color(255, 120, 0, 220) : new Color(255, 255, 120, 180));
                    }
                }
            }

            for (int s = 0; s < (int)GEN.NUM; s++)
            {
                int y = TOP + s * (int)DRAW.SPAN;
                // 振動: 残り時間に応じて上下に揺らす
                int amp = yure[s] * 4 / (int)DRAW.YURE_COUNT;
                int shake = yure[s] % 4 < 2 ? amp : -amp;
                // Thickness grows with the index, 2 pixels for string 0 and 4 for string 5, and a
                // vibrating string turns gold.
                spriteBatch.Draw(tex_string, new Rectangle((int)DRAW.X, y - 1 - s / 3 + shake, w, 2 + s / 2), yure[s] > 0 ? Color.Gold : Color.Gray);

                int p = gen.pos[s];
                if (p == -1)
                {
                    Game1.drawString_com(spriteBatch, 1, "x", new Vector2((int)DRAW.X + 14, y - 16), Color.White, Color.Red);
                }
                else if (p == 0)
                {
                    Game1.drawString_com(spriteBatch, 1, "o", new Vector2((int)DRAW.X + 14, y - 16), Color.White, Color.Blue);
                }
                else if (p > flet && p <= flet + SHOWN)
                {
                    spriteBatch.Draw(tex_panel_add, new Rectangle(fletX(p - flet) + (int)DRAW.W / 2 - 16, y - 16, 32, 32), Color.White);
                }
            }

            // カーソル位置
            if (onCursor)
            {
                int x = posFlet == 0 ? (int)DRAW.X : fletX(posFlet);
                // The highlight is NUT wide on the nut slot and DRAW.W wide on a fret, and it
                // grows more opaque as the right trigger is pressed.
                spriteBatch.Draw(tex_panel_add, new Rectangle(x, TOP + posGen * (int)DRAW.SPAN - 18, posFlet == 0 ? NUT : (int)DRAW.W, 36),
                    new Color(255, 255, 255, 90 + triggerR));
            }

            // RT(ピック), LT(チョーキング), 右スティック(ストローク)のガイド
            int gy = (int)DRAW.Y + (int)DRAW.H + 6;
            spriteBatch.Draw(tex_on, new Rectangle((int)DRAW.X, gy, triggerR * 2, 8), Color.White);
            spriteBatch.Draw(tex_panel_add, new Rectangle((int)DRAW.X + 250, gy, triggerL * 2, 8), Color.White);
            // the strings that the stroke plays, as keyInputStroke picks them
            int depthString = Game1.get_trigger2string(strokeDepth);
            // A result of -1 draws no marks. Otherwise strings 5 down to depthString are marked,
            // so depthString 3 marks 5, 4 and 3. A negative depth mirrors this to strings 0, 1 and
            // 2.
            for (int i = 5; depthString != -1 && i >= depthString; i--)
            {
                int str = strokeDepth < 0 ? 5 - i : i;
                spriteBatch.Draw(tex_on, new Rectangle(w + (int)DRAW.X - 16, TOP + str * (int)DRAW.SPAN - 6, 12, 12), Color.White);
            }
            spriteBatch.End();
        }
    }
}
