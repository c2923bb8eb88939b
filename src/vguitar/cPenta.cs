/*
 * Keeps the chosen pentatonic pattern (kind) and writes it into gen.penta as a five-fret box of
 * markers for the neck to draw. Up and Down move kind between 0 and PENTA.NUM-1, or only up to 2
 * in the trial mode that the last Update recorded. setPenta must run after a change for the neck's
 * box to follow. Draw lists every pattern in PENTA mode, with the selected row held in place, and
 * otherwise shows only the current one.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace vguitar
{
    /// <summary>
    /// ペンタトニック・スケール選択 (0: なし, 1..5: メジャー, 6..10: マイナー)
    /// </summary>
    class cPenta
    {
        const int drawx = 500;   // 描画場所x座標
        const int drawy = 555;   // 描画場所y座標
        /// <summary>
        /// Width of the panel, also used for the hover area.
        /// </summary>
        const int draww = 410;
        const int drawh = 45;    // 描画高さ

        // 各スケールの音 (ルートからの半音)
        static readonly int[] major = { 0, 2, 4, 7, 9 };
        static readonly int[] minor = { 0, 3, 5, 7, 10 };

        ContentManager content;
        Texture2D tex_panel;
        Texture2D tex_panel_add;
        Texture2D tex_chord_bg;

        /// <summary>
        /// Index of the selected pattern, starting at 0.
        /// </summary>
        int kind;
        bool isTrial;
        public bool onCursor;

        public cPenta(IServiceProvider serviceProvider)
        {
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";
        }

        public void LoadContent()
        {
            tex_panel = content.Load<Texture2D>(@"img/chord1_panel");
            tex_panel_add = content.Load<Texture2D>(@"img/chord1_panel_add");
            tex_chord_bg = content.Load<Texture2D>(@"img/chord1_bg");
        }

        public void Update(int x, int y, bool trial)
        {
            // The hover area reaches 5 pixels above the panel, and all four bounds are strict.
            onCursor = x > drawx && x < drawx + draww && y > drawy - 5 && y < drawy + drawh;
            isTrial = trial;
        }

        public bool Up()
        {
            if (kind <= 0) return false;
            kind--;
            return true;
        }

        public bool Down()
        {
            // In trial mode only the first two patterns can be picked, as with chord types.
            int max = (int)PENTA.NUM - 1;
            if (isTrial)
            {
                // Capping kind at 2 leaves no scale plus the first two major boxes.
                max = 2;
            }
            if (kind >= max) return false;
            kind++;
            return true;
        }

        public int getKind()
        {
            return kind;
        }

        /// <summary>
        /// Box n of a scale starts, on the lowest string, at the n-th note of the scale; 1 marks a
        /// note of the scale and 2 its root, 5 frets across.
        /// </summary>
        public void setPenta(ref cGen gen)
        {
            // kinds 1..5 are major and 6..10 minor, and (kind-1)%5 is the box number; kind 7, for
            // example, takes the minor scale and starts at 3.
            int[] scale = kind > 5 ? minor : major;
            int start = kind == 0 ? 0 : scale[(kind - 1) % 5];
            for (int s = 0; s < (int)GEN.NUM; s++)
            {
                for (int j = 0; j < 5; j++)
                {
                    // Gives the semitones above the open lowest string (index 5) of the note at
                    // column j shifted by start, and the second modulo keeps a negative difference
                    // in 0..11. With kind 7, string 5 gets 3, 4 and 5 at j = 0, 1 and 2, so j = 1
                    // is left unmarked.
                    int degree = ((gen.tuning[s] - gen.tuning[5] + j + start) % 12 + 12) % 12;
                    int i = Array.IndexOf(scale, degree);
                    // kind 0 clears every marker, whatever the tuning.
                    gen.penta[s, j] = kind == 0 || i < 0 ? 0 : (i == 0 ? 2 : 1);
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, MODE mode, Color color1)
        {
            cChordString cs = new cChordString();
            spriteBatch.Begin();
            if (mode == MODE.PENTA)
            {
                // 選択中の行を固定して一覧をスクロール
                for (int i = 0; i < (int)PENTA.NUM; i++)
                {
                    // Rows that Down cannot reach in trial mode are greyed.
                    bool locked = isTrial && i > 2;
                    // The offset (i-kind)*drawh keeps the selected row at drawy, with the other
                    // patterns stacked above and below it.
                    spriteBatch.Draw(i == kind ? tex_panel_add : tex_panel, new Rectangle(drawx, drawy + (i - kind) * drawh, draww, drawh),
                        i == kind ? new Color(255, 255, 255, 200) : Game1.transColor(color1, 200));
                    Game1.drawString(spriteBatch, 1, new string[2] { cs.get_pentaString(i, 0), cs.get_pentaString(i, 1) },
                        new Vector2(drawx + 20, drawy + 6 + (i - kind) * drawh), locked ? Color.Gray : Color.White, locked ? Color.DimGray : Color.Blue);
                }
            }
            else
            {
                spriteBatch.Draw(tex_chord_bg, new Rectangle(drawx, drawy, draww, drawh), color1);
                Game1.drawString(spriteBatch, 1, new string[2] { cs.get_pentaString(kind, 0), cs.get_pentaString(kind, 1) },
                    new Vector2(drawx + 20, drawy + 6), kind == 0 ? Color.Gray : Color.White, kind == 0 ? Color.DimGray : Color.Blue);
            }
            spriteBatch.End();
        }
    }
}
