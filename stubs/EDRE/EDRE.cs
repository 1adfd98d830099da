// Stand-in for the acquisition board's driver API (namespace EDRE). The board is a device this
// machine lacks, so the bus holds simulated boards: as many as the environment variable
// EDRE_BOARDS says (1 when unset), each with 16 analog channels and 100000 samples per second.
// Channel c carries a sine of 5 V amplitude at (c + 1) x 10 Hz, handed over in microvolts.
// Only the members that the programs call are here.
using System;
using System.Diagnostics;
using System.IO;

namespace EDRE
{
	public class QUERY
	{
		public const int APINUMDEV = 1;
		public const int BRDSERIALNO = 2;
		public const int ADNUMCHAN = 3;
		public const int ADMAXFREQ = 4;
		public const int ADUNREAD = 5;
		public const int ADFIFOOVER = 6;
		public const int ADNUMRANGES = 7;
		public const int ADRANGES = 8;
		public const int ADNUMMODES = 9;
		public const int ADMODES = 10;
		public const int ADNUMTRIG = 11;
		public const int ADTRIG = 12;
		public const int ADNUMTRIGMODE = 13;
		public const int ADTRIGMODE = 14;
		public const int ADNUMCLK = 15;
		public const int ADCLK = 16;
	}

	public class ERROR
	{
		public const int EDRE_OK = 0;
		public const int EDRE_FAIL = -1;
		public const int EDRE_HW_ERROR = -2;
		public const int EDRE_BAD_PORT = -3;
		public const int EDRE_BAD_FREQUENCY = -4;
		public const int EDRE_HW_BUSY = -5;
	}

	public static class API
	{
		internal const int ADChannels = 16;
		internal const int ADMaxFrequency = 100000;
		const int FirstSerial = 10001;
		// Input spans in millivolts.
		static readonly int[] _ranges = { 20000, 10000, 5000, 2000, 1000, 500, 200 };

		static int Boards()
		{
			int count;
			if (!int.TryParse(Environment.GetEnvironmentVariable("EDRE_BOARDS"), out count))
				return 1;
			return Math.Max(count, 0);
		}

		internal static bool Known(int sn)
		{
			return sn >= FirstSerial && sn < FirstSerial + Boards();
		}

		// Answers param when it is one of the count codes 0 .. count - 1.
		static int Code(int param, int count)
		{
			return (param >= 0 && param < count) ? param : ERROR.EDRE_FAIL;
		}

		public static int EDRE_Query(int sn, int code, int param)
		{
			if (code == QUERY.APINUMDEV)
				return Boards();
			if (code == QUERY.BRDSERIALNO)
				return Code(param, Boards()) < 0 ? ERROR.EDRE_FAIL : FirstSerial + param;
			if (!Known(sn))
				return ERROR.EDRE_HW_ERROR;
			switch (code)
			{
				case QUERY.ADNUMCHAN: return ADChannels;
				case QUERY.ADMAXFREQ: return ADMaxFrequency;
				case QUERY.ADNUMRANGES: return _ranges.Length;
				case QUERY.ADRANGES: return Code(param, _ranges.Length) < 0 ? ERROR.EDRE_FAIL : _ranges[param];
				case QUERY.ADNUMMODES: return 4;
				case QUERY.ADMODES: return Code(param, 4);
				case QUERY.ADNUMTRIG: return 3;
				case QUERY.ADTRIG: return Code(param, 3);
				case QUERY.ADNUMTRIGMODE: return 4;
				case QUERY.ADTRIGMODE: return Code(param, 4);
				case QUERY.ADNUMCLK: return 3;
				case QUERY.ADCLK: return Code(param, 3);
			}
			return ERROR.EDRE_FAIL;
		}

		/// <summary>
		/// Writes the board's name as ASCII, ended by 0.
		/// </summary>
		public static int EDRE_StrBoardName(int sn, sbyte[] name)
		{
			if (!Known(sn))
				return ERROR.EDRE_HW_ERROR;
			string text = "Simulated A/D board " + (sn - FirstSerial + 1);
			int i;
			for (i = 0; i < text.Length && i < name.Length - 1; i++)
				name[i] = (sbyte)text[i];
			name[i] = 0;
			return ERROR.EDRE_OK;
		}
	}

	/// <summary>
	/// One session with the board of SerialNumber. Samples are counted in values over the whole
	/// channel list, taken in list order at freq values per second from ADStart.
	/// </summary>
	public class EDREApi
	{
		const int BufferSize = 1000000;
		readonly object _lock = new object();
		int _freq;
		int[] _chanlist;
		Stopwatch _clock;
		long _read;
		bool _overrun;
		FileStream _stream;

		public int SerialNumber { get; set; }

		public void SelectDialog()
		{
			SerialNumber = API.EDRE_Query(0, QUERY.BRDSERIALNO, 0);
		}

		public int Query(int code, int param)
		{
			lock (_lock)
			{
				if (code == QUERY.ADUNREAD)
					return (int)Unread();
				if (code == QUERY.ADFIFOOVER)
				{
					Unread();
					return _overrun ? 1 : 0;
				}
			}
			return API.EDRE_Query(SerialNumber, code, param);
		}

		// Values acquired and not yet read; past the buffer size the oldest are dropped.
		long Unread()
		{
			if (_clock == null)
				return 0;
			long unread = (long)(_clock.Elapsed.TotalSeconds * _freq) - _read;
			if (unread > BufferSize)
			{
				_read += unread - BufferSize;
				unread = BufferSize;
				_overrun = true;
			}
			return unread;
		}

		public int ADConfig(ref int freq, int clk, int burst, int range, int[] chanlist, int[] gainlist, int listsize)
		{
			lock (_lock)
			{
				if (_clock != null && _clock.IsRunning)
					return ERROR.EDRE_HW_BUSY;
				if (!API.Known(SerialNumber))
					return ERROR.EDRE_HW_ERROR;
				if (chanlist == null || listsize <= 0 || listsize > chanlist.Length)
					return ERROR.EDRE_FAIL;
				for (int i = 0; i < listsize; i++)
				{
					if (chanlist[i] < 0 || chanlist[i] >= API.ADChannels)
						return ERROR.EDRE_BAD_PORT;
				}
				if (freq <= 0)
					return ERROR.EDRE_BAD_FREQUENCY;
				if (freq > API.ADMaxFrequency)
					freq = API.ADMaxFrequency;
				_freq = freq;
				_chanlist = new int[listsize];
				Array.Copy(chanlist, _chanlist, listsize);
				_clock = null;
				return ERROR.EDRE_OK;
			}
		}

		public int ADStart()
		{
			lock (_lock)
			{
				if (_chanlist == null)
					return ERROR.EDRE_FAIL;
				_read = 0;
				_overrun = false;
				_clock = Stopwatch.StartNew();
				return ERROR.EDRE_OK;
			}
		}

		public int ADStop()
		{
			lock (_lock)
			{
				if (_clock != null)
					_clock.Stop();
				return ERROR.EDRE_OK;
			}
		}

		/// <summary>
		/// Hands over up to size unread values in order, and appends them to the open stream file.
		/// </summary>
		public int ADGetData(int[] buf, ref int size)
		{
			lock (_lock)
			{
				if (_chanlist == null)
					return ERROR.EDRE_FAIL;
				int count = (int)Math.Min(Math.Min(size, buf.Length), Unread());
				for (int i = 0; i < count; i++)
				{
					long index = _read + i;
					int channel = _chanlist[index % _chanlist.Length];
					// Each scan is taken at the middle of its sample interval.
					double seconds = ((index / _chanlist.Length) + 0.5) * _chanlist.Length / _freq;
					buf[i] = (int)Math.Round(5000000 * Math.Sin(2 * Math.PI * (channel + 1) * 10 * seconds));
				}
				_read += count;
				size = count;
				if (_stream != null)
				{
					byte[] bytes = new byte[count * 4];
					Buffer.BlockCopy(buf, 0, bytes, 0, bytes.Length);
					_stream.Seek(0, SeekOrigin.End);
					_stream.Write(bytes, 0, bytes.Length);
				}
				return ERROR.EDRE_OK;
			}
		}

		/// <summary>
		/// Mode 0 creates or truncates the file, mode 1 opens or creates it to append. The name
		/// ends at the first '\0'.
		/// </summary>
		public int ADOpenStreamFile(int mode, char[] name)
		{
			lock (_lock)
			{
				CloseStream();
				string path = new string(name);
				if (path.IndexOf('\0') >= 0)
					path = path.Substring(0, path.IndexOf('\0'));
				try
				{
					_stream = new FileStream(path, mode == 0 ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				}
				catch (Exception)
				{
					return ERROR.EDRE_FAIL;
				}
				return ERROR.EDRE_OK;
			}
		}

		public int ADCloseStreamFile()
		{
			lock (_lock)
			{
				CloseStream();
				return ERROR.EDRE_OK;
			}
		}

		void CloseStream()
		{
			if (_stream != null)
				_stream.Close();
			_stream = null;
		}

		/// <summary>
		/// Reads up to size values from value index start of the open stream file.
		/// </summary>
		public int GetDataFromFile(int start, int[] buf, ref int size)
		{
			lock (_lock)
			{
				if (_stream == null)
					return ERROR.EDRE_FAIL;
				byte[] bytes = new byte[Math.Min(size, buf.Length) * 4];
				_stream.Seek(start * 4L, SeekOrigin.Begin);
				int got = 0, n;
				while (got < bytes.Length && (n = _stream.Read(bytes, got, bytes.Length - got)) > 0)
					got += n;
				size = got / 4;
				Buffer.BlockCopy(bytes, 0, buf, 0, size * 4);
				return ERROR.EDRE_OK;
			}
		}
	}
}
