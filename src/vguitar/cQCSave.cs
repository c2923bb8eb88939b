/*
 * Holds and draws a quick chord save/load panel for a list of slots, each with a name and a date.
 * LB and RB pick Load (kind 0) or Save (kind 1), and Up and Down move saveIndex between slots. The
 * setters fill slot names and times, either all at once or for the selected slot. Update stores
 * the cursor position and hit-tests a separate on-screen Load/Save button, which drawBtn draws.
 * Draw renders the panel only between Start and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using System;

namespace vguitar
{
    class cQCSave
    {
        private ContentManager content;
        private Texture2D tex_back;
        private Texture2D tex_panel;
        private Texture2D tex_panel_add;
        private Texture2D tex_chord_bg;
        private Texture2D tex_rb;
        private Texture2D tex_lb;
        private Texture2D tex_a;
        private Texture2D tex_b;
        private Texture2D tex_y;
        private Texture2D tex_x;

        private const int drawx = 250;
        private const int drawy = 50;
        private const int drawspan = 50;
        private int saveIndex;
        private int kind;
        private int kind2;
        /// <summary>
        /// One name and one date per slot, both indexed by saveIndex.
        /// </summary>
        private string[] name = new string[(int)QCSAVE.NUM];
        private DateTime[] date = new DateTime[(int)QCSAVE.NUM];
        private bool openQCSave = false;
        private int curX;
        private int curY;
        private const int btnx = 50;
        private const int btny = 620;
        private const int btnw = 134;
        private const int btnh = 52;
        /// <summary>
        /// True while the cursor lies inside the Load/Save button; refreshed on each Update call.
        /// </summary>
        public bool onCursor;

        public cQCSave(IServiceProvider serviceProvider)
        {
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";
            // Filling every slot here means no entry is null before any names are loaded.
            init();
        }

        public void LoadContent()
        {
            this.tex_back = content.Load<Texture2D>(@"img\btn\xboxControllerBack");
            this.tex_a = content.Load<Texture2D>(@"img\btn\xboxControllerButtonA");
            this.tex_b = content.Load<Texture2D>(@"img\btn\xboxControllerButtonB");
            this.tex_y = content.Load<Texture2D>(@"img\btn\xboxControllerButtonY");
            this.tex_x = content.Load<Texture2D>(@"img\btn\xboxControllerButtonX");
            this.tex_panel = content.Load<Texture2D>("img\\chord1_panel");
            this.tex_panel_add = content.Load<Texture2D>("img\\chord1_panel_add");
            this.tex_chord_bg = content.Load<Texture2D>("img\\chord1_bg");
            this.tex_lb = content.Load<Texture2D>(@"img\btn\xboxControllerLeftShoulder");
            this.tex_rb = content.Load<Texture2D>(@"img\btn\xboxControllerRightShoulder");
        }

        public void Start()
        {
            this.openQCSave = true;
        }

        public void End()
        {
            this.openQCSave = false;
        }

        public void init()
        {
            for (int i = 0; i < (int)QCSAVE.NUM; i++)
            {
                this.deleteIndex(i);
            }
        }

        public void deleteIndex(int index)
        {
            // An empty slot reads "*none" with DateTime.MinValue, which the draw code shows as a
            // dashed date.
            this.name[index] = "*none";
            this.date[index] = DateTime.MinValue;
        }

        public String getName(int index)
        {
            return this.name[index];
        }

        public void setName(int index, String str)
        {
            this.name[index] = str;
        }

        /// <summary>
        /// Returns true only when the selection moved; at Load (kind 0) it does nothing.
        /// </summary>
        public bool LB()
        {
            bool state = false;
            if (kind > 0) { kind -= 1; state = true; }
            return state;
        }

        public bool RB()
        {
            bool state = false;
            // kind stays within 0 (Load) and 1 (Save).
            if (kind < 1) { kind += 1; state = true; }
            return state;
        }

        public bool Up()
        {
            bool state = false;
            if (saveIndex > 0) { saveIndex -= 1; state = true; }
            return state;
        }

        public bool Down()
        {
            bool state = false;
            // saveIndex stays within 0 to 19.
            if (saveIndex < 19) { saveIndex += 1; state = true; }
            return state;
        }

        public bool isSave()
        {
            bool state = kind == 1;
            return state;
        }

        public int getSaveIndex()
        {
            return saveIndex;
        }

        public bool isExitA()
        {
            bool state = false;
            if (kind2 == 1) { state = true; }
            return state;
        }

        /// <summary>
        /// str needs at least QCSAVE.NUM entries. An empty string leaves that slot's current name
        /// unchanged, for example "*none".
        /// </summary>
        public void setFileNameAll(String[] str)
        {
            for (int i = 0; i < (int)QCSAVE.NUM; i++)
            {
                if (str[i] != "") this.name[i] = str[i];
            }
        }

        public void setFileName(String str)
        {
            this.name[saveIndex] = str;
        }

        /// <summary>
        /// d needs at least QCSAVE.NUM entries. Every date is copied, so DateTime.MinValue marks a
        /// slot as empty.
        /// </summary>
        public void setFileTimeAll(DateTime[] d)
        {
            for (int i = 0; i < (int)QCSAVE.NUM; i++)
            {
                this.date[i] = d[i];
            }
        }

        public void setFileTime(DateTime d)
        {
            this.date[saveIndex] = d;
        }

        /// <summary>
        /// Fixed cursor point at (300, 285), whatever the selection.
        /// </summary>
        public int getCurX()
        {
            return (drawx + 50);
        }


        public int getCurY()
        {
            return (drawy + 235);
        }

        private bool getOnCursor()
        {
            // The edges are excluded: the button spans x 50 to 184 and y 620 to 672, so x = 50
            // exactly counts as outside.
            if (curX > btnx && curX < btnx + btnw && curY > btny && curY < btny + btnh) return (true);
            return (false);
        }

        public void Update(int x, int y)
        {
            this.curX = x;
            this.curY = y;
            onCursor = getOnCursor();
        }

        public void Draw(SpriteBatch spriteBatch) {
            // Begin and End run even while the panel is closed, so nothing is drawn then.
            spriteBatch.Begin();
            if (openQCSave) {
                drawQCSave(spriteBatch);
            }
            spriteBatch.End();
        }

        private void drawQCSave(SpriteBatch spriteBatch) {
            String[] s;
            s = new String[2] { "Quick Chord Save/Load", "クイックコード セーブ/ロード" };
            spriteBatch.Draw(this.tex_panel, new Rectangle(drawx, 50, 800, 500), new Color(80, 80, 80, 220));
            Game1.drawString(spriteBatch, 2, s, new Vector2(280, 80), Color.White, Color.Black);
            // The highlight moves 250 pixels right for Save, from x 415 to 665.
            spriteBatch.Draw(this.tex_panel_add, new Rectangle(415 + kind * 250, 195, 165, 54), Color.White);
            spriteBatch.Draw(this.tex_lb, new Rectangle(450, 160, 80, 35), Color.White);
            s = new String[2] { "Load", "読込" };
            Game1.drawString(spriteBatch, 2, s, new Vector2(450, 200), Color.White, Color.Blue);
            spriteBatch.Draw(this.tex_rb, new Rectangle(715, 160, 80, 35), Color.White);
            s = new String[2] { "Save", "保存" };
            Game1.drawString(spriteBatch, 2, s, new Vector2(700, 200), Color.White, Color.Blue);
            // Slot numbers are shown from 1, so saveIndex 0 reads "1. *none" for an empty slot.
            s[0] = String.Format("{0}. {1}", saveIndex + 1, name[saveIndex]);
            Game1.drawString_com(spriteBatch, 2, s[0], new Vector2(400, 300), Color.White, Color.Blue);
            // An empty slot keeps DateTime.MinValue and shows dashes.
            if (date[saveIndex] == DateTime.MinValue) {
                s[0] = "(----/--/-- --:--:--)";
            }
            else {
                // Uses the default DateTime text form of the current culture.
                s[0] = String.Format("({0})", date[saveIndex]);
            }
            Game1.drawString_com(spriteBatch, 0, s[0], new Vector2(500, 350), Color.White, Color.Blue);
            // The A-button label follows the mode picked with LB/RB.
            if (kind == 0) {
                s = new String[2] { "Load", "読込" };
            }
            else {
                s = new String[2] { "Save", "保存" };
            }
            Game1.drawString(spriteBatch, 2, s, new Vector2(440, 395), Color.White, Color.Green);
            spriteBatch.Draw(this.tex_a, new Rectangle(390, 402, 40, 40), Color.White);
            s = new String[2] { "Back", "戻る" };
            Game1.drawString(spriteBatch, 2, s, new Vector2(740, 395), Color.White, Color.Green);
            spriteBatch.Draw(this.tex_b, new Rectangle(690, 402, 40, 40), Color.White);
            s = new String[2] { "Storage Device Change", "ストレージデバイス変更" };
            spriteBatch.Draw(this.tex_y, new Rectangle(650, 490, 30, 30), Color.White);
            Game1.drawString(spriteBatch, 0, s, new Vector2(690, 491), Color.White, Color.Green);
            s = new String[2] { "Delete", "消去" };
            spriteBatch.Draw(this.tex_x, new Rectangle(510, 490, 30, 30), Color.White);
            Game1.drawString(spriteBatch, 0, s, new Vector2(550, 491), Color.White, Color.Green);
        }

        public void drawBtn(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Drawn at the same rectangle that getOnCursor tests.
            spriteBatch.Draw(this.tex_panel, new Rectangle(btnx, btny, btnw, btnh), new Color(0, 0, 90, 170));
            String[] s;
            s = new String[2] { "Load/Save", "読込/保存" };
            Game1.drawString(spriteBatch, 0, s, new Vector2(btnx + 10, btny + 13), Color.White, new Color(80, 80, 80));
            spriteBatch.End();
        }
    }
}
