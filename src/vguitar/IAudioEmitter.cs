/*
 * AudioManager reads Volume when a cue starts and Pitch on every Update.
 */
namespace vguitar
{
	public interface IAudioEmitter
	{
		Microsoft.Xna.Framework.Vector3 Position { get; }
		Microsoft.Xna.Framework.Vector3 Forward { get; }
		Microsoft.Xna.Framework.Vector3 Up { get; }
		Microsoft.Xna.Framework.Vector3 Velocity { get; }

		float Pitch { get; }
		float Volume { get; }
	}
}
