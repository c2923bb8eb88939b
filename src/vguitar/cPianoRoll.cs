/*
 * Draws a vertical piano keyboard image and lights the key sounding on each played string of a
 * cGen. Each note from pos2note is split into a pitch class and an octave. The octave moves the
 * mark up 105 px per step from y 420, and the pitch class picks an offset from w for white keys or
 * from b for black keys, where -1 marks a key of the other kind.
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
    class cPianoRoll
    {
        ContentManager content;
        Texture2D tex_piano;
        Texture2D tex_piano_on;

        public cPianoRoll(IServiceProvider serviceProvider)
        {
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";
        }

        public void LoadContent()
        {
            tex_piano = content.Load<Texture2D>("img\\roll_p");
            tex_piano_on = content.Load<Texture2D>("img\\roll_on");
        }

        public void Draw(SpriteBatch spriteBatch,cGen gen)
        {
            // Example: note 14 gives pitch class 2 and octave 1, so y is 315, and the white-key
            // offset 77 puts the mark at sy + 392.
            int[] w = { 92, -1, 77, -1, 62, 47, -1, 32, -1, 17, -1, 2 };
            int[] b = { -1, 88, -1, 70, -1, -1, 43, -1, 26, -1, 9, -1 };
            int sx = 1120;
            int sy = 60;
            
            int offset_w = 74;
            int offset_b = 28;
            spriteBatch.Begin();
            spriteBatch.Draw(tex_piano, new Vector2(sx, sy), Color.White);
      
            for (int i = 0; i < (int)GEN.NUM; i++)
            {
                if (gen.pos[i] != -1)
                {
                    int tmp = gen.pos2note(i)%12;
                    int over = (gen.pos2note(i) / 12);
                    int y = 420-(over*105);
                    // Guards against negative notes, because in C# % keeps the sign of a negative
                    // dividend.
                    if (tmp >=0)
                    {
                        if (w[tmp] != -1)
                        {
                            // White-key marks start 74 px in and are 30 by 13 px; black-key marks
                            // start 28 px in and are 46 by 9 px.
                            spriteBatch.Draw(tex_piano_on, new Rectangle(sx + offset_w, sy+ y + w[tmp], 25 + 5, 9 + 4), Color.White);
                        }
                        else//黒鍵
                        {
                            spriteBatch.Draw(tex_piano_on, new Rectangle(sx + offset_b, sy + y + b[tmp], 45 + 1, 9), Color.White); 
                        }
                    }
 
                }
            }
  
            
            spriteBatch.End();
        }
    }
}
