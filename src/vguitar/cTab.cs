/*
 * Shows the fret number on each guitar string as a tab column and lets the cursor pick a string to
 * edit. Update hit-tests the cursor against each string row and stores the row in tabGen, with -1
 * for none, and sets onCursor from it. Up and Down then change that string's fret in the shared
 * cGen. Draw renders strings, frets and the highlight at the same staggered positions that getCurX
 * and getCurY report.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;

namespace vguitar
{
    class cTab
    {
        private ContentManager content;
        private Texture2D tex_tab;
        private Texture2D tex_string;
        private Texture2D tex_panel_add;
        private Texture2D tex_flet_bg;

        private int curX;
        private int curY;
        /// <summary>
        /// Row under the cursor, or -1 when none.
        /// </summary>
        private int tabGen = -1;
        public bool onCursor = false;

        private int drawx = 940;
        private int drawy = 100;
        private int drawspan = 40;

        public cTab(IServiceProvider serviceProvider)
        {
            // Create a new content manager to load content used just by this class.
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";

        }

        public void LoadContent()
        {
            this.tex_tab = content.Load<Texture2D>("img\\roll_tab");
            this.tex_string = content.Load<Texture2D>("img\\string1");
            this.tex_panel_add = content.Load<Texture2D>("img\\chord1_panel_add");
            this.tex_flet_bg = content.Load<Texture2D>("img\\flet_bg");
        }

        public void Update(int x, int y)
        {
            this.curX = x;
            this.curY = y;
            tabGen = setTabGen();
            onCursor = (tabGen != -1);
        }

        /// <summary>
        /// Call only while onCursor is true; with tabGen -1 the array index is out of range.
        /// </summary>
        public bool Up(ref cGen gen)
        {
            bool state = false;
            // Upper bound FLET.MAX; the value only rises while below it, so 22 is the highest fret
            // reachable this way.
            if (gen.pos[tabGen] < (int)FLET.MAX) { gen.pos[tabGen]++; state = true; }
            return state;
        }

        public bool Down(ref cGen gen)
        {
            bool state = false;
            // Stops at -1, which marks a string with no fret number, so drawTab shows nothing for
            // it.
            if (gen.pos[tabGen] > -1) { gen.pos[tabGen]--; state = true; }
            return state;
        }

        private int setTabGen()
        {
            int gen = -1;
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                // Row i covers x from 990 to 1090 and y from 140 + 40i to 181 + 40i, bounds
                // excluded. For example, y 150 gives row 0 and y 181 gives row 1. The loop keeps
                // the last match.
                if (curX > drawx + 50 && curY > drawy + 40 + i * drawspan && curX < drawx + 150 && curY < drawy + 40 + 1 + (i + 1) * drawspan)
                {
                    gen = i;
                }
            }
            return gen;
        }

        public int getCurX() {
            // Even rows give x 1030 and odd rows give x 990, matching the staggered cells in
            // drawTab.
            return (drawx + 90 - tabGen % 2 * 40);
        }

        public int getCurY() {
            return (drawy + 38 + tabGen * drawspan);
        }

        public void Draw(SpriteBatch spriteBatch, cGen gen) {
            drawTab(spriteBatch, gen);
        }

        private void drawTab(SpriteBatch spriteBatch, cGen gen)
        {
            int pos;
            spriteBatch.Begin();
            spriteBatch.Draw(this.tex_flet_bg, new Rectangle(drawx - 10, drawy, 170, 310), Color.White);
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                pos = i % 2;
                spriteBatch.Draw(this.tex_string, new Rectangle(drawx, drawy + i * drawspan + 68, 150, 12), Color.White);
                // The highlight uses the same staggered position as getCurX.
                if (i == tabGen) spriteBatch.Draw(this.tex_panel_add, new Rectangle(drawx + 90 - pos * 40, drawy + i * drawspan + 40, 50, 43), new Color(255, 255, 255, 200));
                // "{0,2}" right-aligns the fret in two characters, so 5 is drawn as " 5".
                if (gen.pos[i] != -1) Game1.drawString_com(spriteBatch, 2, String.Format("{0,2}", gen.pos[i]), new Vector2(drawx + 90 - pos * 40, drawy + i * drawspan + 40), Color.White, Color.Blue);
            }
            Game1.drawString_com(spriteBatch, 4, "T", new Vector2(drawx + 5, drawy + 65), Color.Black, Color.LightGreen);
            Game1.drawString_com(spriteBatch, 4, "A", new Vector2(drawx + 5, drawy + 65 + 1 * 65), Color.Black, Color.LightGreen);
            Game1.drawString_com(spriteBatch, 4, "B", new Vector2(drawx + 5, drawy + 65 + 2 * 65), Color.Black, Color.LightGreen);
            spriteBatch.End();
        }
    }
}
