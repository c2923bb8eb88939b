/*
 * Drives XACT playback: Initialize loads the engine and an effect bank, and bankSet swaps in one
 * instrument's banks. Play3DCue starts a cue under an integer slot and restarts whatever that slot
 * held. Each Update pools stopped cues, refreshes the pitch of the rest and ticks the engine.
 * bankSet must come before any Play3DCue with a slot below 200.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace vguitar
{
	public class AudioManager : GameComponent
	{
		AudioEngine audioEngine;
		WaveBank waveBank, waveBankSE;
		SoundBank soundBank, soundBankSE;
		AudioListener listener = new AudioListener();
		AudioEmitter emitter = new AudioEmitter();
		
		/// <summary>
		/// Holds sounding or recently stopped cues. Play3DCue reuses an entry with a matching idx,
		/// so each idx appears at most once.
		/// </summary>
		List<Cue3D> activeCues = new List<Cue3D>();
		Stack<Cue3D> cuePool = new Stack<Cue3D>();
		string instrument;

		public AudioListener Listener
		{
			get { return listener; }
		}

		private class Cue3D
		{
			public Cue Cue;
			public IAudioEmitter Emitter;
			/// <summary>
			/// A slot below 200 picks the instrument bank; any other slot picks the effect bank.
			/// </summary>
			public int idx;
		}

		public AudioManager(Game game, int kind)
			:base(game)
		{
            instrument = "";
		}

		public override void Initialize()
		{
			audioEngine = new AudioEngine("Content/sound/vguitar.xgs");
			waveBankSE = new WaveBank(audioEngine, "Content/sound/Wave BankSE.xwb");
			soundBankSE = new SoundBank(audioEngine, "Content/sound/Sound BankSE.xsb");
			base.Initialize();
		}

		/// <summary>
		/// Kinds 0 to 7 map to bank names and any other kind maps to none. Banks reload only when
		/// the name changes, so calling with 4 twice loads crunch once.
		/// </summary>
		public void bankSet(int kind)
		{
			string str = "none";
			switch(kind){
			case 0:
				str = "clean";
				break;
			case 1:
				str = "chorus";
				break;
			case 2:
				str = "jazz";
				break;
			case 3:
				str = "jazzc";
				break;
			case 4:
				str = "crunch";
				break;
			case 5:
				str = "heavy";
				break;
			case 6:
				str = "tremolo";
				break;
			case 7:
				str = "acoustic";
				break;
			}
			if(str != instrument){
				allMute();
				audioEngine.Update();
				instrument = str;
				// Cleared cues are disposed and dropped rather than pooled, because they belong
				// to the old bank.
				foreach(Cue3D cue3D in activeCues){
					cue3D.Cue.Dispose();
				}
				activeCues.RemoveRange(0, activeCues.Count);
				if(soundBank != null){
					soundBank.Dispose();
				}
				if(waveBank != null){
					waveBank.Dispose();
				}
				waveBank = new WaveBank(audioEngine, "Content/sound/Wave Bank_" + instrument + ".xwb");
				soundBank = new SoundBank(audioEngine, "Content/sound/Sound Bank_" + instrument + ".xsb");
			}
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					soundBank.Dispose();
                    soundBankSE.Dispose();
					waveBank.Dispose();
                    waveBankSE.Dispose();
					audioEngine.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		public override void Update(GameTime gameTime)
		{
			int i = 0;
			// i advances only when nothing is removed, because RemoveAt shifts later entries down.
			while (i < activeCues.Count)
			{
				Cue3D cue3D = activeCues[i];

				if (cue3D.Cue.IsStopped)
				{
					cue3D.Cue.Dispose();
					cuePool.Push(cue3D);
					activeCues.RemoveAt(i);
				}
				else
				{
					pitch(cue3D);
					i++;
				}
			}

			audioEngine.Update();
			base.Update(gameTime);
		}

		/// <summary>
		/// A repeated idx stops and disposes the slot's old cue and refills its wrapper in place,
		/// so it is not added again.
		/// </summary>
		public Cue Play3DCue(string cueName, IAudioEmitter emitter, int idx)
		{
			Cue3D cue3D;
			int i;
			bool flag = false;

			for(i=0; i<activeCues.Count; i++){
				if(activeCues[i].idx == idx){
					flag = true;
					break;
				}
			}
			if(flag){
				cue3D = activeCues[i];
				cue3D.Cue.Stop(AudioStopOptions.AsAuthored);
				cue3D.Cue.Dispose();
			}else if(cuePool.Count > 0){
				cue3D = cuePool.Pop();
			}else{
				cue3D = new Cue3D();
			}
            if (idx < 200)
            {
                // Instrument cues are named with the bank prefix, so instrument crunch and cueName
                // x give crunch_x.
                cue3D.Cue = soundBank.GetCue(instrument + "_" + cueName);
            }
            else
            {
                cue3D.Cue = soundBankSE.GetCue(cueName);
            }
			cue3D.idx = idx;
			cue3D.Emitter = emitter;
			// Volume is set once here, while pitch is refreshed on every Update.
			volume(cue3D);
			cue3D.Cue.Play();
			if(flag == false){
				activeCues.Add(cue3D);
			}
			
			return cue3D.Cue;
		}

		private void Apply3D(Cue3D cue3D)
		{
			emitter.Position = cue3D.Emitter.Position;
			emitter.Forward = cue3D.Emitter.Forward;
			emitter.Up = cue3D.Emitter.Up;
			emitter.Velocity = cue3D.Emitter.Velocity;
			cue3D.Cue.Apply3D(listener, emitter);
		}

		private void pitch(Cue3D cue3D)
		{
			cue3D.Cue.SetVariable("Pitch", cue3D.Emitter.Pitch);
		}
		private void volume(Cue3D cue3D)
		{
			cue3D.Cue.SetVariable("Volume", cue3D.Emitter.Volume);
		}
		
		/// <summary>
		/// Stopped cues stay listed until Update sees IsStopped and pools them.
		/// </summary>
		public void allMute()
		{
			for(int i=0; i<activeCues.Count; i++){
				activeCues[i].Cue.Stop(AudioStopOptions.AsAuthored);
			}
		}
		/// <summary>
		/// Effect cues played here are not tracked, so Update never pitches them and allMute cannot
		/// stop them.
		/// </summary>
		public void play(string str)
		{
			soundBankSE.PlayCue(str);
		}
	}
}
