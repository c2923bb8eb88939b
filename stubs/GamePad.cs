// Stand-in for the game pad on a machine without one: pad 1 is read from the keyboard unless a
// real pad is connected (see the README for the keys). cKey binds to it through namespace vguitar.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace vguitar
{
	static class GamePad
	{
		public static GamePadState GetState(PlayerIndex index)
		{
			GamePadState real = Microsoft.Xna.Framework.Input.GamePad.GetState(index);
			if (real.IsConnected || index != PlayerIndex.One)
			{
				return real;
			}
			KeyboardState k = Keyboard.GetState();
			Buttons b = 0;
			Keys[] keys = { Keys.Z, Keys.X, Keys.C, Keys.V, Keys.Q, Keys.E, Keys.B, Keys.Enter, Keys.Back };
			Buttons[] pad = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.LeftShoulder, Buttons.RightShoulder,
				Buttons.RightStick, Buttons.Start, Buttons.Back };
			for (int i = 0; i < keys.Length; i++)
			{
				if (k.IsKeyDown(keys[i])) b |= pad[i];
			}
			Vector2 left = new Vector2(axis(k, Keys.Left, Keys.Right), axis(k, Keys.Down, Keys.Up));
			Vector2 right = new Vector2(0, axis(k, Keys.G, Keys.T));
			return new GamePadState(new GamePadThumbSticks(left, right),
				new GamePadTriggers(k.IsKeyDown(Keys.R) ? 1 : 0, k.IsKeyDown(Keys.F) ? 1 : 0),
				new GamePadButtons(b),
				new GamePadDPad(state(k, Keys.W), state(k, Keys.S), state(k, Keys.A), state(k, Keys.D)));
		}

		static float axis(KeyboardState k, Keys minus, Keys plus)
		{
			return (k.IsKeyDown(plus) ? 1 : 0) - (k.IsKeyDown(minus) ? 1 : 0);
		}

		static ButtonState state(KeyboardState k, Keys key)
		{
			return k.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
		}
	}
}
