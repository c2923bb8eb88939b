/*
 * Acts as a fixed 3D audio emitter that turns note numbers and sound-effect requests into named
 * cues played through an AudioManager. Every play method passes this object as the emitter along
 * with an index, so the position, orientation, pitch and volume held here go with each cue. Notes
 * look up cue names in a table, effects use literal names with index 255, and metronome clicks use
 * 254 or 253.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace vguitar
{
    class cSound : IAudioEmitter
    {
        private Vector3 position;
        private Vector3 forward;
        private Vector3 up;
        private Vector3 velocity;
        private float pitch, volume;
        public Vector3 Position { get { return position; } set { position = value; } }
        public Vector3 Forward { get { return forward; } set { forward = value; } }
        public Vector3 Up { get { return up; } set { up = value; } }
        public Vector3 Velocity { get { return velocity; } protected set { velocity = value; } }
        /// <summary>
        /// Pitch, Volume and Velocity have protected setters, so outside code changes pitch and
        /// volume only through setPitch and setVolume.
        /// </summary>
        public float Pitch { get { return pitch; } protected set { pitch = value; } }
        public float Volume { get { return volume; } protected set { volume = value; } }
        
        /// <summary>
        /// Maps a note number to a cue name one semitone per entry; play looks up only indices 1 to
        /// 59 of these 60 entries.
        /// </summary>
        private string[] note = {"",   ""/* 미동작 */, "d1", "ds1", "e1", "f1", "fs1", "g1", "gs1", "a1", "as1", "b1", "c2", "cs2", "d2", "ds2", "e2", "f2", "fs2", "g2", "gs2", "a2", "as2", "b2", "c3", "cs3", "d3", "ds3", "e3", "f3", "fs3", "g3", "gs3", "a3", "as3", "b3", "c4", "cs4", "d4", "ds4", "e4", "f4", "fs4", "g4", "gs4", "a4", "as4", "b4", "c5", "cs5", "d5", "ds5", "e5", "f5", "", "", "", "", "", ""};

        public cSound()
        {
            Position = new Vector3(0, 0, -4000);
            Forward  = Vector3.Forward;
            Up       = Vector3.Up;
            Velocity = Vector3.Zero;
            Pitch    = 0;
        }

        public void setPitch(int val)
        {
            // Scales the step by 12, e.g. 2 becomes 24 and -1 becomes -12.
            Pitch = val * 12;
        }
        public void setVolume(int val)
        {
            // Scales by 10, e.g. 5 becomes 50; Volume stays 0 until this is called.
            Volume = val * 10;
        }

        public void play(AudioManager audioManager, int num, int idx)
        {
            // Numbers outside 1 to 59 are dropped without a cue, which keeps the lookup inside the
            // table.
            if (num < 60 && num > 0)
	        {
                audioManager.Play3DCue(note[num], this, idx);
	        }
        }
        public void allMute(AudioManager audioManager)
        {
            audioManager.allMute();
        }
        public void se_select(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_select", this, 255);
        }
        public void se_select_index(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_select_index", this, 255);
        }
        public void se_open(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_open", this, 255);
        }
        public void se_close(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_close", this, 255);
        }
        public void se_load(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_load", this, 255);
        }
        public void se_save(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_save", this, 255);
        }
        public void se_end(AudioManager audioManager)
        {
            audioManager.Play3DCue("se_close", this, 255);
        }
        public void se_guitar(AudioManager audioManager, String guitar)
        {
            audioManager.Play3DCue(guitar, this, 255);
        }
        public void se_metro(AudioManager audioManager, int kind, int count)
        {
            String[,] wav = {
                            {"se_metro_dr1", "se_metro_dr2"},
                            {"se_metro_d1" , "se_metro_d2"},
                            {"se_metro_a1" , "se_metro_a2"}};

            // Count 0 plays the first column of the row chosen by kind with index 254, any other
            // count the second with 253; kind must be 0 to 2 or the array access throws.
            if (count == 0)
            {
                audioManager.Play3DCue(wav[kind, 0], this, 254);
            }
            else
            {
                audioManager.Play3DCue(wav[kind, 1], this, 253);
            }
        }
    }
}
