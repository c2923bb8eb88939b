/*
 * Debounced, auto-repeating button and analog readings for up to four game pads. A device index of
 * 0 is also accepted, and on that path every query reports released or zero. Each per-device
 * getter builds a small reader object for one control, polls the pad through it, and for buttons
 * passes the result through pushChataring. pushChataring keeps a held flag and a countdown per key
 * and device. The countdown only runs down when Update is called for that device, so Update must
 * be called each frame for repeat timing to advance. The _all variants scan devices 1 and up and
 * combine their answers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace vguitar
{
	/// <summary>
	/// Both state tables are indexed [key kind, device], so every dev passed in must be below
	/// KEY.MAXDEV or the array access throws.
	/// </summary>
	public class cKey
	{
		/// <summary>
		/// True while the key was reported held on the last poll for that device. It is cleared as
		/// soon as a poll sees the key released.
		/// </summary>
		private bool[,] key = new bool[(int)KEY.MAX, (int)KEY.MAXDEV];

		/// <summary>
		/// Repeat countdown per key and device. It is loaded with the chataring value on a fresh
		/// press and decremented by Update. A held key reports again only once it reaches 0.
		/// </summary>
		private ushort[,] keyCount = new ushort[(int)KEY.MAX, (int)KEY.MAXDEV];

		/// <summary>
		/// Pad that most recently satisfied one of the boolean _all queries. It starts at
		/// PlayerIndex.One, the enum's default, and the analog _all queries never change it.
		/// </summary>
		private PlayerIndex playerIndex;

		/// <summary>
		/// Ticks the repeat countdowns of one device only; other devices' counters keep their
		/// values until Update is called with their index.
		/// </summary>
		public void Update(byte dev)
		{
			for (int i = 0; i < (int)KEY.MAX; i++)
			{
				// Counters stop at 0 rather than wrapping below it, so a held key whose count has
				// expired stays eligible for repeat.
				if (this.keyCount[i, dev] != 0)
				{
					this.keyCount[i, dev] = (ushort)(this.keyCount[i, dev] - 1);
				}
			}
		}

		/// <summary>
		/// Returns the pad recorded by the last boolean _all query that found a press, or
		/// PlayerIndex.One if none has.
		/// </summary>
		public PlayerIndex get_playerIndex()
		{
			return this.playerIndex;
		}

		/// <summary>
		/// Polls devices in ascending order and stops at the first one reporting a press. Devices
		/// after it are not polled this call, so their held flags and countdowns are left
		/// untouched.
		/// </summary>
		public bool get_isPushStickUpKey_all(ushort chataring)
		{
			bool flag = false;
			// Starts at 1, so the device-0 path never takes part in the combined scans.
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				// Each device polled here runs pushChataring, so a non-pressing device still has
				// its held flag cleared as a side effect.
				flag = this.get_isPushStickUpKey(dev, chataring);
				if (flag)
				{
					// Only a device that reported true is recorded, so callers can read
					// get_playerIndex right after a true result to learn which pad acted.
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// Same first-match scan as the stick-up query, using the left stick pushed below -0.5 on
		/// Y.
		/// </summary>
		public bool get_isPushStickDownKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushStickDownKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// First-match scan for the left stick pushed below -0.5 on X.
		/// </summary>
		public bool get_isPushStickLeftKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushStickLeftKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// First-match scan for the left stick pushed above 0.5 on X.
		/// </summary>
		public bool get_isPushStickRightKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushStickRightKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// First-match scan over the D-pad up button. It uses its own key slot, separate from the
		/// stick-up slot.
		/// </summary>
		public bool get_isPushDpadUpKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushDpadUpKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushDpadDownKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushDpadDownKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushDpadLeftKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushDpadLeftKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushDpadRightKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushDpadRightKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// First-match scan over button A; the matched pad is stored for get_playerIndex.
		/// </summary>
		public bool get_isPushAKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushAKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushBKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushBKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushXKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushXKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushYKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushYKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// First-match scan over the left shoulder button (KEY.LB slot).
		/// </summary>
		public bool get_isPushLKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushLKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// First-match scan over the right shoulder button (KEY.RB slot).
		/// </summary>
		public bool get_isPushRKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushRKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// Returns the deepest left-trigger press across all devices, scaled 0 to 100. All devices
		/// are polled, and playerIndex is not updated.
		/// </summary>
		public int get_isPushLTrigger_all()
		{
			int rst = 0;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				int val = this.get_isPushLTrigger(dev);
				// The comparison is strict, so on a tie the lower-numbered device's value is kept.
				// When nothing is pressed the result stays 0.
				if (rst < val)
				{
					rst = val;
				}
				dev++;
			}
			return rst;
		}

		public int get_isPushRTrigger_all()
		{
			int rst = 0;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				int val = this.get_isPushRTrigger(dev);
				if (rst < val)
				{
					rst = val;
				}
				dev++;
			}
			return rst;
		}

		/// <summary>
		/// Picks the reading with the largest magnitude and keeps its sign. Example: readings -70
		/// and 40 give -70.
		/// </summary>
		public int get_isPushLStickX_all()
		{
			int rst = 0;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				int val = this.get_isPushLStickX(dev);
				// Comparing absolute values lets a strong negative tilt beat a weak positive one.
				// The strict < keeps the earlier device on equal magnitudes.
				if (Math.Abs(rst) < Math.Abs(val))
				{
					rst = val;
				}
				dev++;
			}
			return rst;
		}

		public int get_isPushLStickY_all()
		{
			int rst = 0;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				int val = this.get_isPushLStickY(dev);
				if (Math.Abs(rst) < Math.Abs(val))
				{
					rst = val;
				}
				dev++;
			}
			return rst;
		}

		public int get_isPushRStickX_all()
		{
			int rst = 0;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				int val = this.get_isPushRStickX(dev);
				if (Math.Abs(rst) < Math.Abs(val))
				{
					rst = val;
				}
				dev++;
			}
			return rst;
		}

		public int get_isPushRStickY_all()
		{
			int rst = 0;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				int val = this.get_isPushRStickY(dev);
				if (Math.Abs(rst) < Math.Abs(val))
				{
					rst = val;
				}
				dev++;
			}
			return rst;
		}

		/// <summary>
		/// First-match scan over the Start button.
		/// </summary>
		public bool get_isPushStartKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushStartKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		public bool get_isPushBackKey_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushBackKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// Scans for a press of the right thumbstick button (KEY.SR slot) and records the pad that
		/// pressed it.
		/// </summary>
		public bool get_isPushStickR_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushStickRKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// Scans for a press of the left thumbstick button (KEY.SL slot).
		/// </summary>
		public bool get_isPushStickL_all(ushort chataring)
		{
			bool flag = false;
			byte dev = 1;
			while (dev < (byte)KEY.MAXDEV)
			{
				flag = this.get_isPushStickLKey(dev, chataring);
				if (flag)
				{
					this.playerIndex = this.dev2playerIndex(dev);
					break;
				}
				dev++;
			}
			return flag;
		}

		/// <summary>
		/// Turns a raw pressed state into an edge-plus-repeat signal. With chataring 10: the first
		/// poll of a press returns true and loads 10. Polls while the count is above 0 return
		/// false. Once ten Update calls bring it to 0, every later poll while still held returns
		/// true. The count is not reloaded, because the key is already marked held. With chataring
		/// 0, every poll while held returns true.
		/// </summary>
		private bool pushChataring(bool push, byte dev, KEY keyKind, ushort chataring)
		{
			bool result = false;
			if (push)
			{
				// Passes either on a fresh press (flag not yet set) or on a held key whose
				// countdown has expired.
				if (!this.key[(int)keyKind, dev] || this.keyCount[(int)keyKind, dev] == 0)
				{
					// The countdown is loaded only on the transition from released to pressed.
					// Repeats after that do not restart it.
					if (!this.key[(int)keyKind, dev])
					{
						this.keyCount[(int)keyKind, dev] = chataring;
					}
					this.key[(int)keyKind, dev] = true;
					result = true;
				}
			}
			else
			{
				// Releasing clears only the held flag. The leftover count does not matter, because
				// the next fresh press reloads it.
				this.key[(int)keyKind, dev] = false;
			}
			return result;
		}

		/// <summary>
		/// Device 0 uses a reader whose stick-up check always returns false. Devices 1 to 4 poll
		/// the matching pad. The same branching pattern is used by every per-device getter below.
		/// </summary>
		public bool get_isPushStickUpKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				// dev2playerIndex maps any dev above 4 to PlayerIndex.One, so such indices read
				// pad one while using their own state column.
				cPushKey = new cKey.cPushStickUp(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyUp();
			}
			// A new reader object is created, and GamePad state is fetched, on every call.
			return this.pushChataring(cPushKey.pushStickUp(), dev, KEY.STICK_UP, chataring);
		}

		public bool get_isPushStickDownKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickDown(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyDown();
			}
			bool push = cPushKey.pushStickDown();
			return this.pushChataring(push, dev, KEY.STICK_DOWN, chataring);
		}

		public bool get_isPushStickLeftKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickLeft(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyLeft();
			}
			bool push = cPushKey.pushStickLeft();
			return this.pushChataring(push, dev, KEY.STICK_LEFT, chataring);
		}

		public bool get_isPushStickRightKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickRight(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyRight();
			}
			bool push = cPushKey.pushStickRight();
			return this.pushChataring(push, dev, KEY.STICK_RIGHT, chataring);
		}

		/// <summary>
		/// For device 0 this uses the cPushKeyUp reader, which does not override pushDpadUp, so the
		/// base false is returned.
		/// </summary>
		public bool get_isPushDpadUpKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushDpadUp(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyUp();
			}
			bool push = cPushKey.pushDpadUp();
			return this.pushChataring(push, dev, KEY.DPAD_UP, chataring);
		}

		public bool get_isPushDpadDownKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushDpadDown(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyDown();
			}
			bool push = cPushKey.pushDpadDown();
			return this.pushChataring(push, dev, KEY.DPAD_DOWN, chataring);
		}

		public bool get_isPushDpadLeftKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushDpadLeft(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyLeft();
			}
			bool push = cPushKey.pushDpadLeft();
			return this.pushChataring(push, dev, KEY.DPAD_LEFT, chataring);
		}

		public bool get_isPushDpadRightKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushDpadRight(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyRight();
			}
			bool push = cPushKey.pushDpadRight();
			return this.pushChataring(push, dev, KEY.DPAD_RIGHT, chataring);
		}

		public bool get_isPushStickLKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickL(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyStickL();
			}
			bool push = cPushKey.pushSL();
			return this.pushChataring(push, dev, KEY.SL, chataring);
		}

		public bool get_isPushStickRKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickR(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyStickR();
			}
			bool push = cPushKey.pushSR();
			return this.pushChataring(push, dev, KEY.SR, chataring);
		}

		/// <summary>
		/// For device 0 the cPushKeySpace reader answers false, and pushChataring then records the
		/// key as released.
		/// </summary>
		public bool get_isPushAKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonA(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeySpace();
			}
			bool push = cPushKey.pushA();
			return this.pushChataring(push, dev, KEY.A, chataring);
		}

		/// <summary>
		/// On device 0 this builds a cPushKeyUp, which does not override pushB, so the base class
		/// returns false.
		/// </summary>
		public bool get_isPushBKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonB(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyUp();
			}
			bool push = cPushKey.pushB();
			return this.pushChataring(push, dev, KEY.B, chataring);
		}

		public bool get_isPushStartKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonStart(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyButtonStart();
			}
			bool push = cPushKey.pushStart();
			return this.pushChataring(push, dev, KEY.START, chataring);
		}

		public bool get_isPushBackKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonBack(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyButtonBack();
			}
			bool push = cPushKey.pushBack();
			return this.pushChataring(push, dev, KEY.BACK, chataring);
		}

		/// <summary>
		/// The left shoulder maps to KEY.LB, and its reader calls pushLB.
		/// </summary>
		public bool get_isPushLKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonL(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyButtonL();
			}
			bool push = cPushKey.pushLB();
			return this.pushChataring(push, dev, KEY.LB, chataring);
		}

		public bool get_isPushRKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonR(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyButtonR();
			}
			bool push = cPushKey.pushRB();
			return this.pushChataring(push, dev, KEY.RB, chataring);
		}

		public bool get_isPushYKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonY(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyButtonY();
			}
			bool push = cPushKey.pushY();
			return this.pushChataring(push, dev, KEY.Y, chataring);
		}

		public bool get_isPushXKey(byte dev, ushort chataring)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushStickButtonX(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKeyButtonX();
			}
			bool push = cPushKey.pushX();
			return this.pushChataring(push, dev, KEY.X, chataring);
		}

		/// <summary>
		/// Analog readings skip pushChataring entirely, so they carry no debounce state and need no
		/// Update call.
		/// </summary>
		public int get_isPushLTrigger(byte dev)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushLTrigger(this.dev2playerIndex(dev));
			}
			else
			{
				// The bare base reader returns 0 for every analog query.
				cPushKey = new cKey.cPushKey();
			}
			return cPushKey.pushLT();
		}

		public int get_isPushRTrigger(byte dev)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushRTrigger(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKey();
			}
			return cPushKey.pushRT();
		}

		public int get_isPushRStickX(byte dev)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushRStickX(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKey();
			}
			return cPushKey.pushRSX();
		}

		public int get_isPushRStickY(byte dev)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushRStickY(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKey();
			}
			return cPushKey.pushRSY();
		}

		public int get_isPushLStickX(byte dev)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushLStickX(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKey();
			}
			return cPushKey.pushLSX();
		}

		public int get_isPushLStickY(byte dev)
		{
			cKey.cPushKey cPushKey;
			if (dev != 0)
			{
				cPushKey = new cKey.cPushLStickY(this.dev2playerIndex(dev));
			}
			else
			{
				cPushKey = new cKey.cPushKey();
			}
			return cPushKey.pushLSY();
		}

		/// <summary>
		/// Translates a 1-based device number to an XNA PlayerIndex. Values outside 1 to 4,
		/// including 0, fall back to PlayerIndex.One.
		/// </summary>
		private PlayerIndex dev2playerIndex(byte dev)
		{
			PlayerIndex result = PlayerIndex.One;
			switch (dev)
			{
			case 1:
				result = PlayerIndex.One;
				break;
			case 2:
				result = PlayerIndex.Two;
				break;
			case 3:
				result = PlayerIndex.Three;
				break;
			case 4:
				result = PlayerIndex.Four;
				break;
			}
			return result;
		}

		/// <summary>
		/// Base reader in which every control reports released (false) or 0. Each subclass
		/// overrides just the one query it serves, so calling any other method on a subclass also
		/// yields the default.
		/// </summary>
		public class cPushKey
		{
			public virtual bool pushStickLeft()
			{
				return false;
			}

			public virtual bool pushStickRight()
			{
				return false;
			}

			public virtual bool pushStickDown()
			{
				return false;
			}

			public virtual bool pushStickUp()
			{
				return false;
			}

			public virtual bool pushDpadLeft()
			{
				return false;
			}

			public virtual bool pushDpadRight()
			{
				return false;
			}

			public virtual bool pushDpadDown()
			{
				return false;
			}

			public virtual bool pushDpadUp()
			{
				return false;
			}

			public virtual bool pushA()
			{
				return false;
			}

			public virtual bool pushB()
			{
				return false;
			}

			public virtual bool pushStart()
			{
				return false;
			}

			public virtual bool pushBack()
			{
				return false;
			}

			public virtual bool pushLB()
			{
				return false;
			}

			public virtual bool pushRB()
			{
				return false;
			}

			public virtual bool pushY()
			{
				return false;
			}

			public virtual bool pushX()
			{
				return false;
			}

			public virtual bool pushSR()
			{
				return false;
			}

			public virtual bool pushSL()
			{
				return false;
			}

			/// <summary>
			/// Analog defaults are 0, which is also the neutral value the _all scans start from.
			/// </summary>
			public virtual int pushLT()
			{
				return 0;
			}

			public virtual int pushRT()
			{
				return 0;
			}

			public virtual int pushRSX()
			{
				return 0;
			}

			public virtual int pushRSY()
			{
				return 0;
			}

			public virtual int pushLSX()
			{
				return 0;
			}

			public virtual int pushLSY()
			{
				return 0;
			}
		}

		/// <summary>
		/// Device-0 reader for left; its override returns false, the same as the base.
		/// </summary>
		public class cPushKeyLeft : cKey.cPushKey
		{
			public override bool pushStickLeft()
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the left thumbstick of one pad; the pad is fixed at construction.
		/// </summary>
		public class cPushStickLeft : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickLeft(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushStickLeft()
			{
				// Strictly below -0.5, so a tilt of exactly half does not count and smaller drift
				// is ignored.
				if (GamePad.GetState(this.idx).ThumbSticks.Left.X < -0.5)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// D-pad reader. It reports the digital button state, not a stick position.
		/// </summary>
		public class cPushDpadLeft : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushDpadLeft(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushDpadLeft()
			{
				if (GamePad.GetState(this.idx).DPad.Left == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyRight : cKey.cPushKey
		{
			public override bool pushStickRight()
			{
				return false;
			}
		}

		public class cPushStickRight : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickRight(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushStickRight()
			{
				// Right needs X strictly above 0.5, mirroring the -0.5 left threshold.
				if (GamePad.GetState(this.idx).ThumbSticks.Left.X > 0.5)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushDpadRight : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushDpadRight(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushDpadRight()
			{
				if (GamePad.GetState(this.idx).DPad.Right == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyUp : cKey.cPushKey
		{
			public override bool pushStickUp()
			{
				return false;
			}
		}

		public class cPushStickUp : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickUp(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushStickUp()
			{
				// Up is positive Y on the XNA thumbstick, so up needs Y above 0.5.
				if (GamePad.GetState(this.idx).ThumbSticks.Left.Y > 0.5)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushDpadUp : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushDpadUp(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushDpadUp()
			{
				if (GamePad.GetState(this.idx).DPad.Up == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyDown : cKey.cPushKey
		{
			public override bool pushStickDown()
			{
				return false;
			}
		}

		public class cPushStickDown : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickDown(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushStickDown()
			{
				// Down needs Y strictly below -0.5.
				if (GamePad.GetState(this.idx).ThumbSticks.Left.Y < -0.5)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushDpadDown : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushDpadDown(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushDpadDown()
			{
				if (GamePad.GetState(this.idx).DPad.Down == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Button readers compare against ButtonState.Pressed; any other state is reported as not
		/// pressed.
		/// </summary>
		public class cPushStickButtonA : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonA(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushA()
			{
				if (GamePad.GetState(this.idx).Buttons.A == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Device-0 reader for button A that always returns false.
		/// </summary>
		public class cPushKeySpace : cKey.cPushKey
		{
			public override bool pushA()
			{
				return false;
			}
		}

		public class cPushStickButtonB : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonB(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushB()
			{
				if (GamePad.GetState(this.idx).Buttons.B == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Device-0 Start reader; its override returns false.
		/// </summary>
		public class cPushKeyButtonStart : cKey.cPushKey
		{
			public override bool pushStart()
			{
				return false;
			}
		}

		public class cPushStickButtonStart : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonStart(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushStart()
			{
				if (GamePad.GetState(this.idx).Buttons.Start == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyButtonBack : cKey.cPushKey
		{
			public override bool pushBack()
			{
				return false;
			}
		}

		public class cPushStickButtonBack : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonBack(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushBack()
			{
				if (GamePad.GetState(this.idx).Buttons.Back == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyButtonL : cKey.cPushKey
		{
			public override bool pushLB()
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the left shoulder button of the given pad.
		/// </summary>
		public class cPushStickButtonL : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonL(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushLB()
			{
				if (GamePad.GetState(this.idx).Buttons.LeftShoulder == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyButtonR : cKey.cPushKey
		{
			public override bool pushRB()
			{
				return false;
			}
		}

		public class cPushStickButtonR : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonR(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushRB()
			{
				if (GamePad.GetState(this.idx).Buttons.RightShoulder == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyButtonY : cKey.cPushKey
		{
			public override bool pushY()
			{
				return false;
			}
		}

		public class cPushStickButtonY : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonY(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushY()
			{
				if (GamePad.GetState(this.idx).Buttons.Y == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyButtonX : cKey.cPushKey
		{
			public override bool pushX()
			{
				return false;
			}
		}

		public class cPushStickButtonX : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickButtonX(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushX()
			{
				if (GamePad.GetState(this.idx).Buttons.X == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Converts the left trigger to an integer percentage of full travel.
		/// </summary>
		public class cPushLTrigger : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushLTrigger(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override int pushLT()
			{
				float left = GamePad.GetState(this.idx).Triggers.Left;
				if (left != 0f)
				{
					// The cast truncates toward zero, so 0.756 becomes 75 and a reading below 0.01
					// becomes 0.
					return (int)(left * 100f);
				}
				return 0;
			}
		}

		public class cPushRTrigger : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushRTrigger(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override int pushRT()
			{
				float right = GamePad.GetState(this.idx).Triggers.Right;
				if (right != 0f)
				{
					return (int)(right * 100f);
				}
				return 0;
			}
		}

		/// <summary>
		/// Left-stick X as a signed percentage. Example: -0.508 gives -50, because the cast
		/// truncates toward zero rather than rounding down.
		/// </summary>
		public class cPushLStickX : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushLStickX(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override int pushLSX()
			{
				float x = GamePad.GetState(this.idx).ThumbSticks.Left.X;
				if (x != 0f)
				{
					return (int)(x * 100f);
				}
				return 0;
			}
		}

		/// <summary>
		/// Left-stick Y as a signed percentage, positive when the stick is pushed up.
		/// </summary>
		public class cPushLStickY : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushLStickY(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override int pushLSY()
			{
				float y = GamePad.GetState(this.idx).ThumbSticks.Left.Y;
				if (y != 0f)
				{
					return (int)(y * 100f);
				}
				return 0;
			}
		}

		/// <summary>
		/// Right-stick X scaled the same way as the left stick.
		/// </summary>
		public class cPushRStickX : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushRStickX(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override int pushRSX()
			{
				float x = GamePad.GetState(this.idx).ThumbSticks.Right.X;
				if (x != 0f)
				{
					return (int)(x * 100f);
				}
				return 0;
			}
		}

		public class cPushRStickY : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushRStickY(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override int pushRSY()
			{
				float y = GamePad.GetState(this.idx).ThumbSticks.Right.Y;
				if (y != 0f)
				{
					return (int)(y * 100f);
				}
				return 0;
			}
		}

		/// <summary>
		/// Device-0 reader for the left stick click; it always returns false.
		/// </summary>
		public class cPushKeyStickL : cKey.cPushKey
		{
			public override bool pushSL()
			{
				return false;
			}
		}

		/// <summary>
		/// Reports the left thumbstick pressed in as a button, which is separate from the stick's
		/// tilt.
		/// </summary>
		public class cPushStickL : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickL(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushSL()
			{
				if (GamePad.GetState(this.idx).Buttons.LeftStick == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}

		public class cPushKeyStickR : cKey.cPushKey
		{
			public override bool pushSR()
			{
				return false;
			}
		}

		/// <summary>
		/// Reports the right thumbstick pressed in as a button, feeding the KEY.SR slot.
		/// </summary>
		public class cPushStickR : cKey.cPushKey
		{
			private PlayerIndex idx;

			public cPushStickR(PlayerIndex playerIndex)
			{
				this.idx = playerIndex;
			}

			public override bool pushSR()
			{
				if (GamePad.GetState(this.idx).Buttons.RightStick == ButtonState.Pressed)
				{
					return true;
				}
				return false;
			}
		}
	}
}
