/*
 * One stored preference entry keyed by PrefsKey. All numeric types share the double NumValue, and
 * strings and dates share TextValue, so a key must be read back with the same kind of getter it
 * was written with. Setters return the same object so calls can be chained.
 */
#region Using

using System;
using Framework.Reflection.Sync;

#endregion

namespace WordTown.Data
{
	public class PlayerPrefsData : SyncBase
	{
		public PlayerPrefsData ()
		{
		}

		public PlayerPrefsData (string InPrefsKey)
		{
			PrefsKey = InPrefsKey;
		}

		[Sync (0)]
		public string PrefsKey { get; private set; }

		[Sync (1)]
		public double NumValue { get; private set; }

		[Sync (2)]
		public string TextValue { get; private set; }

		/*-----------读取对应数据开始------------*/
		/// <summary>
		/// 读取int。
		/// </summary>
		public int GetInt ()
		{
			// Convert.ToInt32 rounds to the nearest even number rather than truncating, so 2.5
			// reads as 2 and 3.5 as 4; values outside the int range throw OverflowException.
			return Convert.ToInt32 (NumValue);
		}
		public PlayerPrefsData SetInt (int InValue)
		{
			NumValue = InValue;
			return this;
		}

		/// <summary>
		/// 读取float。
		/// </summary>
		public float GetFloat ()
		{
			return Convert.ToSingle (NumValue);
		}
		public PlayerPrefsData SetFloat (float InValue)
		{
			NumValue = InValue;
			return this;
		}

		/// <summary>
		/// 读取double。
		/// </summary>
		public double GetDouble ()
		{
			return NumValue;
		}
		public PlayerPrefsData SetDouble (double InValue)
		{
			NumValue = InValue;
			return this;
		}

		/// <summary>
		/// 读取long。
		/// </summary>
		public long GetLong ()
		{
			return Convert.ToInt64 (NumValue);
		}
		public PlayerPrefsData SetLong (long InValue)
		{
			NumValue = InValue;
			return this;
		}

		/// <summary>
		/// 读取Bool。
		/// </summary>
		public bool GetBool ()
		{
			// True only for values strictly above zero, so negative numbers read as false.
			return NumValue > double.Epsilon;
		}
		public PlayerPrefsData SetBool (bool InValue)
		{
			NumValue = InValue ? 1 : 0;
			return this;
		}

		/// <summary>
		/// 读取DateTime。
		/// </summary>
		public DateTime GetDateTime ()
		{
			// TextValue holds whole seconds since 1970-01-01. Appending seven zeros turns seconds
			// into 100-nanosecond ticks, so "60" becomes 600000000 ticks, which is 60 seconds.
			return new DateTime (1970, 1, 1, 0, 0, 0, 0).Add (new TimeSpan (long.Parse (TextValue + "0000000")));
		}
		public PlayerPrefsData SetDateTime (DateTime InValue)
		{
			TimeSpan diff = InValue - new DateTime (1970, 1, 1, 0, 0, 0, 0);
			// Convert.ToInt64 rounds away the fraction of a second, so only whole seconds are
			// kept.
			TextValue = Convert.ToInt64 (diff.TotalSeconds).ToString ();
			return this;
		}

		/// <summary>
		/// 读取string。
		/// </summary>
		public string GetString ()
		{
			return TextValue;
		}
		public PlayerPrefsData SetString (string InValue)
		{
			TextValue = InValue;
			return this;
		}
		/*-----------读取对应数据结束------------*/
	}
}
