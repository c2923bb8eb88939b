/*
 * Tracks a float cursor position moved by stick input, keeps it inside a fixed screen area and
 * draws one of several guide combinations beside it. move divides the input by 10, so a value of
 * 100 moves 10 pixels, and y is subtracted so a positive dy moves up the screen. posSave pins the
 * next Draw to a saved position, and Draw consumes it and resets it. The pushUp/Down/Left/Right
 * methods offset the stick guide by 5 pixels, and Update eases that offset back by one pixel per
 * call, so it settles after five calls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace vguitar
{
    class cCursor
    {
        // コンテンツマネージャー
        ContentManager content;

        Texture2D tex_cursor;

        // ガイド用
        Texture2D tex_a;
        Texture2D tex_b;
        Texture2D tex_LS;
        Texture2D tex_stick_ud;
        Texture2D tex_stick_lr;


        // カーソル座標
        float x = 170, y = 200;
        /// <summary>
        /// -1 in both coordinates means no saved position; Draw uses the saved pair unless both are
        /// negative.
        /// </summary>
        float backx = -1, backy = -1;   // カーソル座標退避用
        // ガイドボタン位置調整
        int btn_x = 0;
        /// <summary>
        /// Guide nudge offsets, limited to −5..5 by the push methods and decayed toward 0 by
        /// Update.
        /// </summary>
        int btn_y = 0;



        // コンストラクタ
        public cCursor(IServiceProvider serviceProvider)
        {
            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");
            content.RootDirectory = "Content";
        }

        // コンテンツ読み込み
        public void LoadContent()
        {
            tex_cursor = content.Load<Texture2D>(@"img/angle");

            tex_a = content.Load<Texture2D>(@"img/btn/xboxControllerButtonA");
            tex_b = content.Load<Texture2D>(@"img/btn/xboxControllerButtonB");
            tex_LS = content.Load<Texture2D>(@"img/btn/xboxControllerLeftThumbstick");
            tex_stick_ud = content.Load<Texture2D>(@"img/stick_ud");
            tex_stick_lr = content.Load<Texture2D>(@"img/stick_lr");
        }

        // 座標を退避する
        public void posSave(int posx, int posy)
        {
            backx = posx;
            backy = posy;
        }

        // ガイドボタン上下左右
        public void pushUp()
        {
            btn_y = -5;
        }
        public void pushDown()
        {
            btn_y = 5;
        }
        public void pushLeft()
        {
            btn_x = -5;
        }
        public void pushRight()
        {
            btn_x = 5;
        }

        public void Update()
        {
            // スティックを倒すエフェクト
            if (btn_x > 0)
            {
                btn_x--;
            }
            if (btn_x < 0)
            {
                btn_x++;
            }
            if (btn_y > 0)
            {
                btn_y--;
            }
            if (btn_y < 0)
            {
                btn_y++;
            }
        }

        // x座標取得
        public int getx()
        {
            return (int)x;
        }

        // y座標取得
        public int gety()
        {
            return (int)y;
        }

        // 移動量を渡して移動させる
        public void move(int dx, int dy)
        {
            // The division keeps fractions in the float fields while getx/gety truncate: three
            // moves with dx = 15 add 4.5 to x, but getx rises by only 4 from a whole-number start.
            x += (dx / 10.0f);
            y -= (dy / 10.0f);

            // ウィンドウをはみ出すのを防ぐ
            if (x < 0) x = 0;
            if (y < 0) y = 0;
            // x is kept in 0..1232 and y in 0..672.
            if (x > 1232) x = 1232;
            if (y > 672) y = 672;
        }

        // 描画
        public void Draw(SpriteBatch spriteBatch, int kind)
        {
            float dx, dy;

            // The saved position takes effect only for this one Draw; callers that want it held
            // must call posSave before every Draw.
            if( backx < 0 && backy < 0 )
            {
                dx = x; dy = y;
            }
            else
            {
                dx = backx;
                dy = backy;
            }


            spriteBatch.Begin();

            // Kinds 1–3 draw the marker with A/B hints, and kinds 4–7 draw stick guides shifted by
            // btn_x/btn_y; any other kind draws nothing but still runs Begin/End and clears the
            // saved position.
            switch ( kind )
            {
                case 1:
                    // 角度の点
                    spriteBatch.Draw(tex_cursor, new Vector2((int)dx, (int)dy), Color.White);
                    break;
                case 2:
                    // 角度の点 + A
                    spriteBatch.Draw(tex_cursor, new Vector2((int)dx, (int)dy), Color.White);
                    // The button hints use alpha 0x96 (150 of 255), so they draw partly
                    // transparent.
                    spriteBatch.Draw(tex_a, new Rectangle((int)dx + 50, (int)dy + 20, 32, 32), new Color(0xff, 0xff, 0xff, 0x96));
                    break;
                case 3:
                    // 角度の点 + A + B
                    spriteBatch.Draw(tex_cursor, new Vector2((int)dx, (int)dy), Color.White);
                    spriteBatch.Draw(tex_a, new Rectangle((int)dx + 50, (int)dy + 20, 32, 32), new Color(0xff, 0xff, 0xff, 0x96));
                    spriteBatch.Draw(tex_b, new Rectangle((int)dx + 80, (int)dy + 20, 32, 32), new Color(0xff, 0xff, 0xff, 0x96));
                    break;
                case 4:
                    // スティック + 奥行ガイド
                    spriteBatch.Draw(tex_LS, new Rectangle((int)dx + 50 + btn_x, (int)dy + 20 + btn_y, 40, 40), Color.White);
                    spriteBatch.Draw(tex_stick_ud, new Rectangle((int)dx + 47 + btn_x, (int)dy + 0 + btn_y + 16, 45, 45), Color.White);
                    break;
                case 5:
                    // スティック + 3時ガイド
                    spriteBatch.Draw(tex_LS, new Rectangle((int)dx + 50 + btn_x, (int)dy + 20 + btn_y, 40, 40), Color.White);
                    spriteBatch.Draw(tex_stick_lr, new Rectangle((int)dx + 46 + btn_x, (int)dy + 0 + btn_y + 16, 45, 45), Color.White);
                    break;
                case 6:
                    // スティック + 3時ガイド + A
                    spriteBatch.Draw(tex_LS, new Rectangle((int)dx + 50 + btn_x, (int)dy + 20 + btn_y, 40, 40), Color.White);
                    spriteBatch.Draw(tex_stick_lr, new Rectangle((int)dx + 46 + btn_x, (int)dy + 0 + btn_y + 16, 45, 45), Color.White);
                    spriteBatch.Draw(tex_a, new Rectangle((int)dx + 70 + btn_x, (int)dy + 0 + btn_y + 43, 30, 30), new Color(0xff, 0xff, 0xff, 0x96));
                    break;
                case 7:
                    // スティック + 3時ガイド + 奥行ガイド
                    spriteBatch.Draw(tex_LS, new Rectangle((int)dx + 50 + btn_x, (int)dy + 20 + btn_y, 40, 40), Color.White);
                    spriteBatch.Draw(tex_stick_ud, new Rectangle((int)dx + 47 + btn_x, (int)dy + 0 + btn_y + 16, 45, 45), Color.White);
                    spriteBatch.Draw(tex_stick_lr, new Rectangle((int)dx + 46 + btn_x, (int)dy + 0 + btn_y + 16, 45, 45), Color.White);
                    break;
                default:
                    break;
            }

            spriteBatch.End();

            // Reset after drawing, so the next frame returns to the live x/y unless posSave is
            // called again.
            backx = -1;
            backy = -1;
        }

    }
}
