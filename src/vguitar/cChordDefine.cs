/*
 * Keeps paged slots of saved chord shapes and draws the current page as a list beside an animated
 * D-pad. Each slot stores, per string, the fret from a cGen plus that string's tuning, or -1 for
 * an unplayed string, so def2pos and setNameAll can subtract whatever tuning is current. Two
 * selections coexist: cursorIdx, recomputed from the pointer in each Update and used by pushA to
 * save a shape, and idx, moved by Up/Down/Left/Right and read by def2pos and by the red frame in
 * drawChord. A D-pad press sets a counter to 3 that Update counts down, and drawDPad turns these
 * counters into a short press animation.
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
    partial class cChordDefine
    {
        /// <summary>
        /// Slot row geometry shared by the hit test in Update and by drawChord: rows are 32 px high
        /// and start every 37 px, which leaves a 5 px gap between them.
        /// </summary>
        const int drawx = 190;
        const int drawy = 420;
        const int draww = 200 ;
        const int drawh = 32  ;
        const int drawspan = 37  ;

        ContentManager content;
        Texture2D tex_panel;
        Texture2D tex_panel_add;
        Texture2D tex_chord_bg;

        // DPad
        Texture2D tex_DPad;
        Texture2D tex_start;
        Texture2D tex_stick_ud;
        Texture2D tex_stick_lr;
        /// <summary>
        /// Press-animation counters: a press sets one to 3, each Update lowers it by one until it
        /// reaches 0, and drawDPad offsets and shrinks the pad by these amounts.
        /// </summary>
        int btn_DPad_down = 0;
        int btn_DPad_up= 0;
        int btn_DPad_left= 0;
        int btn_DPad_right= 0;

        int CurX;
        int CurY;
        public bool onCursor;

        /// <summary>
        /// D-pad selection within the current page; -1 means nothing is chosen yet, and the first
        /// move only sets it to 0.
        /// </summary>
        int idx = -1;
        /// <summary>
        /// Slot under the pointer on the current page, or -1; it is reset at the start of every
        /// Update.
        /// </summary>
        int cursorIdx = -1;
        /// <summary>
        /// Indexed [page, slot, string]; -1 marks an unplayed string or an empty slot.
        /// </summary>
        int[,,] pos = new int[(int)BOX.PAGE, (int)BOX.NUM, (int)GEN.NUM];
        string[,] name = new string[(int)BOX.PAGE, (int)BOX.NUM];
        int page = 0;

        public cChordDefine(IServiceProvider serviceProvider)
        {
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";

            for (int i = 0; i < (int)BOX.PAGE; i++)
            {
                for (int j = 0; j < (int)BOX.NUM; j++)
                {
                    // Placeholder label for slots that have not been named.
                    name[i, j] = " ------";
                    for (int k = 0; k < (int)GEN.NUM; k++)
                    {
                        pos[i, j, k] = -1;
                    }
                }
            }
        }

        public void LoadContent()
        {
            tex_panel = content.Load<Texture2D>("img\\chord1_panel");
            tex_panel_add = content.Load<Texture2D>("img\\chord1_panel_add");
            tex_chord_bg = content.Load<Texture2D>("img\\chord1_bg");
            tex_DPad = content.Load<Texture2D>("img\\btn\\xboxControllerDPad");
            tex_start = content.Load<Texture2D>("img\\btn\\xboxControllerStart");

            tex_stick_ud = content.Load<Texture2D>("img\\stick_ud");
            tex_stick_lr = content.Load<Texture2D>("img\\stick_lr");

        }

        private void DPad_Up(){
            btn_DPad_up = 3;
            btn_DPad_down = 0;
        }
        private void DPad_Down()
        {
            btn_DPad_up = 0;
            btn_DPad_down = 3;
        }

        private void DPad_Left()
        {
            btn_DPad_left = 3;
            btn_DPad_right = 0;
        }
        private void DPad_Right()
        {
            btn_DPad_left = 0;
            btn_DPad_right = 3;
        }

        private void DPad_Reset()
        {
            btn_DPad_up = 0;
            btn_DPad_down = 0;
            btn_DPad_left = 0;
            btn_DPad_right = 0;
        }


        /// <summary>
        /// The first press from -1 only selects slot 0. At slot 0 of a later page it wraps to the
        /// last slot of the previous page. At the very top nothing moves, and DPad_Reset cancels
        /// the press animation that DPad_Up just started.
        /// </summary>
        public void Up()
        {
            DPad_Up();
            if (idx > 0)
            {
                idx--;
            }
            else if(idx == -1){
                idx = 0;
            }
            else if (page > 0 && idx == 0)
            {
                page--;
                idx = (int)BOX.NUM - 1;

            }
            else
            {
                DPad_Reset();
            }

        }

        public void Down()
        {
            DPad_Down();
            // From -1 this also lands on slot 0. At the last slot it moves to slot 0 of the next
            // page, and on the last page the animation is cancelled instead.
            if (idx < (int)BOX.NUM - 1)
            {

                idx++;
            }
            else if (page < (int)BOX.PAGE - 1)
            {
                page++;
                idx = 0;
            }
            else
            {
                DPad_Reset();
            }
        }

        /// <summary>
        /// Changes page but keeps idx, so the same row stays selected. When nothing is selected the
        /// press also picks slot 0, and both can happen in one call.
        /// </summary>
        public void Left()
        {
            if (page > 0)
            {
                page--;
                DPad_Left();
            }
            if (idx == -1)
            {
                idx = 0;
                DPad_Left();
            }
        }

        public void Right()
        {
            if (page < (int)BOX.PAGE - 1)
            {
                page++;
                DPad_Right();
            }
            if (idx == -1)
            {
                idx = 0;
                DPad_Right();
            }
        }

        public void Update(cGen gen ,int curX,int curY)
        {
            cursorIdx = -1;
            this.onCursor = false;
            // Bounds are strict, so a pointer exactly on an edge or in the 5 px gap between rows
            // hits no slot. Example: curY 460 misses row 0 (420 to 452) and falls in row 1 (457 to
            // 489), giving cursorIdx 1.
            if (curX > drawx && curX < drawx + draww)
            {
                for (int i = 0; i < (int)BOX.NUM; i++)
                {
                    if (curY > drawy + (i * drawspan) && curY < drawy + drawh + (i * drawspan))
                    {
                        cursorIdx = i;
                        this.onCursor = true;
                    }
                }

            }
            this.CurX = curX;
            this.CurY = curY;

            if (btn_DPad_up > 0)
            {
                btn_DPad_up--;
            }
            if (btn_DPad_down > 0)
            {
                btn_DPad_down--;
            }

            if (btn_DPad_left > 0)
            {
                btn_DPad_left--;
            }
            if (btn_DPad_right > 0)
            {
                btn_DPad_right--;
            }
        }

        /// <summary>
        /// Saves the shape in gen into the hovered slot of the current page; the D-pad selection
        /// idx plays no part.
        /// </summary>
        public void pushA(cGen gen)
        {
            if (cursorIdx == -1)
            {
                return;
            }

            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (gen.pos[i] != -1)
                {
                    // Adds the tuning so the slot holds an absolute value rather than a fret; for
                    // example, fret 3 on a string with tuning value 5 is stored as 8.
                    pos[page, cursorIdx, i] = gen.pos[i] + gen.tuning[i];
                }
                else
                {
                    pos[page, cursorIdx, i] = -1;
                }
            }

            // The slot label is refreshed from the same gen right after its positions change.
            getNameChordDefine(gen ,page, cursorIdx);
        }

        /// <summary>
        /// Rebuilds every slot's label. It converts the stored values back to frets with the tuning
        /// of gen, using a temporary cGen for each slot so that gen itself is not modified.
        /// </summary>
        public void setNameAll(cGen gen)
        {
            for (int i = 0; i < (int)BOX.PAGE; i++)
            {
                for (int j = 0; j < (int)BOX.NUM; j++)
                {
                    cGen gen_tmp = new cGen();
                    for (int k = 0; k < (int)GEN.NUM; k++)
                    {
                        gen_tmp.pos[k] = pos[i, j, k] - gen.tuning[k];
                        gen_tmp.tuning[k] = gen.tuning[k];
                    }

                    getNameChordDefine(gen_tmp, i, j);
                }
            }
        }

        /// <summary>
        /// Returns the array itself, not a copy, so changes made through it alter the stored slots.
        /// </summary>
        public int[,,] getData()
        {
            return pos;
        }

        /// <summary>
        /// Clears only the D-pad selection idx; cursorIdx is recomputed by the next Update.
        /// </summary>
        public void resetcursorIdx()
        {
            idx = -1;
        }

        /// <summary>
        /// Loads the selected slot (page, idx) into gen as frets for the current tuning; for
        /// example, a stored 8 with tuning 5 becomes fret 3. idx must name a slot, not -1, when
        /// this is called.
        /// </summary>
        public void def2pos(ref cGen gen)
        {
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (pos[page, idx, i] != -1)
                {
                    gen.pos[i] = pos[page, idx, i] - gen.tuning[i];
                }
                else
                {
                    gen.pos[i] = -1;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, cGen gen,Color color1)
        {
             
            spriteBatch.Begin();

            drawDPad(spriteBatch);

            drawChord(spriteBatch, gen, color1);
      
            spriteBatch.End();
        }

        private void drawDPad(SpriteBatch spriteBatch)
        {
            // The offsets grow with the counters. With btn_DPad_right at 3 the pad moves to x 406
            // and narrows to 67 px; with btn_DPad_up at 3 it moves to y 577 and is 67 px high.
            int drawX = 400 + btn_DPad_right * 2 - btn_DPad_left;
            int drawY = 580 + btn_DPad_down * 2 - btn_DPad_up;
            int size = 70 - btn_DPad_right - btn_DPad_left;
            int size2 = 70 - btn_DPad_down - btn_DPad_up;
            spriteBatch.Draw(tex_DPad, new Rectangle(drawX,drawY,size,size2), Color.White);
            spriteBatch.Draw(tex_stick_ud, new Rectangle(drawX, drawY, size, size2), Color.White);
            spriteBatch.Draw(tex_stick_lr, new Rectangle(drawX, drawY, size, size2), Color.White);

            // English and Japanese captions; Game1.drawString receives both.
            String[] str = { "Quick Chord Select", "クイックコード選択" };
            Game1.drawString(spriteBatch, 0, str, new Vector2(400, 650), Color.White, new Color(80, 80, 80));
        }


        private void drawChord(SpriteBatch spriteBatch,cGen gen,Color color1)
        {

            for (int i = 0; i < (int)BOX.NUM; i++)
            {
                // Shadows the class constants so that each row's y can be offset by its index.
                int drawx = cChordDefine.drawx;
                int drawy = cChordDefine.drawy + i * drawspan;
                spriteBatch.Draw(this.tex_chord_bg, new Rectangle(drawx, drawy, cChordDefine.draww, cChordDefine.drawh), color1);
                // The hovered slot gets a translucent white overlay; the D-pad selection below
                // gets a red frame that is 5 px larger on each side.
                if (this.cursorIdx == i)
                {
                    spriteBatch.Draw(this.tex_panel_add, new Rectangle(drawx, drawy, cChordDefine.draww, cChordDefine.drawh), new Color(255, 255, 255, 200));
                }
                if (this.idx == i)
                {
                    spriteBatch.Draw(this.tex_panel_add, new Rectangle(drawx - 5, drawy - 5, cChordDefine.draww + 10, cChordDefine.drawh + 10), new Color(255, 0, 50, 200));
                }

                // The slot name is passed as both language entries because it reads the same in
                // either.
                String[] str = { name[page, i], name[page, i] };

                Game1.drawString(spriteBatch, 0, str, new Vector2(drawx + 10, drawy + 4), Color.White, Color.Blue);
            }

            // The page counter is 1-based, so page 0 is shown as 1.
            Game1.drawString_com(spriteBatch, 0, String.Format("({0}/{1})",page+1,(int)BOX.PAGE), new Vector2(400, 540), Color.White, Color.DarkGreen);

        }


    }
}
