/*
 * Runs a metronome as a game component that plays one click each time the accumulated frame time
 * passes the beat length. setValue turns a settings array into the beat count, note value, sound
 * kind, tempo, volume and the beat length in milliseconds. begin starts the clicks and end stops
 * them, while Update advances the timer every frame. The beat counter runs from 0 up to upper - 1
 * and is handed to the sound call with each click.
 */
using System;
using Microsoft.Xna.Framework;

namespace vguitar
{
    class cMetroCount : GameComponent
    {
        /// <summary> 拍の数（分子）</summary>
        public int Upper
        {
            set { upper = value; }
            get { return upper; }
        }
        /// <summary> 拍の長さ（分母）</summary>
        public int Lower
        {
            set { lower = value; }
            get { return lower; }
        }
        public int Kind
        {
            set { kind = value; }
            get { return kind; }
        }
        public int Tempo
        {
            set { tempo = value; }
            get { return tempo; }
        }


        private int upper;
        private int lower;
        private int kind;
        private int tempo;
        private bool playState;
        private int count;
        private double interval;
        private double time;
        private AudioManager audioManager;
        private cSound sound;

        public cMetroCount(Game game, AudioManager am)
            : base(game)
        {
            audioManager = am;
            sound = new cSound();
        }

        public override void Initialize()
        {
            upper = 6;
            lower = 4;
            kind = 0;
            // Defaults only; interval is not derived here.
            tempo = 120;
        }

        public void begin()
        {
            count = 0;
            // Starting the timer at a full interval makes the first click sound on the first
            // Update after begin, with count 0.
            time = interval;
            playState = true;
        }

        public void end()
        {
            playState = false;
        }

        public bool isPlay()
        {
            return playState;
        }

        public void setValue(int[] val)
        {
            // val must have an entry at every METRO index used below.
            upper = val[(int)METRO.UPPER];
            // The note value is 2^val[1]: 2 gives a quarter note (4) and 3 an eighth note (8).
            lower = (int)Math.Pow(2, val[(int)METRO.LOWER]);
            kind = val[(int)METRO.KIND];
            tempo = val[(int)METRO.TEMPO];
            sound.setVolume(val[(int)METRO.VOLUME]);
            // Beat length in ms: tempo 120 gives 500; with lower 4 it stays 500, with lower 8 it
            // becomes 250. interval is 0 until setValue runs, so begin before that clicks every
            // frame.
            interval = 1000 * (60.0 / tempo);
            interval *= 4.0 / lower;
        }

        public override void Update(GameTime gameTime)
        {
            if (playState == true)
            {
                time += gameTime.ElapsedGameTime.TotalMilliseconds;
                // At most one click per frame, even when a long frame has passed several
                // intervals.
                if (interval <= time)
                {
                    // Subtracting keeps the remainder, so timing error does not build up: with
                    // interval 500 and 16.7 ms frames, time reaches 501 after 30 frames, clicks,
                    // and carries 1 ms forward.
                    time -= interval;      /* 経過時間をリセット */
                    sound.se_metro(audioManager, kind, count);    /* 音を出す */
                    count++;            /* 節数に１を加える */
                    // With upper 6, the counts sent are 0 to 5 and then 0 again; an upper of 0 or
                    // less keeps count at 0.
                    if (count >= upper)
                    {   /* 節数が規定値に達したら */
                        count = 0;      /* 節数をゼロに */
                    }
                }
            }
        }
    }
}
