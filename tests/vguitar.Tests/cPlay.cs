using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace vguitar.Tests
{
    /// <summary>
    /// Runs Game1 frame by frame in its window (Xvfb), with the pad stand-in's keys pressed through
    /// MonoGame's keyboard state and the storage folder in a temporary place.
    /// </summary>
    class cPlay : IDisposable
    {
        public readonly Game1 game;
        public readonly string saveDir;
        readonly bool ownDir;

        public cPlay(bool trial = true, string dir = null)
        {
            Guide.SimulateTrialMode = trial;
            saveDir = dir ?? Directory.CreateTempSubdirectory("vguitar").FullName;
            ownDir = dir == null;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saveDir);
            game = new Game1();
            game.IsFixedTimeStep = false;
            for (int i = 0; i < 2000 && !(get<PHASE>("phase") == PHASE.MAIN && get<long>("delayTime") == 0); i++)
                quickFrame();
        }

        public string container => Path.Combine(saveDir, "SavedGames", get<string>("STORAGECONTAINER"));

        public void frames(int n)
        {
            for (int i = 0; i < n; i++) game.RunOneFrame();
        }

        static List<Keys> keys => (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        /// <summary>
        /// Holds the keys for one frame, then lets them go until the game has read them released
        /// (it reads no keys while it delays).
        /// </summary>
        public void press(params Keys[] k)
        {
            keys.AddRange(k);
            frames(1);
            keys.Clear();
            for (int i = 0; i < 60 && get<long>("delayTime") > 0; i++) quickFrame();
            quickFrame();
        }

        public void hold(params Keys[] k)
        {
            keys.Clear();
            keys.AddRange(k);
        }

        /// <summary>
        /// Waits out the dialogs and the frames the game delays after them, then lets it read the
        /// keys released.
        /// </summary>
        public void settle()
        {
            for (int i = 0; i < 600 && (Guide.IsVisible || get<long>("delayTime") > 0 || get<bool>("flag_openKeyBoardInput")); i++)
                quickFrame();
            quickFrame();
        }

        /// <summary>A frame whose Draw is skipped: software GL draws slowly.</summary>
        public void quickFrame()
        {
            game.SuppressDraw();
            game.RunOneFrame();
        }

        public void cursorTo(int x, int y)
        {
            object c = get<object>("cursor");
            set(c, "x", (float)x);
            set(c, "y", (float)y);
        }

        public T get<T>(string name) { return get<T>(game, name); }

        public static T get<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        public static void set(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        public static object call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        public bool exiting()
        {
            object platform = get<object>(game, "Platform");
            return get<int>(platform, "_isExiting") > 0;
        }

        public void Dispose()
        {
            keys.Clear();
            game.Dispose();
            if (ownDir) Directory.Delete(saveDir, true);
            // MonoGame shuts OpenAL down with the game; let the next game start it again.
            typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
        }
    }
}
