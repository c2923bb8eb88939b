// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (the console's Guide dialogs, sign-in,
// trial and marketplace), which MonoGame does not have. Dialogs are shown on the console and
// answered on standard input; the trial is never lifted by the game itself.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
	public enum MessageBoxIcon { None, Error, Warning, Alert }

	public class SignedInGamer
	{
		public string Gamertag;
		public PlayerIndex PlayerIndex;
		public static event EventHandler<SignedInEventArgs> SignedIn;
		public static event EventHandler<SignedOutEventArgs> SignedOut;

		internal static void signIn(SignedInGamer gamer)
		{
			SignedIn?.Invoke(null, new SignedInEventArgs { Gamer = gamer });
		}
	}

	public class SignedInEventArgs : EventArgs { public SignedInGamer Gamer; }
	public class SignedOutEventArgs : EventArgs { public SignedInGamer Gamer; }

	/// <summary>
	/// Signs in one local profile and hands finished dialogs to their callbacks on the game thread.
	/// </summary>
	public class GamerServicesComponent : GameComponent
	{
		public GamerServicesComponent(Game game) : base(game) { }

		public override void Initialize()
		{
			SignedInGamer.signIn(new SignedInGamer { Gamertag = Environment.UserName, PlayerIndex = PlayerIndex.One });
			base.Initialize();
		}

		public override void Update(GameTime gameTime)
		{
			Guide.runFinished();
			base.Update(gameTime);
		}
	}

	public static class Guide
	{
		class cDialog : IAsyncResult
		{
			public AsyncCallback callback;
			public object answer;
			public volatile bool done;
			public bool shown;
			public object AsyncState { get; set; }
			public WaitHandle AsyncWaitHandle => null;
			public bool CompletedSynchronously => false;
			public bool IsCompleted => done;
		}

		static readonly List<cDialog> pending = new List<cDialog>();
		static readonly object sync = new object();

		/// <summary>Billing stand-in: unpaid unless a test turns the trial off.</summary>
		public static bool SimulateTrialMode { get; set; } = true;
		public static bool IsTrialMode => SimulateTrialMode;
		public static bool IsVisible { get; private set; }

		public static void ShowMarketplace(PlayerIndex player)
		{
			Console.WriteLine("[Marketplace] There is no store on this machine; the game stays a trial.");
		}

		/// <summary>Runs, on the game thread, the callbacks of dialogs that have their answer.</summary>
		internal static void runFinished()
		{
			List<cDialog> ready;
			lock (sync)
			{
				ready = pending.FindAll(d => d.done);
				pending.RemoveAll(d => d.done);
				IsVisible = pending.Exists(d => d.shown);
			}
			foreach (cDialog d in ready)
				d.callback?.Invoke(d);
		}

		static IAsyncResult open(AsyncCallback callback, object state, Func<string, object> parse)
		{
			cDialog d = new cDialog { callback = callback, AsyncState = state, shown = true };
			lock (sync)
			{
				pending.Add(d);
				IsVisible = true;
			}
			new Thread(() =>
			{
				string line = Console.In.ReadLine();
				d.answer = line == null ? null : parse(line);
				d.done = true;
			}) { IsBackground = true }.Start();
			return d;
		}

		public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
			int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
		{
			Console.WriteLine("[" + title + "] " + text);
			int i = 0;
			foreach (string b in buttons)
				Console.WriteLine("  " + (i++) + ": " + b);
			Console.Write("button number> ");
			return open(callback, state, line => int.TryParse(line.Trim(), out int n) ? n : (object)null);
		}

		public static int? EndShowMessageBox(IAsyncResult result)
		{
			return (int?)((cDialog)result).answer;
		}

		public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
			string defaultText, AsyncCallback callback, object state)
		{
			Console.WriteLine("[" + title + "] " + description);
			Console.Write("(" + defaultText + ")> ");
			return open(callback, state, line => line);
		}

		public static string EndShowKeyboardInput(IAsyncResult result)
		{
			return (string)((cDialog)result).answer;
		}

		/// <summary>One device, so no dialog: the callback runs on the next Update.</summary>
		public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
		{
			cDialog d = new cDialog { callback = callback, AsyncState = state, answer = new Storage.StorageDevice(), done = true };
			lock (sync)
				pending.Add(d);
			return d;
		}

		public static Storage.StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
		{
			return (Storage.StorageDevice)((cDialog)result).answer;
		}
	}
}
